using System.Collections;
using UnityEngine;

/// <summary>
/// A bomb dropped from the sky: it shows where it will land, falls for a moment and explodes there.
/// </summary>
public class BombFalling : PlayfieldObject
{
	public IEnumerator DropBomb()
	{
		yield break;
	}
}
