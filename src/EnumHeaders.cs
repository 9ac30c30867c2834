namespace Utilities
{
    /// <summary>
    /// Named values of the player's state fields. AlisaAttributes.jumpState is an int:
    /// 0 = ground, 1 = jump, 2 = land.
    /// </summary>
    public static class EnumHeaders
    {
        public static class jumpStateEnum
        {
            public const int OnSurface = 0;
        }
    }
}
