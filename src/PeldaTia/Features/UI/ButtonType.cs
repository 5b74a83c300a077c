namespace PeldaTia.Features.UI
{
    /// <summary>
    /// Role of a skinned button; picks its colour and icon from UIDataButton.
    /// </summary>
    public enum ButtonType
    {
        Default,
        Confirm,
        Decline,
        Warning
    }
}
