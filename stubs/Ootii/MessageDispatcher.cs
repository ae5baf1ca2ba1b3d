// Stand-in for ootii's MessageDispatcher: listeners by message type, messages delivered at once.
using System.Collections.Generic;

namespace com.ootii.Messages
{
	/// <summary>Handles a message sent to the listeners of its type.</summary>
	public delegate void MessageHandler(IMessage rMessage);

	/// <summary>
	/// Keeps listeners by message type and delivers a sent message at once to each of them.
	/// The table is cleared when UnityEngine.PlayerLoop resets.
	/// </summary>
	public static class MessageDispatcher
	{
		private static readonly Dictionary<string, List<MessageHandler>> s_listeners = new Dictionary<string, List<MessageHandler>>();

		static MessageDispatcher()
		{
			UnityEngine.PlayerLoop.Resetting += s_listeners.Clear;
		}

		/// <summary>Adds a listener for a message type. Delivery is always immediate here.</summary>
		public static void AddListener(string rMessageType, MessageHandler rHandler, bool rImmediate)
		{
			List<MessageHandler> handlers;
			if (!s_listeners.TryGetValue(rMessageType, out handlers))
			{
				handlers = new List<MessageHandler>();
				s_listeners[rMessageType] = handlers;
			}
			handlers.Add(rHandler);
		}

		/// <summary>Removes a listener added for a message type.</summary>
		public static void RemoveListener(string rMessageType, MessageHandler rHandler, bool rImmediate)
		{
			List<MessageHandler> handlers;
			if (s_listeners.TryGetValue(rMessageType, out handlers))
			{
				handlers.Remove(rHandler);
			}
		}

		/// <summary>Delivers a message of this type, with no data, to its listeners now.</summary>
		public static void SendMessage(string rType)
		{
			List<MessageHandler> handlers;
			if (!s_listeners.TryGetValue(rType, out handlers))
			{
				return;
			}
			IMessage message = new Message { Type = rType };
			// A copy, because a handler may add or remove listeners.
			foreach (MessageHandler handler in handlers.ToArray())
			{
				handler(message);
			}
		}
	}
}
