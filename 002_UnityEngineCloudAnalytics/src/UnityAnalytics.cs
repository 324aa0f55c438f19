/*
 * Declares two enums whose members take consecutive integer values.
 */
namespace UnityEngine.Cloud.Analytics
{
    public enum LogLevel
    {
        /// <summary>
        /// None is zero, so Error, Warning and Info become 1, 2, 3.
        /// </summary>
        None = 0,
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
