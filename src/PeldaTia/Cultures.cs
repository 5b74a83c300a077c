namespace PeldaTia
{
    /// <summary>
    /// Languages of the game's own localization tables.
    /// </summary>
    public enum Cultures
    {
        Ru,
        En,
        De,
        Fr,
        It,
        Sp
    }
}
