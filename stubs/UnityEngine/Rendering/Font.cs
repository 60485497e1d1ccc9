// Stand-in for UnityEngine.Font (a named font asset; nothing drawn).
namespace UnityEngine
{
	public sealed class Font : Object
	{
	}
}
