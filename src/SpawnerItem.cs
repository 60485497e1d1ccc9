/*
 * Places one world item on the server from this spawner's settings. On a client the spawner is
 * instead marked spawned and waits until the level reaches startedSetupMore, then deletes itself.
 * spawn builds the InvItem and sprite, copies the spawner's fields and network-spawns the item in
 * multiplayer.
 */
using UnityEngine;
using System.Collections;

public class SpawnerItem : Spawner
{
    public int itemCount = 1;

    void Start ()
	{
        spawnerType = "Item";
        if (!gc.serverPlayer)
        {
            spawned = true;
            StartCoroutine(WaitToDestroy());
        }
	}
		
	IEnumerator WaitToDestroy()
	{
		while (!gc.loadLevel.startedSetupMore)
			yield return null;
		Destroy (gameObject);
	}

	/// <summary>
	/// The item goes under itemsNest at z -0.8. It is named with its UID, and an itemCount of 0 is
	/// raised to 1. The sprite sits two children down and is reset to the local origin after
	/// SpawnItemSprite. startingOwner is copied only for items that can have one.
	/// </summary>
	public override void spawn (string itemName)
	{
		Vector3 spawnPosition = new Vector3(transform.position.x, transform.position.y, -0.8f);
		GameObject spawnedObject = Instantiate (loadLevel.itemPrefab, spawnPosition, Quaternion.Euler (0f, 0f, 0f), gc.itemsNest.transform);
		Item scriptAttaching = spawnedObject.GetComponent<Item> ();
		tk2dSprite spr = spawnedObject.transform.GetChild (0).transform.GetChild (0).GetComponent<tk2dSprite> ();
		spawnedObject.name = itemName + " (" + scriptAttaching.UID + ")";
		
		InvItem newInv = new InvItem ();
        newInv.invItemName = itemName;
		newInv.invItemCount = itemCount;
		if (newInv.invItemCount == 0) {
			newInv.invItemCount = 1;
		}
		newInv.ItemSetup (false);
		scriptAttaching.invItem = newInv;
		scriptAttaching.isRealItem = true;
		scriptAttaching.NetworkitemName = itemName;
		gc.spawnerMain.SpawnItemSprite (newInv, spr, scriptAttaching);
		spr.transform.localPosition = Vector3.zero;
		if (scriptAttaching.invItem.canHaveStartingOwner) {
			scriptAttaching.startingOwner = ownedByID;
		}
		scriptAttaching.NetworkstartingChunk = startingChunk;
		scriptAttaching.NetworkstartingPosition = transform.position;
		scriptAttaching.scenarioChoice = scenarioChoice;
		scriptAttaching.important = important;
		scriptAttaching.extraVar = extraVar;

		// A scaled-down game shrinks the item to 0.66.
		if (gc.scaledDown) {
			scriptAttaching.tr.localScale = new Vector3 (0.66f, 0.66f, 1f);
		}
		if (gc.multiplayerMode) {
			UnityEngine.Networking.NetworkServer.Spawn (spawnedObject);
		}
		// FakeStart runs only after every field is set and the item is network-spawned. After that
		// the spawner is destroyed.
		scriptAttaching.FakeStart ();
		spawned = true;
		Destroy (gameObject);
	}

}
