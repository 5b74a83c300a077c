// Stand-in for the local push-notification plugin: it keeps what it is asked to schedule, each as a record of its own.
using System;
using System.Collections.Generic;

namespace LocalPushNotification
{
	/// <summary>
	/// Schedules local push notifications; the device shows each one at its time while the app is away.
	/// Here the schedule is kept as Notification records.
	/// </summary>
	public static class LocalPushNotificationManager
	{
		public class Notification
		{
			public DateTime showTime;
			public string title;
			public string message;
		}

		private static readonly List<Notification> scheduled = new List<Notification>();

		public static IList<Notification> Scheduled
		{
			get { return scheduled.AsReadOnly(); }
		}

		public static void Send(DateTime showTime, string title, string message)
		{
			scheduled.Add(new Notification { showTime = showTime, title = title, message = message });
		}

		public static void CancelAll()
		{
			scheduled.Clear();
		}
	}
}
