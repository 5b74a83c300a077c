namespace PeldaTia
{
    /// <summary>
    /// Kind of notification.
    /// </summary>
    public enum NotificationTypes
    {
        None
    }
}
