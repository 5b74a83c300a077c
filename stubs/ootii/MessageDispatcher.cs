// Stand-in for ootii's com.ootii.Messages: a working message dispatcher (listeners by type, immediate or delayed messages).
using System.Collections.Generic;
using UnityEngine;

namespace com.ootii.Messages
{
	public delegate void MessageHandler(IMessage rMessage);

	public interface IMessage
	{
		string Type { get; set; }
		string Filter { get; set; }
		object Sender { get; set; }
		object Data { get; set; }
		float Delay { get; set; }
		bool IsHandled { get; set; }
		bool IsSent { get; set; }
	}

	public class Message : IMessage
	{
		public string Type { get; set; }
		public string Filter { get; set; }
		public object Sender { get; set; }
		public object Data { get; set; }
		public float Delay { get; set; }
		public bool IsHandled { get; set; }
		public bool IsSent { get; set; }
	}

	public static class MessageDispatcher
	{
		static readonly Dictionary<string, List<MessageHandler>> listeners = new Dictionary<string, List<MessageHandler>>();
		static readonly List<IMessage> delayed = new List<IMessage>();
		static MessageDispatcherStub runner;

		public static void AddListener(string rMessageType, MessageHandler rHandler)
		{
			rMessageType = rMessageType ?? string.Empty;
			if (!listeners.TryGetValue(rMessageType, out var list))
			{
				listeners[rMessageType] = list = new List<MessageHandler>();
			}
			if (!list.Contains(rHandler))
			{
				list.Add(rHandler);
			}
		}

		public static void RemoveListener(string rMessageType, MessageHandler rHandler)
		{
			if (listeners.TryGetValue(rMessageType ?? string.Empty, out var list))
			{
				list.Remove(rHandler);
			}
		}

		public static void SendMessage(string rType, string rFilter, float rDelay)
		{
			SendMessage(new Message { Type = rType, Filter = rFilter, Delay = rDelay });
		}

		public static void SendMessageData(string rType, object rData, float rDelay = 0f)
		{
			SendMessage(new Message { Type = rType, Data = rData, Delay = rDelay });
		}

		// A positive Delay holds the message for that many seconds (unscaled) of the player loop.
		public static void SendMessage(IMessage rMessage)
		{
			if (rMessage.Delay > 0f)
			{
				if (runner == null)
				{
					var go = new GameObject("~MessageDispatcher");
					Object.DontDestroyOnLoad(go);
					runner = go.AddComponent<MessageDispatcherStub>();
				}
				delayed.Add(rMessage);
				return;
			}
			Deliver(rMessage);
		}

		static void Deliver(IMessage rMessage)
		{
			rMessage.IsSent = true;
			if (listeners.TryGetValue(rMessage.Type ?? string.Empty, out var list))
			{
				foreach (var handler in list.ToArray())
				{
					handler(rMessage);
				}
			}
		}

		internal static void Update(float deltaTime)
		{
			foreach (var message in delayed.ToArray())
			{
				message.Delay -= deltaTime;
				if (message.Delay <= 0f)
				{
					delayed.Remove(message);
					Deliver(message);
				}
			}
		}
	}

	// Hidden player-loop component that delivers the delayed messages.
	public class MessageDispatcherStub : MonoBehaviour
	{
		void Update()
		{
			MessageDispatcher.Update(Time.unscaledDeltaTime);
		}
	}
}
