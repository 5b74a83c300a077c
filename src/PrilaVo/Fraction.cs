namespace PrilaVo
{
    /// <summary>
    /// Fraction numbers held in HumanCharacter.FractionMask; the player's team is 0.
    /// </summary>
    public static class Fraction
    {
        public const int Player = 0;
        public const int Enemy = 1;
    }
}
