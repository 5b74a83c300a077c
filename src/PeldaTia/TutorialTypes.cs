namespace PeldaTia
{
    /// <summary>
    /// Tutorials, in the order the player meets them.
    /// </summary>
    public enum TutorialTypes
    {
        startFight,
        fighting,
        totemFirst,
        totemSecond,
        storyBattle,
        buySword,
        training
    }
}
