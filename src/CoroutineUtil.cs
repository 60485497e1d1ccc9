using System.Collections;
using UnityEngine;

/// Some shortcutting convenience methods added to help clean up calls to and from Coroutines.
public static class CoroutineUtil {
	//http://answers.unity3d.com/questions/44508/how-do-i-wait-for-real-time-seconds-so-i-can-do-re.html
	public static IEnumerator WaitForRealSeconds(float time){
		float start = Time.realtimeSinceStartup;
		// This is an unscaled clock, so the wait still ends while Time.timeScale is zero; a time
		// of zero or less never yields.
		while (Time.realtimeSinceStartup < start + time){
			yield return null;
		}
	}
}
