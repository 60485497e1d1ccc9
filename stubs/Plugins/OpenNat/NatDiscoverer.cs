// Stand-in for Open.Nat (UPnP port mapping; the game imports its namespace; nothing in it is called, no traversal here).
namespace Open.Nat
{
	public class NatDiscoverer
	{
	}
}
