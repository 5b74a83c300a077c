/*
 * Schedules local push notifications while the app is in the background and cancels them when it
 * comes back. Focus and pause callbacks both feed the IsPaused setter, which acts only on a real
 * change after Start has run. Losing focus or pausing schedules marathon reminders plus training
 * and chest timers, and regaining focus cancels every pending notification. NotifData is an
 * XML-serializable record of one notification.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using I2.Loc;
using PrilaVo;
using PrilaVo.Framework.Data.Profiles.Financial;
using PrilaVo.Framework.Data.Profiles.Game;
using PrilaVo.Framework.Systems;
using LocalPushNotification;
using PeldaTia;
using PeldaTia.Core;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Properties;
using PeldaTia.Framework.Data.Properties.Marathons;
using PeldaTia.Framework.Data.Properties.WorldMap;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using PrilaVo.Framework.Data.Profiles.Marathons;
using PrilaVo.Framework.Data.Profiles.Notifications;

namespace LocalPushNotification
{
	[Serializable]
	public class NotifData
	{
		[XmlAttribute]
		public DateTime showTime;
		[XmlAttribute]
		public string title;
		[XmlAttribute]
		public string message;
		[XmlAttribute]
		public bool destroyOnStartApp;
	}

	public class GG2PushNotificationManager : MonoBehaviour
	{
		[SerializeField]
		private int _idNotifChestOpened = -1;
		[SerializeField]
		private int _idNotifTrainingComplete = -1;
		[SerializeField]
		private int _idNotifTotemComplete = -1;

		private bool _inited;

		private bool isPaused;

		public bool IsPaused
		{
			get { return isPaused; }
			set
			{
				// Focus loss and pause often arrive together, so this check keeps the second
				// callback from scheduling a duplicate set.
				if (isPaused == value)
					return;

				// Changes that arrive before Start are dropped, so isPaused stays false until
				// initialisation.
				if (!_inited)
					return;

				isPaused = value;
				if (isPaused)
					SaveNotif();
				else
					LoadNotif();
			}
		}

		void Start()
		{
			isPaused = false;
			_inited = true;
			// Clears any notifications left over from an earlier session.
			LoadNotif();
			DontDestroyOnLoad(gameObject);
		}

		void SaveNotif()
		{
			// Nothing is scheduled without a non-empty PlayFab id and loaded player data.
			if (CloudSaver.Instance == null || CloudSaver.PlayFabId == null || CloudSaver.PlayFabId == String.Empty || PlayerDataManager.PlayerData == null)
				return;

			SendReturningNotifs();
			SendUpgradesNotifs();
		}

		void SendReturningNotifs()
		{
			DefaultNotificationsData reData = EntityProfilesDb.GetProfiles<GameSettingsProfile>()[0].Settings.DefaultNotifications;

			var marathonsProfiles = EntityProfilesDb.GetProfiles<MarathonProfile>().ToList();

			// The marathon is chosen as the one whose model has exactly seven rewards.
			MarathonProfile marathonPr =
				marathonsProfiles.Find(delegate(MarathonProfile x) { return x.Model.Rewards.Count == 7; });

			MarathonStatusProperty marathonStatus = PlayerDataManager.GetMarathonStatus(marathonPr);

			DateTime resetTime;
			if (DateTime.TryParse(marathonStatus.First, out resetTime))
			{
				var tomorrowDate = PlayFabLogin.ServerDateTime.AddDays(1).Date;

				// The stored reset time of day is placed on tomorrow's server date, and its
				// distance from server now is added to local now. Example: server time 22:00 and
				// reset 03:00 give 5 hours, so the first reminder fires 5 hours from local now.
				var tomorrowServerTime = tomorrowDate + resetTime.TimeOfDay;

				DateTime initialResetTime = DateTime.Now + (tomorrowServerTime-PlayFabLogin.ServerDateTime);

				// Schedules repietCount reminders minuteInterval minutes apart, each with a
				// randomly chosen text variant. If the date fails to parse, none are sent.
				for (int i = 0; i < reData.repietCount; i++)
				{
					DefaultNotification local = reData.notificationsVariants[UnityEngine.Random.Range(0, reData.notificationsVariants.Length)];

					LocalPushNotificationManager.Send(
						initialResetTime,
						LocalizationManager.GetTranslation(local.title),
						LocalizationManager.GetTranslation(local.message)
					);

					initialResetTime = initialResetTime.AddMinutes(reData.minuteInterval);
				}
			}			
		}

		void SendUpgradesNotifs()
		{
			Action<NotifyProfile, DateTime> del = delegate(NotifyProfile profile, DateTime showTime)
			{
				// The as cast yields null when the configured id is not a NotifyProfile, so that
				// notification is skipped.
				if (profile == null)
					return;

				LocalPushNotificationManager.Send(
					showTime,
					LocalizationManager.GetTranslation(profile.Name),
					LocalizationManager.GetTranslation(profile.Description)
				);
		    };

		    // The training notice fires when the remaining training seconds run out. The chest
		    // notice is sent only when the chest opening time is still in the future.
		    if (PlayerDataManager.GetStatTrainigElapsedTime() > 0)
		         del(EntityProfilesDb.GetProfile(_idNotifTrainingComplete) as NotifyProfile, DateTime.Now.AddSeconds(PlayerDataManager.GetStatTrainigElapsedTime()));


            if (PlayerDataManager.GetOpenChestDateTime() > DateTime.Now)
                del(EntityProfilesDb.GetProfile(_idNotifChestOpened) as NotifyProfile, PlayerDataManager.GetOpenChestDateTime());
		}

		void LoadNotif()
		{
			LocalPushNotificationManager.CancelAll();
		}

		void OnApplicationFocus(bool hasFocus)
		{
			IsPaused = !hasFocus;
		}

		void OnApplicationPause(bool pauseStatus)
		{
			IsPaused = pauseStatus;
		}
	}
}
