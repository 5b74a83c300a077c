namespace RALTEVIK.UI
{
    /// <summary>
    /// How ListInfoSlotsWidget shows a list of rewards.
    /// </summary>
    public enum ListInfoTypes
    {
        None,
        ShowRewardFusion
    }
}
