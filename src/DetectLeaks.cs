/*
 * On every OnGUI call, counts all loaded Unity objects by runtime type name and lists the counts,
 * largest first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DetectLeaks : MonoBehaviour
{
	private void OnGUI()
	{
		// This searches every loaded object on each GUI event, so its cost grows with the scene.
		UnityEngine.Object[] array = UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.Object));
		Dictionary<string, int> dictionary = new Dictionary<string, int>();
		UnityEngine.Object[] array2 = array;
		for (int i = 0; i < array2.Length; i++)
		{
			string text = array2[i].GetType().ToString();
			if (dictionary.ContainsKey(text))
			{
				dictionary[text] = dictionary[text] + 1;
			}
			else
			{
				dictionary[text] = 1;
			}
		}
		List<KeyValuePair<string, int>> list = new List<KeyValuePair<string, int>>(dictionary);
		// The comparer compares the second pair with the first, which sorts in descending order.
		// For example, 40 Transforms list before 12 GameObjects.
		list.Sort((KeyValuePair<string, int> firstPair, KeyValuePair<string, int> nextPair) => nextPair.Value.CompareTo(firstPair.Value));
		foreach (KeyValuePair<string, int> keyValuePair in list)
		{
			GUILayout.Label(keyValuePair.Key + ": " + keyValuePair.Value, new GUILayoutOption[0]);
		}
	}
}
