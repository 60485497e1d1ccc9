/*
 * Creates one world item from an item spawner, but only on the server. It instantiates the item
 * prefab under the items nest and builds its inventory data from the spawner. It then copies the
 * spawner's owner, chunk, scenario and extra values onto the Item and registers the item on the
 * network in multiplayer. GetInfo must run before Spawn to cache gc and loadLevel. Every path
 * marks the spawner spawned.
 */
using UnityEngine;
using UnityEngine.Networking;

public class BasicItem : MonoBehaviour
{
	private GameController gc;
	private GameResources gr;

    public RandomSelection rnd;
    public GameObject chunkPrefab;

    public LoadLevel loadLevel;
	public TileInfo tileInfo;
	public tk2dTileMap tilemapWalls;

    //######################################################################################################################################################
    //######################################################################################################################################################
    //######################################################################################################################################################
    public void GetInfo()
	{
		gc = GameController.gameController;
		gr = gc.gameResources;
		rnd = gc.scriptObject.GetComponent<RandomSelection>();
        loadLevel = gc.scriptObject.GetComponent<LoadLevel>();
		tileInfo = gc.scriptObject.GetComponent<TileInfo>();
		tilemapWalls = tileInfo.tilemapWalls;
    }
    //######################################################################################################################################################
    //######################################################################################################################################################
    //######################################################################################################################################################
    public void Spawn(SpawnerBasic spawner, string itemName, Vector2 myPos, Vector2 myScale)
	{
		//Not on server
		if (gc.serverPlayer == false)
		{
			// Non-server players create nothing here but still mark the spawner done.
			spawner.spawned = true;
			return;
		}

		Vector3 spawningPosition = new Vector3(myPos.x, myPos.y, -0.8f);
		GameObject spawnedItem = Instantiate(loadLevel.itemPrefab, spawningPosition, Quaternion.Euler(0, 0, 0), gc.itemsNest.transform);
		Item itemReference = spawnedItem.GetComponent<Item>();
		// The sprite is looked up two children deep under the item's first child.
		tk2dSprite itemSprite = spawnedItem.transform.GetChild(0).transform.GetChild(0).GetComponent<tk2dSprite>();

		spawnedItem.name = itemName + " (" + itemReference.UID + ")";

		//Item Setup
		InvItem tempInvItem = new InvItem();
		tempInvItem.invItemName = itemName;
		tempInvItem.invItemCount = spawner.itemCount;
		// A spawner count of 0 is treated as a single item.
		if (tempInvItem.invItemCount == 0)
		{
			tempInvItem.invItemCount = 1;
		}
		tempInvItem.ItemSetup(false);

		itemReference.invItem = tempInvItem;
		itemReference.isRealItem = true;
		itemReference.NetworkitemName = itemName;
		gc.spawnerMain.SpawnItemSprite(tempInvItem, itemSprite, itemReference);
		itemSprite.transform.localPosition = Vector3.zero;

		// The starting owner is copied only for items that allow one.
		if (itemReference.invItem.canHaveStartingOwner == true)
		{
			itemReference.startingOwner = spawner.ownedByID;
		}

		itemReference.NetworkstartingChunk = spawner.startingChunk;
		itemReference.NetworkstartingPosition = myPos;
		itemReference.scenarioChoice = spawner.scenarioChoice;
		itemReference.important = spawner.important;
		itemReference.extraVar = spawner.extraVar;

		//Gamemode Adjustment
		if (gc.scaledDown == true)
		{
			// Scaled-down mode shrinks the item to 0.66 in x and y.
			itemReference.tr.localScale = new Vector3(0.66f, 0.66f, 1f);
		}

		if (gc.multiplayerMode)
		{
			// The network spawn happens only after setup is complete, and FakeStart runs after it
			// as the item's manual start.
			NetworkServer.Spawn(spawnedItem);
		}


		//Manual "Start" function
		itemReference.FakeStart();

		//Done
		spawner.spawned = true;
	}
	//######################################################################################################################################################
}
