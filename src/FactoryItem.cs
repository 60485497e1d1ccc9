using UnityEngine;

/// <summary>
/// Marks an item made by a factory tube (the FactoryObject prefab) and keeps it in
/// gc.factoryItemList while it is in play, so the level can clear them all at its end.
/// </summary>
public class FactoryItem : MonoBehaviour
{
	private GameController gc;

	private void OnEnable()
	{
		gc = GameController.gameController;
		if (gc != null && !gc.factoryItemList.Contains(this))
		{
			gc.factoryItemList.Add(this);
		}
	}

	private void OnDisable()
	{
		if (gc != null)
		{
			gc.factoryItemList.Remove(this);
		}
	}
}
