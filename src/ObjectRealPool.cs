/*
 * Plain container for pooled objects: an iterator index, a count, and two object lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectRealPool
{
	public int objectIterator;

	public int objectCount;

	public List<GameObject> objectGoList = new List<GameObject>();

	public List<ObjectReal> objectRealList = new List<ObjectReal>();
}
