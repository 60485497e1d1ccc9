using UnityEngine;

/// <summary>
/// The one object made at the very first start that lives on through every scene load.
/// </summary>
public class PermanentStarter : MonoBehaviour
{
	public static PermanentStarter permanentStarter;

	private void Awake()
	{
		if (permanentStarter != null && permanentStarter != this)
		{
			Destroy(gameObject);
			return;
		}
		permanentStarter = this;
		DontDestroyOnLoad(gameObject);
	}
}
