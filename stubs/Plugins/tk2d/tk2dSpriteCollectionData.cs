// Stand-in for 2D Toolkit's sprite collection: a list of named sprite definitions. The art is not here, so a
// name asked for that the collection lacks is added as a blank definition (zero size), the way missing art
// is a blank placeholder elsewhere.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteDefinition
{
	public string name;
	/// <summary>Local bounds of the sprite: [0] centre, [1] size.</summary>
	public Vector3[] boundsData = { Vector3.zero, Vector3.zero };
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public List<tk2dSpriteDefinition> spriteDefinitions = new List<tk2dSpriteDefinition>();

	public int GetSpriteIdByName(string name)
	{
		return tk2dSpriteNames.IdByName(spriteDefinitions, name);
	}
}

static class tk2dSpriteNames
{
	// Definitions for sprites that were never given a collection.
	internal static readonly List<tk2dSpriteDefinition> Blank = new List<tk2dSpriteDefinition>();

	internal static int IdByName(List<tk2dSpriteDefinition> defs, string name)
	{
		for (int i = 0; i < defs.Count; i++)
		{
			if (defs[i].name == name)
			{
				return i;
			}
		}
		tk2dSpriteDefinition d = new tk2dSpriteDefinition();
		d.name = name;
		defs.Add(d);
		return defs.Count - 1;
	}
}
