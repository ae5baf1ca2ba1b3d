// Stand-in for ootii's IMessage: the message a MessageDispatcher listener receives.
namespace com.ootii.Messages
{
	/// <summary>A message: its type, and data the sender attached (null if none).</summary>
	public interface IMessage
	{
		/// <summary>The message type, e.g. "OnGameStarted".</summary>
		string Type { get; set; }

		/// <summary>Data attached by the sender, or null.</summary>
		object Data { get; set; }
	}

	/// <summary>The message that MessageDispatcher.SendMessage delivers.</summary>
	internal class Message : IMessage
	{
		/// <summary>The message type.</summary>
		public string Type { get; set; }

		/// <summary>Data attached by the sender, or null.</summary>
		public object Data { get; set; }
	}
}
