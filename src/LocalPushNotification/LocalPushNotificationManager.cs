// Stand-in for the local push-notification plugin: it keeps what it is asked to schedule (it stays in src/ beside the game's NotifData records it holds).
using System;
using System.Collections.Generic;

namespace LocalPushNotification
{
	/// <summary>
	/// Schedules local push notifications; the device shows each one at its time while the app is away.
	/// Here the schedule is kept as NotifData records.
	/// </summary>
	public static class LocalPushNotificationManager
	{
		private static readonly List<NotifData> scheduled = new List<NotifData>();

		public static IList<NotifData> Scheduled
		{
			get { return scheduled.AsReadOnly(); }
		}

		public static void Send(DateTime showTime, string title, string message)
		{
			scheduled.Add(new NotifData { showTime = showTime, title = title, message = message, destroyOnStartApp = true });
		}

		public static void CancelAll()
		{
			scheduled.Clear();
		}
	}
}
