/*
 * Queues notifications and shows them one at a time through a single NotifyElement. Notifications
 * enter from profile trigger messages on the ootii dispatcher, from tutorial events or from direct
 * AddNotify calls. Nothing shows until Activate has been called and startDelay seconds have
 * passed. Update then binds the first queued notify whose profile targets the current screen. The
 * element's close event removes the shown notify, and an action message whose sender is a Notify
 * removes that one.
 */
using PrilaVo.Framework.Data.Profiles.Notifications;
using RALTEVIK.UI.Notifies;
using System.Linq;
using PeldaTia.Framework.Data.Profiles;
using UnityEngine;
using PeldaTia.Features.UI;
using System.Collections.Generic;
using System;

namespace PrilaVo.Framework.Systems.Notifies
{
    [DisallowMultipleComponent]
    public class NotifySystem : MonoBehaviour
    {
        /// <summary>
        /// The one on-screen view; each shown notify is bound to it through Init, and its OnClose
        /// drives removal.
        /// </summary>
        [SerializeField] private NotifyElement element;

        [SerializeField] private float startDelay = 1f;

        /// <summary>
        /// Time.time at the last Activate call; for example, Activate at 10 s with a delay of 1
        /// lets the first notify show after 11 s.
        /// </summary>
        private float activateTime;

        private List<Notify> notifies = new List<Notify>();
        /// <summary>
        /// The notify bound to the element, or null when Update may pick another.
        /// </summary>
        private Notify currentNotify = null;

        private bool isActive = false;

        private UIController uiController;

        private void Awake()
        {
            uiController = FindObjectOfType<UIController>();
            Init();
        }

        private void Update()
        {
            if( !isActive )
                return;
            if( Time.time < activateTime + startDelay )
                return;

            if( currentNotify == null && notifies.Count > 0 )
            {
                // Scans in list order, so the first match in the Order-sorted list wins; notifies
                // for other screens wait in the queue.
                var notify = notifies.FirstOrDefault( x => x.Profile.Model.TargetScreens.HasFlag( uiController.CurrentScreen.ScreenType ) );
                if( notify != null )
                {
                    currentNotify = notify;
                    element.gameObject.SetActive( true );
                    element.Init( currentNotify );
                    // Unsubscribing first keeps the handler attached once, however many notifies
                    // are shown.
                    element.OnClose -= ElementOnClose;
                    element.OnClose += ElementOnClose;
                }
            }
        }

        /// <summary>
        /// Appends without sorting, so direct and tutorial additions stay in arrival order until a
        /// trigger re-sorts the list.
        /// </summary>
        public void AddNotify( NotifyProfile profile, NotifyCustomData customData = null )
        {
            notifies.Add( new Notify( profile, customData ) );
        }

        public void Activate()
        {
            activateTime = Time.time;
            isActive = true;
        }

        /// <summary>
        /// Hides the element but keeps the notify queued, so it can show again after the next
        /// Activate.
        /// </summary>
        public void Deactivate()
        {
            isActive = false;
            this.currentNotify = null;
            element.gameObject.SetActive( false );
        }

        /// <summary>
        /// Removes whatever the element holds, which may be a replacement made by TriggerHandler,
        /// then frees the slot for Update.
        /// </summary>
        private void ElementOnClose()
        {
            notifies.Remove( element.Notify );
            this.currentNotify = null;
            element.gameObject.SetActive( false );
        }

        private void OnDestroy()
        {
            // Pairs with the static subscription in Init, so the static event no longer references
            // this destroyed component.
            PrilaVo.Framework.Systems.Tutorial.EntityTutorialActivator.OnNotify -= OnTutorialNotify;
        }

        // A tutorial step's notice joins the queue like any other.
        private void OnTutorialNotify( NotifyProfile profile )
        {
            AddNotify( profile );
        }

        private void Init()
        {
            PrilaVo.Framework.Systems.Tutorial.EntityTutorialActivator.OnNotify += OnTutorialNotify;
            var notificationProfiles = EntityProfilesDb.GetProfiles<NotifyProfile>();
            foreach( var profile in notificationProfiles )
            {
                // Each profile registers both keys; the handlers look the profile up again by
                // message type.
                com.ootii.Messages.MessageDispatcher.AddListener( profile.Model.TriggerKey, TriggerHandler );
                com.ootii.Messages.MessageDispatcher.AddListener( profile.Model.ActionKey, ActionHandler );
            }

        }

        private void TriggerHandler( com.ootii.Messages.IMessage message )
        {
            var notificationProfiles = EntityProfilesDb.GetProfiles<NotifyProfile>();
            // If several profiles share a trigger key, only the first one found is used.
            var profile = notificationProfiles.FirstOrDefault( x => x.Model.TriggerKey == message.Type );
            if( profile != null )
            {
                // A non-repeatable profile keeps one pending notify per trigger; a repeat message
                // replaces its data, also in the notify that is showing.
                if( !profile.Model.Repeatable )
                {
                    var notify = notifies.Find( x => x.Profile.Model.TriggerKey == message.Type );

                    if( !(notify is null) )
                    {
                        var customData = message.Data as NotifyCustomData;
                        var replacement = new Notify( profile, customData );
                        // Replaced in place, so the same profile keeps its position and no re-sort
                        // is needed.
                        notifies[notifies.IndexOf( notify )] = replacement;
                        if( currentNotify == notify )
                        {
                            currentNotify = replacement;
                            // Rebinding refreshes the text and restarts the element's lifetime.
                            element.Init( replacement );
                        }
                    }
                    else
                    {
                        var customData = message.Data as NotifyCustomData;
                        AddNotify( profile, customData );
                        // OrderBy is stable, so notifies with equal Order keep arrival order.
                        notifies = notifies.OrderBy( x => x.Profile.Model.Order ).ToList();
                    }
                }
                else
                {
                    var customData = message.Data as NotifyCustomData;
                    AddNotify( profile, customData );
                    notifies = notifies.OrderBy( x => x.Profile.Model.Order ).ToList();
                }

            }
        }


        private void ActionHandler( com.ootii.Messages.IMessage message )
        {
            var notify = message.Sender as Notify;
            if( notify != null )
            {
                if( currentNotify == notify )
                    currentNotify = null;

                // Nothing happens if the notify is no longer queued.
                notifies.Remove( notify );
            }

        }
    }
}
