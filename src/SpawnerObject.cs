/*
 * Turns a spawner placed in a level chunk into a real object, then removes the spawner. On a
 * machine that is neither the server nor a controlling client, Awake drops the spawner from the
 * level's spawner list and destroys it, so spawn is never reached there. spawn may swap the
 * requested name for a theme-specific object and stops if the maximum count for that name is
 * already reached. Otherwise it creates the object from a pool or by instantiating it, and decides
 * whether to keep it. A rejected object is taken out of the controller's lists and pooled or
 * destroyed; a kept one gets its owner, chunk data, facing, colliders, wall offsets, door or
 * window helpers, tile materials and network start state.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Networking;

/// <summary>
/// Spawner subtype for objects; the base class supplies gc, gr, rnd, the tile helpers, owner and
/// chunk fields and the spawned flag read here.
/// </summary>
public class SpawnerObject : Spawner
{
  /// <summary>
  /// Expected to be "N", "S", "E", "W" or empty. Empty means the facing comes from nearby walls or
  /// falls back to "S".
  /// </summary>
  public string direction;
    
	protected override void Awake()
	{
    // Runs the base setup first, because gc is read right after it.
    base.Awake();

    spawnerType = "Object";

    // Only the server or a controlling client places objects, so on any other machine the spawner
    // removes itself here.
    if (gc.serverPlayer == false && gc.clientControlling == false)
    {
      // Marks the spawner as handled before it is destroyed, just as every exit from spawn does.
      spawned = true;

      // Drops the spawner from the level's spawner list so nothing tries to run it later.
      gc.loadLevel.spawners.Remove(gameObject);

      Destroy(gameObject);

      return;
    }
	}
	
  /// <summary>
  /// Creates the object named by objectRealName at this spawner's position. It ends by destroying
  /// the spawner on every path, including when the object is rejected or over its maximum count.
  /// </summary>
  public override void spawn(string objectRealName) 
  {
    //Destroy spawners inside tracks
    if (gc.tileInfo.GetTileData(transform.position).tracks)
    {
      // A spawner on a tile with tracks is discarded without spawning anything.
      spawned = true;
      Destroy(gameObject);
      return;
    }
    
    //Get Chunk
    Chunk chunk = transform.parent.GetComponent<Chunk>();
    // The chunk may be the direct parent or the grandparent, depending on how the spawner is
    // nested.
    if (chunk == null)
    {
      chunk = transform.parent.transform.parent.GetComponent<Chunk>();
    }
    
    //Found call for Generator2
    if (gc.levelTheme == 1)
    {
      // In level theme 1, the first Generator asked for in a Hideout or Factory chunk becomes a
      // Generator2. Later ones stay plain Generators because a Generator2 is then found in the
      // list.
      if (objectRealName == "Generator")
      {   
        if (chunk.description == "Hideout" || chunk.description == "Factory")
        {
          bool spawn = true;

          // The loop runs over the whole list, so a single Generator2 anywhere in the level blocks
          // the swap.
          foreach (ObjectReal objectReal in gc.objectRealList)
          {
            if (objectReal.objectName == "Generator2")
            {
              spawn = false;
            }
          }

          if (spawn)
          {
            objectRealName = "Generator2";
          }
        }
      }
    }

    //Found call for switch switches
    {
      // Records whether a SwitchBasic was replaced, and is copied onto the spawned object further
      // down.
      bool wasSwitch = false;
      if (objectRealName == "SwitchBasic")
      {
          // Theme 2 turns switches in Hideout or Factory chunks into slime barrels. Theme 3 turns
          // them into exploding barrels.
          if (gc.levelTheme == 2) //Factory
          {
              if (chunk.description == "Hideout" || chunk.description == "Factory")
              {
                  objectRealName = "SlimeBarrel";
                  wasSwitch = true;
              }
          }

          if (gc.levelTheme == 3) //Steam Den
          {
              if (chunk.description == "Hideout" || chunk.description == "Factory")
              {
                objectRealName = "ExplodingBarrel";
                wasSwitch = true;
              }
          }
      }
    
    //Max count test
	  int totalCount = 0;
    // Counts live objects with the possibly swapped name. With maxCount 1 and one already present,
    // 1 < 1 fails and nothing is spawned.
    for (int i = 0; i < gc.objectRealList.Count; i++)
    {
      ObjectReal objRealCount = gc.objectRealList[i];

      if (objRealCount.objectName == objectRealName)
      {
        totalCount += 1;
      }
    }

    // The prefab lookup uses the final name, so a swapped name must have its own entry in
    // objectPrefabDic.
    objectRealPrefab = gr.objectPrefabDic[objectRealName];

    if (totalCount < objectRealPrefab.GetComponent<ObjectReal>().maxCount)
    {
      // The starting z of -0.7 is only provisional, since AdjustZ recomputes depth later.
      Vector3 objectLocation = new Vector3(transform.position.x, transform.position.y, -0.7f);

      GameObject objectRealObject = null;

      // With pooling on, the scene pool supplies the instance. Otherwise a fresh copy is
      // instantiated with no rotation.
      if (gc.objectPools)
      {
        objectRealObject = gc.poolsScene.SpawnObjectReal(objectRealName, objectRealPrefab, objectLocation);
      }
      else
      {
        objectRealObject = Instantiate(objectRealPrefab, objectLocation, Quaternion.Euler(0,0,0)) as GameObject;
      }

      ObjectReal objectReal = objectRealObject.GetComponent<ObjectReal>();
      
      // Adding the UID gives each instance a distinct name, for example several Doors in one
      // level.
      objectRealObject.name = objectRealName + " (" + objectReal.UID + ")";
      objectReal.NetworkobjectName = objectRealName;
			
			objectReal.scenarioChoice = scenarioChoice;
      objectReal.wasSwitch = wasSwitch;
       
      //Object spawn chance testing
      string spawn = "Yes";

      if (objectReal.dontSpawn)
      {
        spawn = "No";
      }
      
      // The chance roll replaces any earlier value of spawn, so it can bring back an object marked
      // dontSpawn. The key joins the object name, "SpawnChance" and the difficulty number, for
      // example "<name>SpawnChance2".
      if (objectReal.spawnChanceSpecial)
      {
        int difficultyNumber = gc.FindScenarioDifficulty(objectReal);
        spawn = rnd.RandomSelect(objectReal.objectName + "SpawnChance" + difficultyNumber, "Others");
      }
      
      if (objectReal.destroyIfBetweenWalls)
      {
        int posXCheck = 0;
        int posYCheck = 0;
        // Turns the object's world position into wall tilemap indices through the out parameters.
        gc.tileInfo.tilemapWalls.GetTileAtPosition(new Vector2(objectReal.transform.position.x, objectReal.transform.position.y), out posXCheck, out posYCheck);
        //out of bounds check
        if (posXCheck > 157 || posYCheck > 157)
        {
          // An index above 157 on either axis is logged. The object and the spawner are then both
          // destroyed, and spawn returns before the between-walls test.
          Debug.LogError(objectReal + " out of bounds in " + chunk);
          
          spawned = true;

          Destroy(gameObject);

          objectReal.DestroyMe();

          return;
        }
        
        // An object that lands between walls is rejected rather than moved.
        bool isBetweenWalls = gc.tileInfo.DestroyIfBetweenWalls(objectReal.transform.position);
        if (isBetweenWalls)
        {
          spawn = "No";
        }
      }
      
      //Remove or Spawn
      if (spawn == "No")
      {
        //Faster removal for temp spawns
        gc.playfieldObjectDic.Remove(objectReal.UID);
        // The rejected object is taken out of the playfield dictionary and each object list, the
        // quest lists and the pathfinding graph before it goes, so none of them keeps a reference
        // to it.
        gc.objectRealList.Remove(objectReal);
        gc.objectRealListActive.Remove(objectReal);
        gc.objectRealListAnimator.Remove(objectReal);
        gc.objectRealListAnimatedSprite.Remove(objectReal);
        gc.objectRealListUpdate.Remove(objectReal);
        gc.objectRealListWithDestroyed.Remove(objectReal);
        //Remove from quest
        gc.quests.RemoveObjectFromQuestLists(objectReal);
        
        //Update Path
        objectReal.graphUpdateScene.Apply();

        // A rejected instance is deactivated if its name can be pooled. Otherwise it is destroyed,
        // and it is always destroyed when pooling is off.
        if (gc.objectPools)
        {
          if (gc.poolsScene.CanPoolObject(objectRealName))
          {
            objectRealObject.SetActive(false);
          }
          else
          {
            Destroy(objectRealObject);
          }
        }
        else
        {
          Destroy(objectRealObject);
        }
      }
      else if (spawn == "Yes")
      {
        //Owner set
        if (ownerID != 0 && ownedByID == 0)
        {
          // ownerID is used only when ownedByID is zero. For example, ownerID 3 with ownedByID 0
          // gives owner 3, but ownerID 3 with ownedByID 5 gives owner 5.
          objectReal.Networkowner = ownerID;
        }
        else
        {
          objectReal.Networkowner = ownedByID;  
        }

        //PolyLair owner set
        if (gc.levelShape == 2)
        { 
          // Level shape 2 overrides both owner fields and always sets owner 1.
          objectReal.Networkowner = 1;
        }

        objectReal.NetworkstartingChunk = startingChunk;
        
        // Keeps a direct reference to the chunk as well as its description, sector and function
        // type copied below.
        objectReal.startingChunkReal = chunk;
        if (chunk != null)
        {
          objectReal.hasStartingChunkReal = true;
        }
        
        objectReal.NetworkstartingChunkRealDescription = chunk.description;
        objectReal.NetworkstartingSector = chunk.sector;
        objectReal.chunkFunctionType = chunk.functionType;

        // The starting position is the spawner's own position, taken before any of the shifts
        // applied further down.
        objectReal.NetworkstartingPosition = transform.position;
        // Re-parents the object under the shared object nest, so it no longer depends on the chunk
        // or the spawner, which is destroyed at the end.
        objectReal.transform.SetParent(gc.objectRealsNest.transform);
				
				objectReal.extraVar = extraVar;
        objectReal.important = important;
        
        //Set Static
        if (!objectReal.movingObject)
		    {
          // Objects that never move are flagged static.
          objectReal.gameObject.isStatic = true;
        }
        
        // Recomputes depth after placement, replacing the provisional z used at creation.
        objectReal.AdjustZ();
        
        //---Direction adjustments
        string requestedDirection = "N";
        
        // Doors and windows need an explicit direction. Without one an error is logged, and the
        // default switch case below then gives them "S".
        if (direction == string.Empty &&
            (objectReal.objectName == "Door" ||
             objectReal.objectName == "Window"))
        {
          Debug.LogError("Direction Missing for " + objectReal + " in " + chunk);
        }
        else if (direction == string.Empty && objectReal.faceAwayFromWalls)
        {
          // Setting skipRotations leaves the direction found from walls untouched by the chunk
          // flip and rotation steps and by the later W sprite flip.
          skipRotations = true;
          
          int posX = 0;
          int posY = 0;
          // Looks up the spawner's tile so its four neighbours can be tested for walls.
          tilemapWalls.GetTileAtPosition(new Vector2(transform.position.x, transform.position.y), out posX, out posY);
          
          // The object faces away from the first wall found, tested in the order north, south,
          // west, east. A wall above gives "S", and a wall to the west gives "E". With no wall
          // around, direction stays empty and becomes "S" in the switch below.
          if (tileInfo.tileArray[posX, (posY + 1)].wallMaterial != wallMaterialType.None)
          {
            direction = "S";
          }
          else if (tileInfo.tileArray[posX, (posY - 1)].wallMaterial != wallMaterialType.None)
          {
            direction = "N";
          }
          else if (tileInfo.tileArray[(posX - 1), posY].wallMaterial != wallMaterialType.None)
          {
            direction = "E";
          }
          else if (tileInfo.tileArray[(posX + 1), posY].wallMaterial != wallMaterialType.None)
          {
            direction = "W";
          }
        }
        else if (direction == string.Empty && objectReal.faceAwayFromWallsFlipEW)
        {
          // This variant only looks east and west. A wall to the west gives "E", and a wall to the
          // east gives "W" plus a mirrored sprite.
          skipRotations = true;
          
          int posX = 0;
          int posY = 0;
          tilemapWalls.GetTileAtPosition(new Vector2(transform.position.x, transform.position.y), out posX, out posY);
          
          if (tileInfo.tileArray[(posX - 1), posY].wallMaterial != wallMaterialType.None)
          {
            direction = "E";
          }
          else if (tileInfo.tileArray[(posX + 1), posY].wallMaterial != wallMaterialType.None)
          {
            direction = "W";

            //Flip facing
            objectReal.transform.localScale = new Vector3(-objectReal.transform.localScale.x,
              objectReal.transform.localScale.y,
              objectReal.transform.localScale.z);
          }
          else
          {
            //exception here for two unobstructed sides
            int tempRandomInt = Random.Range(0, 2);
            // With no wall on either side, the facing is picked at random, half the time each. A
            // "W" result mirrors the sprite in the same way.
            if (tempRandomInt == 0)
            {
              direction = "E";
            }
            else
            {
              direction = "W";

              //Flip facing
              objectReal.transform.localScale = new Vector3(-objectReal.transform.localScale.x,
              objectReal.transform.localScale.y,
              objectReal.transform.localScale.z);
            }
          }
        }
        else if (direction == string.Empty)
        {
          // An empty direction on any other object skips every rotation, and the facing defaults
          // to "S".
          skipRotations = true;
        }       
              
        // Copies the facing into requestedDirection. Any value other than N, S, E or W becomes
        // "S".
        switch (direction)
        {
          case "N":
            requestedDirection = "N";
            break;
          case "S":
            requestedDirection = "S";
            break;
          case "E":
            requestedDirection = "E";
            break;
          case "W":
            requestedDirection = "W";
            break;
          default:
            requestedDirection = "S";
            break;
        }	
      
        //Chunk flip
      
        if (chunk.chunkDirX == "Reverse" && 
            skipRotations == false &&
            requestedDirection != null)
        {
          // A chunk reversed on X swaps E and W and leaves N and S alone.
          switch (requestedDirection)
          {
            case "N":
              requestedDirection = "N";
              break;
            case "S":
              requestedDirection = "S";
              break;
            case "E":
              requestedDirection = "W";
              break;
            case "W":
              requestedDirection = "E";
              break;
          }  
        } 
        
        // A chunk reversed on Y swaps N and S and leaves E and W alone.
        if (chunk.chunkDirY == "Reverse" && 
            skipRotations == false &&
            requestedDirection != null)
        {
          switch (requestedDirection)
          {
            case "N":
              requestedDirection = "S";
              break;
            case "S":
              requestedDirection = "N";
              break;
            case "E":
              requestedDirection = "E";
              break;
            case "W":
              requestedDirection = "W";
              break;
          }  
        }
      
        // A rotated chunk turns the facing a quarter: N to W, W to S, S to E, E to N. The X flip,
        // then the Y flip, then the rotation each act on the result of the step before. For
        // example, E in a chunk reversed on X and rotated becomes W, then S.
        if (chunk.chunkRotate == 1 && 
            skipRotations == false &&
            requestedDirection != null)
        {
          switch (requestedDirection)
          {
            case "N":
              requestedDirection = "W";
              break;
            case "S":
              requestedDirection = "E";
              break;
            case "E":
              requestedDirection = "N";
              break;
            case "W":
              requestedDirection = "S";
              break;
          }  
        }
      
        //Flip sprite east west for W facing
        if (direction != string.Empty &&
            skipRotations == false &&
            objectReal.fourDirection == false && 
            requestedDirection == "W")
        {
          // Objects with a single side-view sprite show W by mirroring their x scale. Wall-derived
          // facings never reach this step, because direction is empty for them.
          objectReal.transform.localScale = new Vector3(-objectReal.transform.localScale.x,
            objectReal.transform.localScale.y,
            objectReal.transform.localScale.z);
        }
      
        //Set Collider size
        BoxCollider2D mainCollider = objectReal.GetComponent<BoxCollider2D>();
        // The main collider is on the root or on a child named "ObjectColliderChild". If neither
        // exists, the failed lookup is swallowed and mainCollider stays null.
        try
        {
          if (mainCollider == null)
          {
            mainCollider = objectReal.transform.Find("ObjectColliderChild").GetComponent<BoxCollider2D>();
          }
        }
        catch
        {
        }
			
        try
        {
          // The sprite collider sits on the first child. If there is no child or no collider on
          // it, the exception is caught and the remaining sizes for this case are skipped.
          BoxCollider2D spriteCollider = objectReal.transform.GetChild(0).GetComponent<BoxCollider2D>();
          
          // Each size preset sets the main collider when one is present and always sets the sprite
          // collider. Any other value of colliderSize uses the default case.
          switch (objectReal.colliderSize)
          {
            case "Wide":
					
              if (mainCollider != null)
              {
                mainCollider.size = new Vector2(.64f, .24f);
                mainCollider.offset = new Vector2(0, .04f);
              }
						
              spriteCollider.size = new Vector2(.56f, .64f); 
              spriteCollider.offset = new Vector2(0, 0);

              break;
            case "Long":
						
              if (mainCollider != null)
              {
                mainCollider.size = new Vector2(.40f, .28f);
                mainCollider.offset = new Vector2(0, -.18f);
              }
						
              spriteCollider.size = new Vector2(.56f, 1); 
              spriteCollider.offset = new Vector2(0, -.08f);

              break;
            case "Huge":
						
              if (mainCollider != null)
              {
                mainCollider.size = new Vector2(1.04f, .68f);
                mainCollider.offset = new Vector2(0, .02f);
              }
						
              spriteCollider.size = new Vector2(1.12f, 1.12f); 
              spriteCollider.offset = new Vector2(0, 0);

              //Adjust z for huge sprite child							
              objectReal.transform.GetChild(0).transform.localPosition = new Vector3(0,0,-0.000001f);
						  // Huge objects get z = -2 + (y + 0.4) * 100 / 100000. For y = 5.6 this
						  // is -2 + 0.006 = -1.994, so depth still follows y but stays near -2.
						  objectReal.transform.position = new Vector3(objectReal.transform.position.x, objectReal.transform.position.y, (-2 + ((objectReal.transform.position.y + 0.4f) * 100 / 100000)));
							
              break;
            default:
						
              if (mainCollider != null)
              {
                mainCollider.size = new Vector2(.4f, .28f);
                mainCollider.offset = new Vector2(0, .06f);
              }
						
              spriteCollider.size = new Vector2(.56f, .56f); 
              spriteCollider.offset = new Vector2(0, 0);
            
              break;
          }
        }
        catch
        {
        }                    
        
	      //Set neighbor
        if (objectReal.attachedToWall)
        {
          // For objects attached to walls, the object's own tile is marked as near an attached
          // object.
          TileData tileDataNeighbor = gc.tileInfo.GetTileData(objectReal.tr.position);
          gc.tileInfo.tileArray[tileDataNeighbor.posX, tileDataNeighbor.posY].isNearAttachedObject = true;

          // The second marked tile is the one behind the object, on the side opposite its facing.
          // A W-facing object marks the tile to its east, which matches the wall placement used
          // for facing above.
          if (requestedDirection == "W")
          {
            gc.tileInfo.tileArray[tileDataNeighbor.posX + 1, tileDataNeighbor.posY].isNearAttachedObject = true;
          }
          else if (requestedDirection == "E")
          {
            gc.tileInfo.tileArray[tileDataNeighbor.posX - 1, tileDataNeighbor.posY].isNearAttachedObject = true;
          }
          else if (requestedDirection == "S")
          {
            gc.tileInfo.tileArray[tileDataNeighbor.posX, tileDataNeighbor.posY + 1].isNearAttachedObject = true;
          }
          else if (requestedDirection == "N")
          {
            gc.tileInfo.tileArray[tileDataNeighbor.posX, tileDataNeighbor.posY - 1].isNearAttachedObject = true;
          }
        }

	  	  //SHift back to wall
        if (objectReal.shiftTowardWalls)
        {
          // Objects with their own wall-shift routines use them. The exclusive variant also takes
          // the final facing.
          objectReal.ShiftTowardWalls();
        }
        else if (objectReal.shiftTowardWallsExclusive)
        {
          objectReal.ShiftTowardWallsExclusive(requestedDirection);
        }
        else if (objectReal.objectName != "Door" &&
                objectReal.objectName != "Window" &&
                objectReal.objectName != "DoorHelper" &&
                objectReal.objectName != "DoorHelper2" &&
                objectReal.objectName != "WindowHelper" &&
                objectReal.objectName != "Counter" &&
                objectReal.objectName != "Bars")
        {
          // Every other object that is not a door, window, helper, counter or bars is pushed away
          // from a wall directly below it. Subtracting -0.16 raises y by 0.16, so y = 3.0 becomes
          // 3.16.
          objectReal.shiftAmountS = -.16f;
          
          int posX = 0;
          int posY = 0;
          tilemapWalls.GetTileAtPosition(new Vector2(transform.position.x, transform.position.y), out posX, out posY);
        
          // The tile checked is the one south of the spawner's tile, found from the spawner's
          // position rather than the object's.
          if (tileInfo.tileArray[posX, (posY - 1)].wallMaterial != wallMaterialType.None)
          {
            //Set original shift
            objectReal.transform.position = new Vector3(objectReal.transform.position.x, 
                                                        (objectReal.transform.position.y) - objectReal.shiftAmountS,
                                                        objectReal.transform.position.z);
          }
        }
      
        //Four direction sprite adjustment
        if (objectReal.fourDirection)
        {
          // Four-direction objects switch to a sprite named with the facing as suffix. S uses the
          // plain name. E and W also get a narrower collider pair.
          BoxCollider2D spriteCollider = objectReal.transform.GetChild(0).GetComponent<BoxCollider2D>();
          
          if (requestedDirection == "E")
          {
            objectReal.ChangeSprite(objectReal.objectName + "E");
            // The sprite name is stored in the network start field too, so it matches the sprite
            // that was changed.
            objectReal.NetworkstartingObjectSprite = objectReal.objectName + "E";

            if (mainCollider != null)
            {
              mainCollider.size = new Vector2(.32f, .28f);
              mainCollider.offset = new Vector2(-0, .06f);
            }
            
            spriteCollider.size = new Vector2(.4f, .56f); 
            spriteCollider.offset = new Vector2(0, 0);
          }
          else if (requestedDirection == "W")
          {
            objectReal.ChangeSprite(objectReal.objectName + "W");
            objectReal.NetworkstartingObjectSprite = objectReal.objectName + "W";

            if (mainCollider != null)
            {
              mainCollider.size = new Vector2(.32f, .28f);
              mainCollider.offset = new Vector2(0, .06f);
            }
            
            spriteCollider.size = new Vector2(.4f, .56f); 
            spriteCollider.offset = new Vector2(0, 0);
          }
          else if (requestedDirection == "N")
          {
            objectReal.ChangeSprite(objectReal.objectName + "N");
            objectReal.NetworkstartingObjectSprite = objectReal.objectName + "N";
          }
          else if (requestedDirection == "S")
          {
            objectReal.ChangeSprite(objectReal.objectName);
            objectReal.NetworkstartingObjectSprite = objectReal.objectName;
          }
        }
        
        //Door helper spawns
        Vector3 doorWindowHelperLoc = new Vector3(0,0,0);
        // The two helper positions stay at the origin unless the object is a Door or Window with a
        // facing of N, S, E or W.
        Vector3 doorWindowHelperLoc2 = new Vector3(0,0,0);

        if (objectReal.objectName == "Door" ||
            objectReal.objectName == "Window")
        {
          // The first helper is placed 0.64 past the spawner in the facing direction. The second
          // is placed closer: 0.26 for N, 0 for S and 0.14 for E or W.
          if (requestedDirection == "N")
          {
            doorWindowHelperLoc = new Vector3(transform.position.x, transform.position.y + 0.64f, objectReal.transform.position.z);
            doorWindowHelperLoc2 = new Vector3(transform.position.x, transform.position.y + 0.26f, objectReal.transform.position.z);
          }
          else if (requestedDirection == "S")
          {
            doorWindowHelperLoc = new Vector3(transform.position.x, transform.position.y - 0.64f, objectReal.transform.position.z);
            doorWindowHelperLoc2 = new Vector3(transform.position.x, transform.position.y, objectReal.transform.position.z);
          }
          else if (requestedDirection == "E")
          {
            doorWindowHelperLoc = new Vector3(transform.position.x + 0.64f, transform.position.y, objectReal.transform.position.z);
            doorWindowHelperLoc2 = new Vector3(transform.position.x + 0.14f, transform.position.y, objectReal.transform.position.z);
          }
          else if (requestedDirection == "W")
          {
            doorWindowHelperLoc = new Vector3(transform.position.x - 0.64f, transform.position.y, objectReal.transform.position.z);
            doorWindowHelperLoc2 = new Vector3(transform.position.x - 0.14f, transform.position.y, objectReal.transform.position.z);
          }
        }
        
        // Stores the final facing, after all flips and rotation.
        objectReal.Networkdirection = requestedDirection;
        
        //Setup Door
        if (objectReal.objectName == "Door")
        {
          // Positions, names and network-tags the door's two child helpers and re-parents them to
          // the door. They take ownedByID directly, not the owner worked out above.
          DoorHelper hDoor = objectReal.transform.Find("DoorHelper").GetComponent<DoorHelper>();
          hDoor.transform.position = doorWindowHelperLoc;
          hDoor.name = "DoorHelper" + " (" + objectReal.UID + ")";
          hDoor.NetworkobjectName = "DoorHelper";
          hDoor.Networkowner = ownedByID;
          hDoor.NetworkstartingChunk = startingChunk;
          hDoor.NetworkstartingPosition = transform.position;
          hDoor.transform.SetParent(objectReal.transform);

          DoorHelper2 hDoor2 = objectReal.transform.Find("DoorHelper2").GetComponent<DoorHelper2>();
          hDoor2.transform.position = doorWindowHelperLoc2;
          hDoor2.name = "DoorHelper2" + " (" + objectReal.UID + ")";
          hDoor2.NetworkobjectName = "DoorHelper2";
          hDoor2.Networkowner = ownedByID;
          hDoor2.NetworkstartingChunk = startingChunk;
          hDoor2.NetworkstartingPosition = transform.position;
          hDoor2.transform.SetParent(objectReal.transform);
          
		  //Hook up to door
          Door objectRealDoor = (Door)objectReal;         
          // Links the door and both helpers in both directions, so each side can reach the other.
          objectRealDoor.doorHelper = hDoor;
          hDoor.door = objectRealDoor;
          objectRealDoor.doorHelper2 = hDoor2;
          hDoor2.door = objectRealDoor;
          objectRealDoor.Networkdirection = requestedDirection;


		      //Door Sprite changes
          if (requestedDirection == "N" || requestedDirection == "S")
          {
            // N and S doors get a wide, short collider, and only the door sprite is raised 0.12.
            // mainCollider must exist on a Door here.
            mainCollider.size = new Vector2(.64f, .40f);
            mainCollider.offset = new Vector2(0, .12f);

            objectRealDoor.spr.transform.position = new Vector3(objectRealDoor.spr.transform.position.x, 
              objectRealDoor.spr.transform.position.y + 0.12f, 
              objectRealDoor.spr.transform.position.z);
          }
          else if (requestedDirection == "W" || requestedDirection == "E")
          {
            // E and W doors get a narrow, tall collider. The whole door is raised 0.28 and
            // switched to the "DoorNS" sprite.
            mainCollider.size = new Vector2(.24f, .84f);
            mainCollider.offset = new Vector2(0, -.10f);

            objectReal.transform.position = new Vector3(objectReal.transform.position.x, 
              objectReal.transform.position.y + 0.28f, 
              objectReal.transform.position.z);
              
            //Sprite change for east west
            objectRealDoor.ChangeSprite("DoorNS");
          }
          
          // extraVar picks the door variant. 1 or 7 locks it hard, 8 locks it without hardening, 2
          // makes it a no-entry door, and 3, 4 and 5 hand the choice to the door's own methods. 9
          // and 10 make a hardened locked automatic or panic-room door that opens after loading.
          if (extraVar == 1 || extraVar == 7)
          {
            if (gc.serverPlayer || gc.clientControlling)
            {
              objectRealDoor.Lock();
              objectRealDoor.NetworkdoMakeHard = true;
            }
          }
          else if (extraVar == 8)
          {
            if (gc.serverPlayer || gc.clientControlling)
            {
              objectRealDoor.Lock();
              objectRealDoor.NetworkdoMakeHard = false;
            }
          }

          if (extraVar == 2)
          {
            if (gc.serverPlayer || gc.clientControlling)
            {
              // This local variable is a sprite suffix, not the direction field. It is "NS" for
              // doors facing E or W and empty otherwise.
              string direction = string.Empty;
              if (objectRealDoor.direction == "E" || objectRealDoor.direction == "W")
              {
                direction = "NS";
              }
              
              objectRealDoor.ChangeSprite("DoorNoEntry" + direction);
              objectRealDoor.NetworkdoorType = "DoorNoEntry";
            }
          }
          
          if (extraVar == 3)
          {
            objectRealDoor.LockOrDetonatorOrNo();
          }
          
          if (extraVar == 4)
          {
            objectRealDoor.DetonatorOrNo();
          }
          
          if (extraVar == 5)
          {
            objectRealDoor.LockOrDetonator();
          }
          
          if (extraVar == 9)
          {
            objectRealDoor.Lock();
            objectRealDoor.NetworkdoMakeHard = true;
            objectRealDoor.NetworkdoorType = "DoorAutomatic";
            objectRealDoor.openAfterLoad = true;
          }
          else if (extraVar == 10)
          {
            objectRealDoor.Lock();
            objectRealDoor.NetworkdoMakeHard = true;
            objectRealDoor.NetworkdoorType = "DoorPanicRoom";
            objectRealDoor.openAfterLoad = true;
          }
          
          //Change tile material
          int posX = 0;
          int posY = 0;
          tilemapWalls.GetTileAtPosition(new Vector2(transform.position.x, transform.position.y), out posX, out posY);
        
          // The door's tile becomes Door material with both wall offsets cleared. The tile is
          // found from the spawner's position.
          tileInfo.tileArray[posX, posY].wallMaterialOffset = 0;
          tileInfo.tileArray[posX, posY].wallMaterialOffsetTop = 0;
          tileInfo.tileArray[posX, posY].wallMaterial = wallMaterialType.Door;
        }
      
        if (objectReal.objectName == "Window")
        {
          // Sets up the window's single helper the same way as the door helpers. It reuses the
          // first helper position and takes ownedByID.
          WindowHelper hDoor = objectReal.transform.Find("WindowHelper").GetComponent<WindowHelper>();
          hDoor.transform.position = doorWindowHelperLoc;
          hDoor.name = "WindowHelper" + " (" + objectReal.UID + ")"; ;
          hDoor.NetworkobjectName = "WindowHelper";
          hDoor.Networkowner = ownedByID;
          hDoor.NetworkstartingChunk = startingChunk;
          hDoor.NetworkstartingPosition = transform.position;
          hDoor.transform.SetParent(objectReal.transform);

          //Hook up to window
          Window objectRealWindow = (Window)objectReal;
          // Besides the links both ways, the window keeps its facing and the helper's final
          // position in network fields.
          objectRealWindow.windowHelperDir = requestedDirection;
          objectRealWindow.windowHelper = hDoor;
          hDoor.window = objectRealWindow;
          objectRealWindow.Networkdirection = requestedDirection;
          objectRealWindow.NetworkwindowHelperPosition = hDoor.transform.position;

          //Change tile material
          int posX = 0;
          int posY = 0;
          tilemapWalls.GetTileAtPosition(new Vector2(transform.position.x, transform.position.y), out posX, out posY);
          
          // N and S windows get a wide collider and a raised sprite child. E and W windows are
          // raised 0.28 with a narrow collider and the "WindowNS" sprite, and that sprite name is
          // also stored for the network.
          if (requestedDirection == "N" || requestedDirection == "S")
          {
            mainCollider.size = new Vector2(.64f, .44f);
            mainCollider.offset = new Vector2(0, .10f);

            objectReal.transform.GetChild(0).transform.localPosition = new Vector3(0, .12f,-0.000001f);

          }
          else if (requestedDirection == "W" || requestedDirection == "E")
          {
            mainCollider.size = new Vector2(.24f, .84f);
            mainCollider.offset = new Vector2(0, -.02f);

            objectReal.transform.position = new Vector3(objectReal.transform.position.x, 
              objectReal.transform.position.y + 0.28f, 
              objectReal.transform.position.z);
              
            //Sprite change for east west
            objectRealWindow.spr.SetSprite(objectRealWindow.spr.GetSpriteIdByName("WindowNS"));
            objectReal.NetworkstartingObjectSprite = "WindowNS";
          }

          //Set up
          tileInfo.tileArray[posX, posY].wallMaterialOffset = 0;
          tileInfo.tileArray[posX, posY].wallMaterialOffsetTop = 0;
          // The tile's existing wall material is kept on the window before the tile is marked as
          // Window material.
          objectRealWindow.wallMaterial = tileInfo.tileArray[posX, posY].wallMaterial;
          tileInfo.tileArray[posX, posY].wallMaterial = wallMaterialType.Window;
        }
        
        //Sprite location fix for walls support 3D
        if (objectReal.spr != null && objectReal.objectName != "Door" && objectReal.objectName != "Window")
        {
          //Adjust y of non-compliant large tile size objects
          int spritePixelSizeY;
          // Sprite height in world units times 100, truncated. A height of 0.795 gives 79.
          spritePixelSizeY = (int)(objectReal.spr.GetBounds().size.y * 100);
          
          if (spritePixelSizeY == 79)
          {
            // Sprites with that height are raised 0.08, and the main collider offset is lowered by
            // the same amount, so the collider stays where it was in the world.
            objectReal.tr.position = new Vector3(objectReal.tr.position.x,
              objectReal.tr.position.y + 0.08f,
              objectReal.tr.position.z);
            
            mainCollider.offset = new Vector2(mainCollider.offset.x, 
                mainCollider.offset.y-0.08f);
          }
        }
        
        //Set if it blocks view
        if (objectReal.blocksView)
        {
          // View-blocking objects are moved to layer 8.
          objectReal.gameObject.layer = 8;
        }
      
        //Server spawn if has NetworIdentity
        if (gc.multiplayerMode)
        {
          // In multiplayer, the final collider sizes, offsets and sprite child position are copied
          // into Network-prefixed start fields after every adjustment above.
          if (mainCollider != null)
          {
            objectReal.NetworkstartingBoxColliderSize = mainCollider.size;
            objectReal.NetworkstartingBoxColliderOffset = mainCollider.offset;
          }
          
          if (objectReal.transform.childCount > 0)
          {
            objectReal.NetworkstartingObjectSpritePosition = objectReal.transform.GetChild(0).transform.localPosition;
          
            if (objectReal.transform.GetChild(0).GetComponent<BoxCollider2D>() != null)
            {
              objectReal.NetworkstartingSpriteBoxColliderSize = objectReal.transform.GetChild(0).GetComponent<BoxCollider2D>().size;
              objectReal.NetworkstartingSpriteBoxColliderOffset = objectReal.transform.GetChild(0).GetComponent<BoxCollider2D>().offset;
            }
          }
          
          // The server spawns the object on the network unless it is a simple object or the level
          // type is "HomeBase".
          if (gc.serverPlayer && objectReal.simpleObject == false)
          {
            if (gc.levelType != "HomeBase")		
            {
              NetworkServer.Spawn(objectRealObject);
            }
          }
          else if (gc.clientControlling == false)
          {
            // This branch runs when this machine is not the server, or the object is simple.
            // Unless a client is controlling, the object is flagged removeClientVersion and added
            // to the temporary list.
            objectReal.removeClientVersion = true;
            gc.objectRealListTemp.Add(objectReal);
          }
        }		
      }
    }
    
    //Destroy the Spawner after spawning
    spawned = true;
    
    // Every path that passes the tracks check and the out-of-bounds check ends here, so the
    // spawner is used at most once.
    Destroy(gameObject);
   }
   
  }
}
