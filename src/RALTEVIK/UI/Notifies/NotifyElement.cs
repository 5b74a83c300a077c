/*
 * Shows one notify: its icon, and its title and description with each custom data key replaced by
 * its value, plus an optional action button. It raises OnClose when its lifetime runs out, when
 * the current screen is not among the profile's target screens, or after the button is clicked.
 * Hiding is left to the subscriber. Init must run before Update, which reads the bound notify.
 */
using System;
using PrilaVo.Framework.Systems.Notifies;
using PeldaTia.Features.UI;
using UnityEngine;
using UnityEngine.UI;

namespace RALTEVIK.UI.Notifies
{
    public class NotifyElement : MonoBehaviour
    {
        [SerializeField] private Image icon;

        [SerializeField] private Text title;

        [SerializeField] private Text description;

        /// <summary>
        /// Seconds after the last Init before OnClose is raised.
        /// </summary>
        [SerializeField] private float lifeTime = 5f;

        [SerializeField] private Button actionButton;

        private float startTime;

        private Notify notify;
        public Notify Notify => notify;
        private Action action;
        private UIController uiController;

        public event Action OnClose;

        private void Awake()
        {
            if( actionButton )
                actionButton.onClick.AddListener( ActionButton_OnClick );

            uiController = FindObjectOfType<UIController>();
        }

        private void Update()
        {
            // Raised on every frame after expiry until the subscriber deactivates the object.
            if( Time.time > startTime + lifeTime )
            {
                OnClose?.Invoke();
            }

            if( !notify.Profile.Model.TargetScreens.HasFlag( uiController.CurrentScreen.ScreenType ) )
            {
                OnClose?.Invoke();
            }
        }

        public void Init(Notify notify)
        {
            this.notify = notify;
            action = null;
            var profile = notify.Profile;

            if( icon )
                icon.sprite = profile.GetSprite( PeldaTia.Framework.Data.Properties.SpriteUsageTypes.StoreUI );

            var str = profile.GetLocalizedName();
            if( notify.CustomData != null && notify.CustomData.Data != null )
                foreach( var data in notify.CustomData.Data )
                {
                    // Plain substring replacement; for example, key {n} with value 3 turns "Got
                    // {n}" into "Got 3".
                    str = str.Replace( data.Key, data.Value.ToString() );
                }

            if( title )
                title.text = str;

            str = profile.GetLocalizedDescription();
            if( notify.CustomData != null )
            {
                if( notify.CustomData.Data != null )
                    foreach( var data in notify.CustomData.Data )
                    {
                        str = str.Replace( data.Key, data.Value.ToString() );
                    }
                // The callback is kept even when Data is null.
                action = notify.CustomData.Action;
            }

            if( description )
                description.text = str;

            startTime = Time.time;
        }

        private void ActionButton_OnClick()
        {
            action?.Invoke();
            // Broadcasts the profile's action key, which NotifySystem also listens for.
            com.ootii.Messages.MessageDispatcher.SendMessage( notify.Profile.Model.ActionKey, "NotifyAction", 0f );
            OnClose?.Invoke();
        }

    }
}
