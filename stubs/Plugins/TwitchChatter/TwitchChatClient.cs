// Stand-in for TwitchChatter (Twitch chat client): no connection is made; the host hands chat messages in
// with ReceiveMessage and reads what the game sent from sentMessages.
using System.Collections.Generic;
using UnityEngine;
using TwitchChatter;

namespace TwitchChatter
{
	public delegate void ChatMessageNotificationDelegate(ref TwitchChatMessage msg);

	public class TwitchChatMessage
	{
		public string userName;
		public string channelName;
		public string chatMessagePlainText;
	}
}

public class TwitchChatClient : MonoBehaviour
{
	public static TwitchChatClient singleton;

	public string userName;
	public string oAuthPassword;

	readonly List<string> channels = new List<string>();
	readonly List<KeyValuePair<string, string>> sent = new List<KeyValuePair<string, string>>();
	ChatMessageNotificationDelegate chatListeners;

	void Awake()
	{
		singleton = this;
	}

	void OnDestroy()
	{
		if (singleton == this)
		{
			singleton = null;
		}
	}

	public void AddChatListener(ChatMessageNotificationDelegate listener)
	{
		chatListeners += listener;
	}

	public void JoinChannel(string channelName)
	{
		string c = channelName.ToLowerInvariant();
		if (!channels.Contains(c))
		{
			channels.Add(c);
		}
	}

	/// <summary>Sends a chat line to a joined channel; here it is only recorded.</summary>
	public void SendMessage(string channelName, string message)
	{
		string c = channelName.ToLowerInvariant();
		if (channels.Contains(c))
		{
			sent.Add(new KeyValuePair<string, string>(c, message));
		}
	}

	// ---- host side ----

	/// <summary>Host: the channels joined.</summary>
	public IList<string> joinedChannels
	{
		get { return channels.AsReadOnly(); }
	}

	/// <summary>Host: (channel, message) pairs the game sent.</summary>
	public IList<KeyValuePair<string, string>> sentMessages
	{
		get { return sent.AsReadOnly(); }
	}

	/// <summary>Host: a chat line arriving on a joined channel; it goes to every listener.</summary>
	public void ReceiveMessage(string channelName, string fromUser, string text)
	{
		string c = channelName.ToLowerInvariant();
		if (!channels.Contains(c) || chatListeners == null)
		{
			return;
		}
		TwitchChatMessage msg = new TwitchChatMessage();
		msg.userName = fromUser;
		msg.channelName = c;
		msg.chatMessagePlainText = text;
		chatListeners(ref msg);
	}
}
