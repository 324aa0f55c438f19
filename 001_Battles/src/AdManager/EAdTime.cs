namespace ManageAdsPackage
{
    /// <summary>
    /// For map change, battle start, battle end, start game
    /// </summary>
    public enum EAdTime
    {
        /// <summary>
        /// Numbering starts at 1, so the default value 0 names no member.
        /// </summary>
        MapChange = 1,
        BattleStart = 2,
        BattleEnd = 3,
        StartGame = 4
    }
}
