// Stand-in for UNET's message plumbing: message types, NetworkMessage, MessageBase and the system messages.
namespace UnityEngine.Networking
{
	public class MsgType
	{
		internal const short ObjectDestroy = 1;
		internal const short Rpc = 2;
		internal const short ObjectSpawn = 3;
		internal const short Owner = 4;
		public const short Command = 5;
		internal const short LocalPlayerTransform = 6;
		internal const short UpdateVars = 8;
		public const short Connect = 32;
		public const short Disconnect = 33;
		internal const short Ready = 35;
		internal const short NotReady = 36;
		internal const short AddPlayer = 37;
		internal const short Scene = 39;
		// The game's own test message, the first type after the system ones.
		public const short OtherTestMessage = 48;
	}

	public delegate void NetworkMessageDelegate(NetworkMessage netMsg);

	// A received message: its type, the connection it came on and a reader at its body.
	public class NetworkMessage
	{
		public short msgType;
		public NetworkConnection conn;
		public NetworkReader reader;
		public int channelId;

		internal TMsg ReadMessage<TMsg>() where TMsg : MessageBase, new()
		{
			TMsg msg = new TMsg();
			msg.Deserialize(reader);
			return msg;
		}
	}

	public abstract class MessageBase
	{
		public virtual void Deserialize(NetworkReader reader)
		{
		}

		public virtual void Serialize(NetworkWriter writer)
		{
		}
	}
}

namespace UnityEngine.Networking.NetworkSystem
{
	// A message with no body (ready, not ready).
	public class EmptyMessage : MessageBase
	{
	}

	// A client asks the server for a player object.
	public class AddPlayerMessage : MessageBase
	{
		public short playerControllerId;

		public override void Deserialize(NetworkReader reader)
		{
			playerControllerId = (short)reader.ReadUInt16();
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.Write((ushort)playerControllerId);
		}
	}
}
