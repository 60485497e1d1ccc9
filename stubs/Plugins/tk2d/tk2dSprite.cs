// Stand-in for 2D Toolkit's sprites: a sprite keeps its collection, sprite id, colour, scale and sorting order;
// nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

// As in the toolkit, a sprite always comes with the renderer that shows it.
[RequireComponent(typeof(MeshRenderer))]
public class tk2dBaseSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData Collection;
	int id;
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public int SortingOrder;

	List<tk2dSpriteDefinition> Definitions
	{
		get { return Collection != null ? Collection.spriteDefinitions : tk2dSpriteNames.Blank; }
	}

	public int spriteId
	{
		get { return id; }
		set { id = value; }
	}

	/// <summary>The definition shown, or null when the id is outside the collection.</summary>
	public tk2dSpriteDefinition CurrentSprite
	{
		get
		{
			List<tk2dSpriteDefinition> defs = Definitions;
			return id >= 0 && id < defs.Count ? defs[id] : null;
		}
	}

	public int GetSpriteIdByName(string name)
	{
		return tk2dSpriteNames.IdByName(Definitions, name);
	}

	public void SetSprite(int newSpriteId)
	{
		id = newSpriteId;
	}

	public bool SetSprite(string spriteName)
	{
		id = GetSpriteIdByName(spriteName);
		return true;
	}

	public void SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
	{
		Collection = newCollection;
		id = newSpriteId;
	}

	public bool SetSprite(tk2dSpriteCollectionData newCollection, string spriteName)
	{
		Collection = newCollection;
		return SetSprite(spriteName);
	}

	/// <summary>The sprite's local bounds (its definition's, times the scale).</summary>
	public Bounds GetBounds()
	{
		tk2dSpriteDefinition d = CurrentSprite;
		if (d == null)
		{
			return new Bounds(Vector3.zero, Vector3.zero);
		}
		Vector3 c = d.boundsData[0];
		Vector3 s = d.boundsData[1];
		return new Bounds(new Vector3(c.x * scale.x, c.y * scale.y, c.z * scale.z), new Vector3(Mathf.Abs(s.x * scale.x), Mathf.Abs(s.y * scale.y), Mathf.Abs(s.z * scale.z)));
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}
