namespace PeldaTia.Core
{
    /// <summary>
    /// State of the game kept by GameManager; the code sets it only by number and names no state.
    /// </summary>
    public enum GameStates
    {
    }
}
