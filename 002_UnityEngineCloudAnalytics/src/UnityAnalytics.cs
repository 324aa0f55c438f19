namespace UnityEngine.Cloud.Analytics
{
    public enum LogLevel
    {
        None = 0,
        /// <summary>
        /// Members count up from None = 0, so Error is 1 and Info is 3.
        /// </summary>
        Error,
        Warning,
        Info,
    };

    public enum SexEnum
    {
        M,
        F,
        U,
    };
}
