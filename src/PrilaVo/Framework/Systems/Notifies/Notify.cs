using PrilaVo.Framework.Data.Profiles.Notifications;

namespace PrilaVo.Framework.Systems.Notifies
{
    /// <summary>
    /// One pending pop-up: the profile that describes it and the data that fills its placeholders.
    /// </summary>
    public class Notify
    {
        public NotifyProfile Profile { get; private set; }
        public NotifyCustomData CustomData { get; private set; }

        public Notify(NotifyProfile profile, NotifyCustomData customData)
        {
            Profile = profile;
            CustomData = customData;
        }
    }
}
