// Stand-in for UnityEngine.Audio's AudioMixer and AudioMixerGroup (state only).
namespace UnityEngine.Audio
{
	public class AudioMixer : UnityEngine.Object
	{
	}
	public class AudioMixerGroup : UnityEngine.Object
	{
	}
}
