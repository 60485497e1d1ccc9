/*
 * Keeps reusable pools of wall tiles, level objects and agents, so that rebuilding a level
 * reactivates existing GameObjects instead of instantiating new ones. Each pool is a list, a count
 * of the entries it owns, and an iterator holding how many entries have been handed out since the
 * last reset. A spawn call takes the entry at the iterator, moves and activates it, and first
 * instantiates one more entry when the iterator has reached the count. Walls and level objects are
 * never handed back one at a time: the reset methods deactivate and restore every entry below the
 * iterator, then set the iterator to zero, so later spawns reuse the same objects from the start.
 * Coroutines can pre-fill the wall and agent pools, and SwitchScene unloads the main game scene
 * and then loads it again additively.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Only one instance is kept in the static field, and only when the game controller's
/// loadPoolsScene flag is set; other code reaches the pools through that static field.
/// </summary>
public class PoolsScene : MonoBehaviour
{
	public static PoolsScene poolsScene;

	private GameController gc;
	private GameResources gr;

	/// <summary>
	/// Sprite put back on every wall's LightObstacle child when ResetPool runs, which undoes any
	/// sprite swap made while a level was in use.
	/// </summary>
	public Sprite LightObstacle;
	/// <summary>
	/// Prefabs cloned by DoInstantiate and SpawnWall, one pair per material: the plain prefab for
	/// back walls and the Front prefab for front walls.
	/// </summary>
	public GameObject wallNormalPrefab, wallNormalFrontPrefab, wallBorderPrefab, wallBorderFrontPrefab, wallWoodPrefab, wallWoodFrontPrefab, wallSteelPrefab, wallSteelFrontPrefab, wallGlassPrefab, wallGlassFrontPrefab;
	public GameObject wallNormalNoLightPrefab, wallNormalFrontNoLightPrefab, wallBorderNoLightPrefab, wallBorderFrontNoLightPrefab, wallWoodNoLightPrefab, wallWoodFrontNoLightPrefab, wallSteelNoLightPrefab, wallSteelFrontNoLightPrefab, wallGlassNoLightPrefab, wallGlassFrontNoLightPrefab;
	/// <summary>
	/// Each wall list is filled in step with its Count field below; the entry at the matching
	/// Iterator is the next one SpawnWall hands out.
	/// </summary>
	public List<GameObject> wallNormalList = new List<GameObject>();
	public List<GameObject> wallNormalFrontList = new List<GameObject>();
	public List<GameObject> wallBorderList = new List<GameObject>();
	public List<GameObject> wallBorderFrontList = new List<GameObject>();
	public List<GameObject> wallWoodList = new List<GameObject>();
	public List<GameObject> wallWoodFrontList = new List<GameObject>();
	public List<GameObject> wallSteelList = new List<GameObject>();
	public List<GameObject> wallSteelFrontList = new List<GameObject>();
	public List<GameObject> wallGlassList = new List<GameObject>();
	public List<GameObject> wallGlassFrontList = new List<GameObject>();
	/// <summary>
	/// Each iterator equals the number of walls of that kind handed out since the last ResetPool.
	/// It is also the index of the next wall to reuse and the loop bound that ResetPool uses.
	/// </summary>
	public int wallNormalIterator, wallNormalFrontIterator, wallBorderIterator, wallBorderFrontIterator, wallWoodIterator, wallWoodFrontIterator, wallSteelIterator, wallSteelFrontIterator, wallGlassIterator, wallGlassFrontIterator;
	/// <summary>
	/// SpriteRenderers of the LightObstacle child of walls that SpawnWall had to instantiate;
	/// ResetPool reads them by the same index as the wall lists.
	/// </summary>
	public List<SpriteRenderer> wallNormalLightObstacleList = new List<SpriteRenderer>();
	public List<SpriteRenderer> wallNormalLightObstacleFrontList = new List<SpriteRenderer>();
	public List<SpriteRenderer> wallBorderLightObstacleList = new List<SpriteRenderer>();
	public List<SpriteRenderer> wallBorderLightObstacleFrontList = new List<SpriteRenderer>();
	public List<SpriteRenderer> wallWoodLightObstacleList = new List<SpriteRenderer>();
	public List<SpriteRenderer> wallWoodLightObstacleFrontList = new List<SpriteRenderer>();
	public List<SpriteRenderer> wallSteelLightObstacleList = new List<SpriteRenderer>();
	public List<SpriteRenderer> wallSteelLightObstacleFrontList = new List<SpriteRenderer>();
	public List<SpriteRenderer> wallGlassLightObstacleList = new List<SpriteRenderer>();
	public List<SpriteRenderer> wallGlassLightObstacleFrontList = new List<SpriteRenderer>();

	/// <summary>
	/// Set in Awake once the singleton is set up, and again at the end of DoInstantiate.
	/// </summary>
	public bool poolLoaded;

	Transform tr;
	/// <summary>
	/// Parent transform for every pooled wall, found under this object by the child name
	/// "WallsPool".
	/// </summary>
	Transform wallsPoolTr;

	/// <summary>
	/// Number of walls each list holds, raised by one for every wall that DoInstantiate or
	/// SpawnWall instantiates; SpawnWall compares its iterator against it to decide whether to
	/// grow.
	/// </summary>
	public int wallNormalCount, wallNormalFrontCount, wallBorderCount, wallBorderFrontCount, wallWoodCount, wallWoodFrontCount, wallSteelCount, wallSteelFrontCount, wallGlassCount, wallGlassFrontCount;
	/// <summary>
	/// How many walls of each kind DoInstantiate creates in advance; Awake sets them before the
	/// loadPoolsScene check, so every instance gets them.
	/// </summary>
	public int wallNormalInitial, wallNormalFrontInitial, wallBorderInitial, wallBorderFrontInitial, wallWoodInitial, wallWoodFrontInitial, wallSteelInitial, wallSteelFrontInitial, wallGlassInitial, wallGlassFrontInitial;

	Transform objectRealsPoolTr;
	/// <summary>
	/// One ObjectRealPool per poolable object name, created the first time SpawnObjectReal sees
	/// that name.
	/// </summary>
	public Dictionary<string, ObjectRealPool> objectRealPoolDic = new Dictionary<string, ObjectRealPool>();

	/// <summary>
	/// Parallel lists: agentListGo[i] is the GameObject whose Agent component is agentList[i], so
	/// additions and removals must touch both lists at the same index.
	/// </summary>
	public List<GameObject> agentListGo = new List<GameObject>();
	public List<Agent> agentList = new List<Agent>();
	/// <summary>
	/// agentIterator counts agents handed out and not yet reset; agentCount is the number of agents
	/// the pool owns.
	/// </summary>
	public int agentIterator, agentCount;

	/// <summary>
	/// Caches the game controller, sets the pre-spawn sizes and, when pooling is on, claims the
	/// singleton slot and finds the two child parents.
	/// </summary>
	void Awake()
	{
		gc = GameController.gameController;
		gr = gc.gameResources;

		wallNormalInitial = 1000;
		wallNormalFrontInitial = 1000;
		wallBorderInitial = 1500;
		wallBorderFrontInitial = 1500;
		wallWoodInitial = 500;
		wallWoodFrontInitial = 500;
		wallSteelInitial = 500;
		wallSteelFrontInitial = 500;
		wallGlassInitial = 500;
		wallGlassFrontInitial = 500;

		// When loadPoolsScene is false, the static field is left untouched and poolLoaded stays
		// false.
		if (gc.loadPoolsScene)
		{
			// A second instance destroys itself, so the first one keeps its lists and its place in
			// the static field.
			if (poolsScene != this && poolsScene != null)
			{
				Destroy(gameObject);
			}
			else
			{
				poolsScene = this;

				tr = transform;
				// Requires children named "WallsPool" and "ObjectRealsPool"; if one is missing,
				// Find returns null and reading .transform throws.
				wallsPoolTr = tr.Find("WallsPool").transform;
				objectRealsPoolTr = tr.Find("ObjectRealsPool").transform;

				poolLoaded = true;
			}
		}
	}

	#region Initial Spawn
	/// <summary>
	/// Creates the initial wall stock one kind after another and spreads the work over several
	/// frames: after each clone it checks the real time elapsed since the last yield and yields
	/// once that exceeds 0.02 seconds.
	/// </summary>
	IEnumerator DoInstantiate()
	{
		float delay = 0.02f;
		float startTime = Time.realtimeSinceStartup;
		int spawnsThisFrame = 0;

		// Parks the new walls at (-100, -100, 0); they also start inactive, so nothing shows until
		// SpawnWall moves and activates them.
		Vector3 initialPos = new Vector3(-100,-100,0);

		// Each loop reads back element i right after Add, which is the new wall only if the list
		// was empty when the coroutine started.
		for (int i = 0; i < wallNormalInitial; i++)
		{
			wallNormalList.Add((GameObject)Instantiate(wallNormalPrefab, initialPos, Quaternion.identity, wallsPoolTr));
			wallNormalList[i].SetActive(false);
			wallNormalCount++;

			spawnsThisFrame++;
			float currentTime = Time.realtimeSinceStartup;
			// Uses Time.realtimeSinceStartup rather than game time, so the 0.02 s budget still
			// works while the game is paused or time-scaled.
			if ((currentTime - startTime) > delay)
			{
				yield return null;
				startTime = Time.realtimeSinceStartup;
				spawnsThisFrame = 0;
			}
		}

		spawnsThisFrame = 0;

		for (int i = 0; i < wallNormalFrontInitial; i++)
		{
			wallNormalFrontList.Add((GameObject)Instantiate(wallNormalFrontPrefab, initialPos, Quaternion.identity, wallsPoolTr));
			wallNormalFrontList[i].SetActive(false);
			wallNormalFrontCount++;

			spawnsThisFrame++;
			float currentTime = Time.realtimeSinceStartup;
			if ((currentTime - startTime) > delay)
			{
				yield return null;
				startTime = Time.realtimeSinceStartup;
				spawnsThisFrame = 0;
			}
		}

		spawnsThisFrame = 0;

		for (int i = 0; i < wallBorderInitial; i++)
		{
			wallBorderList.Add((GameObject)Instantiate(wallBorderPrefab, initialPos, Quaternion.identity, wallsPoolTr));
			wallBorderList[i].SetActive(false);
			wallBorderCount++;

			spawnsThisFrame++;
			float currentTime = Time.realtimeSinceStartup;
			if ((currentTime - startTime) > delay)
			{
				yield return null;
				startTime = Time.realtimeSinceStartup;
				spawnsThisFrame = 0;
			}
		}

		spawnsThisFrame = 0;

		for (int i = 0; i < wallBorderFrontInitial; i++)
		{
			wallBorderFrontList.Add((GameObject)Instantiate(wallBorderFrontPrefab, initialPos, Quaternion.identity, wallsPoolTr));
			wallBorderFrontList[i].SetActive(false);
			wallBorderFrontCount++;

			spawnsThisFrame++;
			float currentTime = Time.realtimeSinceStartup;
			if ((currentTime - startTime) > delay)
			{
				yield return null;
				startTime = Time.realtimeSinceStartup;
				spawnsThisFrame = 0;
			}
		}

		spawnsThisFrame = 0;

		for (int i = 0; i < wallWoodInitial; i++)
		{
			wallWoodList.Add((GameObject)Instantiate(wallWoodPrefab, initialPos, Quaternion.identity, wallsPoolTr));
			wallWoodList[i].SetActive(false);
			wallWoodCount++;

			spawnsThisFrame++;
			float currentTime = Time.realtimeSinceStartup;
			if ((currentTime - startTime) > delay)
			{
				yield return null;
				startTime = Time.realtimeSinceStartup;
				spawnsThisFrame = 0;
			}
		}

		spawnsThisFrame = 0;

		for (int i = 0; i < wallWoodFrontInitial; i++)
		{
			wallWoodFrontList.Add((GameObject)Instantiate(wallWoodFrontPrefab, initialPos, Quaternion.identity, wallsPoolTr));
			wallWoodFrontList[i].SetActive(false);
			wallWoodFrontCount++;

			spawnsThisFrame++;
			float currentTime = Time.realtimeSinceStartup;
			if ((currentTime - startTime) > delay)
			{
				yield return null;
				startTime = Time.realtimeSinceStartup;
				spawnsThisFrame = 0;
			}
		}

		spawnsThisFrame = 0;

		for (int i = 0; i < wallSteelInitial; i++)
		{
			wallSteelList.Add((GameObject)Instantiate(wallSteelPrefab, initialPos, Quaternion.identity, wallsPoolTr));
			wallSteelList[i].SetActive(false);
			wallSteelCount++;

			spawnsThisFrame++;
			float currentTime = Time.realtimeSinceStartup;
			if ((currentTime - startTime) > delay)
			{
				yield return null;
				startTime = Time.realtimeSinceStartup;
				spawnsThisFrame = 0;
			}
		}

		spawnsThisFrame = 0;

		for (int i = 0; i < wallSteelFrontInitial; i++)
		{
			wallSteelFrontList.Add((GameObject)Instantiate(wallSteelFrontPrefab, initialPos, Quaternion.identity, wallsPoolTr));
			wallSteelFrontList[i].SetActive(false);
			wallSteelFrontCount++;

			spawnsThisFrame++;
			float currentTime = Time.realtimeSinceStartup;
			if ((currentTime - startTime) > delay)
			{
				yield return null;
				startTime = Time.realtimeSinceStartup;
				spawnsThisFrame = 0;
			}
		}

		spawnsThisFrame = 0;

		for (int i = 0; i < wallGlassInitial; i++)
		{
			wallGlassList.Add((GameObject)Instantiate(wallGlassPrefab, initialPos, Quaternion.identity, wallsPoolTr));
			wallGlassList[i].SetActive(false);
			wallGlassCount++;

			spawnsThisFrame++;
			float currentTime = Time.realtimeSinceStartup;
			if ((currentTime - startTime) > delay)
			{
				yield return null;
				startTime = Time.realtimeSinceStartup;
				spawnsThisFrame = 0;
			}
		}

		spawnsThisFrame = 0;

		for (int i = 0; i < wallGlassFrontInitial; i++)
		{
			wallGlassFrontList.Add((GameObject)Instantiate(wallGlassFrontPrefab, initialPos, Quaternion.identity, wallsPoolTr));
			wallGlassFrontList[i].SetActive(false);
			wallGlassFrontCount++;

			spawnsThisFrame++;
			float currentTime = Time.realtimeSinceStartup;
			if ((currentTime - startTime) > delay)
			{
				yield return null;
				startTime = Time.realtimeSinceStartup;
				spawnsThisFrame = 0;
			}
		}

		spawnsThisFrame = 0;

		// Set only after all ten wall kinds have been created; the coroutine can resume over many
		// frames before it gets here.
		poolLoaded = true;
	}
	#endregion

	#region Walls
	/// <summary>
	/// Returns an active wall placed at myPos, chosen by front or back and by material. Normal,
	/// Disabled and any material not listed here all use the normal pool.
	/// </summary>
	public GameObject SpawnWall(bool isFront, wallMaterialType myWallMaterial, Vector3 myPos)
	{
		GameObject tempGo;
		if (isFront)
		{
			tempGo = null;

			// Each branch does the same steps on its own list, count and iterator, so a change to
			// one branch must be repeated in all ten.
			if (myWallMaterial == wallMaterialType.Normal || myWallMaterial == wallMaterialType.Disabled)
			{
				// Grows the pool by one when every owned wall is already in use. For example, with
				// count 1000 and iterator 1000, one clone is added, count becomes 1001 and index
				// 1000 is handed out.
				if (wallNormalFrontIterator >= wallNormalFrontCount)
				{
					tempGo = (GameObject)Instantiate(wallNormalFrontPrefab, myPos, Quaternion.identity, wallsPoolTr);
					wallNormalFrontList.Add(tempGo);
					// The prefab must have a child named "LightObstacle" with a SpriteRenderer, or
					// this line throws; that renderer is stored at the same index as the new wall.
					wallNormalLightObstacleFrontList.Add(tempGo.transform.Find("LightObstacle").GetComponent<SpriteRenderer>());
					wallNormalFrontCount++;
				}

				// The wall is read back from the list even when it was just created, so both paths
				// share the code that positions and activates it.
				tempGo = wallNormalFrontList[wallNormalFrontIterator];
				tempGo.transform.position = myPos;
				tempGo.SetActive(true);
				// Nothing returns a single wall to the pool; the iterator only goes back to zero
				// in ResetPool.
				wallNormalFrontIterator++;

				return tempGo;
			}
			else if (myWallMaterial == wallMaterialType.Wood)
			{
				if (wallWoodFrontIterator >= wallWoodFrontCount)
				{
					tempGo = (GameObject)Instantiate(wallWoodFrontPrefab, myPos, Quaternion.identity, wallsPoolTr);
					wallWoodFrontList.Add(tempGo);
					wallWoodLightObstacleFrontList.Add(tempGo.transform.Find("LightObstacle").GetComponent<SpriteRenderer>());
					wallWoodFrontCount++;
				}

				tempGo = wallWoodFrontList[wallWoodFrontIterator];
				tempGo.transform.position = myPos;
				tempGo.SetActive(true);
				wallWoodFrontIterator++;

				return tempGo;
			}
			else if (myWallMaterial == wallMaterialType.Border)
			{
				if (wallBorderFrontIterator >= wallBorderFrontCount)
				{
					tempGo = (GameObject)Instantiate(wallBorderFrontPrefab, myPos, Quaternion.identity, wallsPoolTr);
					wallBorderFrontList.Add(tempGo);
					wallBorderLightObstacleFrontList.Add(tempGo.transform.Find("LightObstacle").GetComponent<SpriteRenderer>());
					wallBorderFrontCount++;
				}

				tempGo = wallBorderFrontList[wallBorderFrontIterator];
				tempGo.transform.position = myPos;
				tempGo.SetActive(true);
				wallBorderFrontIterator++;

				return tempGo;
			}
			else if (myWallMaterial == wallMaterialType.Steel)
			{
				if (wallSteelFrontIterator >= wallSteelFrontCount)
				{
					tempGo = (GameObject)Instantiate(wallSteelFrontPrefab, myPos, Quaternion.identity, wallsPoolTr);
					wallSteelFrontList.Add(tempGo);
					wallSteelLightObstacleFrontList.Add(tempGo.transform.Find("LightObstacle").GetComponent<SpriteRenderer>());
					wallSteelFrontCount++;
				}

				tempGo = wallSteelFrontList[wallSteelFrontIterator];
				tempGo.transform.position = myPos;
				tempGo.SetActive(true);
				wallSteelFrontIterator++;

				return tempGo;
			}
			else if (myWallMaterial == wallMaterialType.Glass)
			{
				if (wallGlassFrontIterator >= wallGlassFrontCount)
				{
					tempGo = (GameObject)Instantiate(wallGlassFrontPrefab, myPos, Quaternion.identity, wallsPoolTr);
					wallGlassFrontList.Add(tempGo);
					wallGlassLightObstacleFrontList.Add(tempGo.transform.Find("LightObstacle").GetComponent<SpriteRenderer>());
					wallGlassFrontCount++;
				}

				tempGo = wallGlassFrontList[wallGlassFrontIterator];
				tempGo.transform.position = myPos;
				tempGo.SetActive(true);
				wallGlassFrontIterator++;

				return tempGo;
			}
			else
			{
				// Falls back to the normal front pool for any material not handled above.
				if (wallNormalFrontIterator >= wallNormalFrontCount)
				{
					tempGo = (GameObject)Instantiate(wallNormalFrontPrefab, myPos, Quaternion.identity, wallsPoolTr);
					wallNormalFrontList.Add(tempGo);
					wallNormalLightObstacleFrontList.Add(tempGo.transform.Find("LightObstacle").GetComponent<SpriteRenderer>());
					wallNormalFrontCount++;
				}

				tempGo = wallNormalFrontList[wallNormalFrontIterator];
				tempGo.transform.position = myPos;
				tempGo.SetActive(true);
				wallNormalFrontIterator++;

				return tempGo;
			}
		}
		else
		{
			tempGo = null;

			if (myWallMaterial == wallMaterialType.Normal || myWallMaterial == wallMaterialType.Disabled)
			{
				if (wallNormalIterator >= wallNormalCount)
				{
					tempGo = (GameObject)Instantiate(wallNormalPrefab, myPos, Quaternion.identity, wallsPoolTr);
					wallNormalList.Add(tempGo);
					wallNormalLightObstacleList.Add(tempGo.transform.Find("LightObstacle").GetComponent<SpriteRenderer>());
					wallNormalCount++;
				}

				tempGo = wallNormalList[wallNormalIterator];
				tempGo.transform.position = myPos;
				tempGo.SetActive(true);
				wallNormalIterator++;

				return tempGo;
			}
			else if (myWallMaterial == wallMaterialType.Wood)
			{
				if (wallWoodIterator >= wallWoodCount)
				{
					tempGo = (GameObject)Instantiate(wallWoodPrefab, myPos, Quaternion.identity, wallsPoolTr);
					wallWoodList.Add(tempGo);
					wallWoodLightObstacleList.Add(tempGo.transform.Find("LightObstacle").GetComponent<SpriteRenderer>());
					wallWoodCount++;
				}

				tempGo = wallWoodList[wallWoodIterator];
				tempGo.transform.position = myPos;
				tempGo.SetActive(true);
				wallWoodIterator++;

				return tempGo;
			}
			else if (myWallMaterial == wallMaterialType.Border)
			{
				if (wallBorderIterator >= wallBorderCount)
				{
					tempGo = (GameObject)Instantiate(wallBorderPrefab, myPos, Quaternion.identity, wallsPoolTr);
					wallBorderList.Add(tempGo);
					wallBorderLightObstacleList.Add(tempGo.transform.Find("LightObstacle").GetComponent<SpriteRenderer>());
					wallBorderCount++;
				}

				tempGo = wallBorderList[wallBorderIterator];
				tempGo.transform.position = myPos;
				tempGo.SetActive(true);
				wallBorderIterator++;

				return tempGo;
			}
			else if (myWallMaterial == wallMaterialType.Steel)
			{
				if (wallSteelIterator >= wallSteelCount)
				{
					tempGo = (GameObject)Instantiate(wallSteelPrefab, myPos, Quaternion.identity, wallsPoolTr);
					wallSteelList.Add(tempGo);
					wallSteelLightObstacleList.Add(tempGo.transform.Find("LightObstacle").GetComponent<SpriteRenderer>());
					wallSteelCount++;
				}

				tempGo = wallSteelList[wallSteelIterator];
				tempGo.transform.position = myPos;
				tempGo.SetActive(true);
				wallSteelIterator++;

				return tempGo;
			}
			else if (myWallMaterial == wallMaterialType.Glass)
			{
				if (wallGlassIterator >= wallGlassCount)
				{
					tempGo = (GameObject)Instantiate(wallGlassPrefab, myPos, Quaternion.identity, wallsPoolTr);
					wallGlassList.Add(tempGo);
					wallGlassLightObstacleList.Add(tempGo.transform.Find("LightObstacle").GetComponent<SpriteRenderer>());
					wallGlassCount++;
				}

				tempGo = wallGlassList[wallGlassIterator];
				tempGo.transform.position = myPos;
				tempGo.SetActive(true);
				wallGlassIterator++;

				return tempGo;
			}
			else
			{
				if (wallNormalIterator >= wallNormalCount)
				{
					tempGo = (GameObject)Instantiate(wallNormalPrefab, myPos, Quaternion.identity, wallsPoolTr);
					wallNormalList.Add(tempGo);
					wallNormalLightObstacleList.Add(tempGo.transform.Find("LightObstacle").GetComponent<SpriteRenderer>());
					wallNormalCount++;
				}

				tempGo = wallNormalList[wallNormalIterator];
				tempGo.transform.position = myPos;
				tempGo.SetActive(true);
				wallNormalIterator++;

				return tempGo;
			}
		}
	}
	#endregion

	#region Reset Pools
	/// <summary>
	/// Deactivates every wall handed out since the last reset, restores its collider, light
	/// obstacle and layer, and then zeroes every iterator so SpawnWall starts reusing from index 0.
	/// </summary>
	public void ResetPool()
	{
		// Front walls get a collider of 0.641 by 0.44 raised by 0.1, and back walls a square 0.641
		// collider centred on the wall; every light obstacle goes back to a local offset of (0,
		// 0.56).
		Vector2 wallRealSize = new Vector2(0.641f, 0.44f);
		Vector2 wallOriginSize = new Vector2(0.641f, 0.641f);
		Vector2 wallRealOffset = new Vector2(0f, 0.1f);
		Vector2 wallOriginOffset = Vector2.zero;
		Vector2 lightObstacleRealOffset = new Vector2(0, 0.56f);

		// Only the first iterator entries are touched, because walls at higher indices were never
		// handed out since the last reset. With wallNormalFrontIterator at 3, entries 0 to 2 are
		// restored.
		for (int i = 0; i < wallNormalFrontIterator; i++)
		{
			wallNormalFrontList[i].SetActive(false);

			// Each wall must carry a BoxCollider2D, or setting its size throws.
			BoxCollider2D oldCollider = wallNormalFrontList[i].GetComponent<BoxCollider2D>();
			oldCollider.size = wallRealSize;
			oldCollider.offset = wallRealOffset;

			// Reads the light obstacle list by the same index as the wall list, so that list must
			// hold at least iterator entries.
			wallNormalLightObstacleFrontList[i].sprite = LightObstacle;
			wallNormalLightObstacleFrontList[i].transform.localPosition = lightObstacleRealOffset;

			wallNormalFrontList[i].layer = 8;
		}
		for (int i = 0; i < wallNormalIterator; i++)
		{
			wallNormalList[i].SetActive(false);

			BoxCollider2D oldCollider = wallNormalList[i].GetComponent<BoxCollider2D>();
			oldCollider.size = wallOriginSize;
			oldCollider.offset = wallOriginOffset;

			wallNormalLightObstacleList[i].sprite = LightObstacle;
			wallNormalLightObstacleList[i].transform.localPosition = lightObstacleRealOffset;

			wallNormalList[i].layer = 8;
		}

		for (int i = 0; i < wallBorderFrontIterator; i++)
		{
			wallBorderFrontList[i].SetActive(false);

			BoxCollider2D oldCollider = wallBorderFrontList[i].GetComponent<BoxCollider2D>();
			oldCollider.size = wallRealSize;
			oldCollider.offset = wallRealOffset;

			wallBorderLightObstacleFrontList[i].sprite = LightObstacle;
			wallBorderLightObstacleFrontList[i].transform.localPosition = lightObstacleRealOffset;

			wallBorderFrontList[i].layer = 8;
		}
		for (int i = 0; i < wallBorderIterator; i++)
		{
			wallBorderList[i].SetActive(false);

			BoxCollider2D oldCollider = wallBorderList[i].GetComponent<BoxCollider2D>();
			oldCollider.size = wallOriginSize;
			oldCollider.offset = wallOriginOffset;

			wallBorderLightObstacleList[i].sprite = LightObstacle;
			wallBorderLightObstacleList[i].transform.localPosition = lightObstacleRealOffset;

			wallBorderList[i].layer = 8;
		}

		for (int i = 0; i < wallWoodFrontIterator; i++)
		{
			wallWoodFrontList[i].SetActive(false);

			BoxCollider2D oldCollider = wallWoodFrontList[i].GetComponent<BoxCollider2D>();
			oldCollider.size = wallRealSize;
			oldCollider.offset = wallRealOffset;

			wallWoodLightObstacleFrontList[i].sprite = LightObstacle;
			wallWoodLightObstacleFrontList[i].transform.localPosition = lightObstacleRealOffset;

			wallWoodFrontList[i].layer = 8;
		}
		for (int i = 0; i < wallWoodIterator; i++)
		{
			wallWoodList[i].SetActive(false);

			BoxCollider2D oldCollider = wallWoodList[i].GetComponent<BoxCollider2D>();
			oldCollider.size = wallOriginSize;
			oldCollider.offset = wallOriginOffset;

			wallWoodLightObstacleList[i].sprite = LightObstacle;
			wallWoodLightObstacleList[i].transform.localPosition = lightObstacleRealOffset;

			wallWoodList[i].layer = 8;
		}

		for (int i = 0; i < wallSteelFrontIterator; i++)
		{
			wallSteelFrontList[i].SetActive(false);

			BoxCollider2D oldCollider = wallSteelFrontList[i].GetComponent<BoxCollider2D>();
			oldCollider.size = wallRealSize;
			oldCollider.offset = wallRealOffset;

			wallSteelLightObstacleFrontList[i].sprite = LightObstacle;
			wallSteelLightObstacleFrontList[i].transform.localPosition = lightObstacleRealOffset;

			wallSteelFrontList[i].layer = 8;
		}
		for (int i = 0; i < wallSteelIterator; i++)
		{
			wallSteelList[i].SetActive(false);

			BoxCollider2D oldCollider = wallSteelList[i].GetComponent<BoxCollider2D>();
			oldCollider.size = wallOriginSize;
			oldCollider.offset = wallOriginOffset;

			wallSteelLightObstacleList[i].sprite = LightObstacle;
			wallSteelLightObstacleList[i].transform.localPosition = lightObstacleRealOffset;

			wallSteelList[i].layer = 8;
		}

		for (int i = 0; i < wallGlassFrontIterator; i++)
		{
			wallGlassFrontList[i].SetActive(false);

			BoxCollider2D oldCollider = wallGlassFrontList[i].GetComponent<BoxCollider2D>();
			oldCollider.size = wallRealSize;
			oldCollider.offset = wallRealOffset;

			wallGlassLightObstacleFrontList[i].sprite = LightObstacle;
			wallGlassLightObstacleFrontList[i].transform.localPosition = lightObstacleRealOffset;

			// Glass walls go back to layer 21, while every other material gets layer 8.
			wallGlassFrontList[i].layer = 21;
		}
		for (int i = 0; i < wallGlassIterator; i++)
		{
			wallGlassList[i].SetActive(false);

			BoxCollider2D oldCollider = wallGlassList[i].GetComponent<BoxCollider2D>();
			oldCollider.size = wallOriginSize;
			oldCollider.offset = wallOriginOffset;

			wallGlassLightObstacleList[i].sprite = LightObstacle;
			wallGlassLightObstacleList[i].transform.localPosition = lightObstacleRealOffset;

			wallGlassList[i].layer = 21;
		}

		// Zeroed last, because the loops above use the old values as their bounds.
		wallNormalFrontIterator = 0;
		wallNormalIterator = 0;
		wallBorderFrontIterator = 0;
		wallBorderIterator = 0;
		wallWoodFrontIterator = 0;
		wallWoodIterator = 0;
		wallSteelFrontIterator = 0;
		wallSteelIterator = 0;
		wallGlassFrontIterator = 0;
		wallGlassIterator = 0;
	}
	#endregion

	#region Object Real Pool
	/// <summary>
	/// Decides by exact, case-sensitive name match whether SpawnObjectReal pools an object; any
	/// name not listed is instantiated fresh on every call.
	/// </summary>
	public bool CanPoolObject(string objectRealName)
	{
		if (objectRealName == "Bars" || objectRealName == "BarbedWire" || objectRealName == "TrashCan" || objectRealName == "Counter" || objectRealName == "LockdownWall" || objectRealName == "Shelf" || objectRealName == "Chair" || objectRealName == "Table" ||
			objectRealName == "TableBig" || objectRealName == "Plant" || objectRealName == "Tree" || objectRealName == "Bush" || objectRealName == "Gravestone" || objectRealName == "Stove" || objectRealName == "Television" || objectRealName == "Bed" ||
			objectRealName == "BarStool" || objectRealName == "Bathtub" || objectRealName == "Lamp" || objectRealName == "Toilet" || objectRealName == "PoolTable" || objectRealName == "SlotMachine" || objectRealName == "ArcadeGame" || objectRealName == "AirConditioner" ||
			objectRealName == "GasVent" || objectRealName == "Refrigerator" || objectRealName == "Door" || objectRealName == "Window" || objectRealName == "AmmoDispenser" || objectRealName == "PawnShopMachine" || objectRealName == "CloneMachine" || objectRealName == "CapsuleMachine" ||
			objectRealName == "LoadoutMachine" || objectRealName == "WasteBasket" || objectRealName == "FlamingBarrel" || objectRealName == "Altar" || objectRealName == "ATMMachine" || objectRealName == "AugmentationBooth" || objectRealName == "Barbecue" || objectRealName == "Bench" || objectRealName == "Billboard" ||
			objectRealName == "Boulder" || objectRealName == "BoulderSmall" || objectRealName == "Fireplace" || objectRealName == "VendorCart" || objectRealName == "SlimeBarrel" || objectRealName == "Mine" || objectRealName == "Generator" || objectRealName == "Generator2" || objectRealName == "BridgeObject" ||

			objectRealName == "Campfire" || objectRealName == "ChestBasic" || objectRealName == "Safe" || objectRealName == "Computer" || objectRealName == "CornStalk" || objectRealName == "Crate" || objectRealName == "DartTrap" || objectRealName == "Elevator" || objectRealName == "EventTriggerFloor" ||
			objectRealName == "ExitPoint" || objectRealName == "ExplodingBarrel" || objectRealName == "Fountain" || objectRealName == "FlameGrate" || objectRealName == "Manhole" || objectRealName == "MovieScreen" || objectRealName == "PoliceBox" || objectRealName == "PowerBox" || objectRealName == "SatelliteDish" ||
			objectRealName == "SecurityBot" || objectRealName == "Sign" || objectRealName == "SlimePuddle" || objectRealName == "Speaker" || objectRealName == "StartingPoint" || objectRealName == "SwitchBasic" || objectRealName == "SwitchFloor" || objectRealName == "Turntables" ||
			objectRealName == "Turret" || objectRealName == "FireSpewer" || objectRealName == "FireHydrant" || objectRealName == "FireballSpitter" || objectRealName == "Tube" || objectRealName == "Pipe" || objectRealName == "Jukebox" || objectRealName == "Turntables" || objectRealName == "Crusher" ||
			objectRealName == "WaterPump" || objectRealName == "LaserEmitter" || objectRealName == "Laser" || objectRealName == "MineCart" || objectRealName == "Train" || objectRealName == "SawBlade" || objectRealName == "Manhole" || objectRealName == "Well" || objectRealName == "TrapDoor" ||
			objectRealName == "KillerPlant" || objectRealName == "SecurityCam" || objectRealName == "Podium")
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns an active instance of the prefab at spawnPosition, taken from the pool for
	/// objectRealName when that name can be pooled.
	/// </summary>
	public GameObject SpawnObjectReal(string objectRealName, GameObject objectRealPrefab, Vector3 spawnPosition)
	{
		GameObject tempGo = null;

		if (CanPoolObject(objectRealName))
		{
			ObjectRealPool tempPool = null;
			// The dictionary indexer throws when the key is missing; the catch turns that into
			// creating and registering an empty pool for this name.
			try
			{
				tempPool = objectRealPoolDic[objectRealName];
			}
			catch
			{
				tempPool = new ObjectRealPool();
				objectRealPoolDic.Add(objectRealName, tempPool);
			}

			bool firstTime = false;
			ObjectReal myReal = null;
			// Grows the pool by one when all owned objects are in use; the new object has no
			// parent and zero rotation.
			if (tempPool.objectIterator >= tempPool.objectCount)
			{
				// The prefab must carry an ObjectReal component; otherwise myReal stays null and
				// the flag check below throws.
				tempGo = (GameObject)Instantiate(objectRealPrefab, spawnPosition, Quaternion.Euler(0, 0, 0));
				tempPool.objectGoList.Add(tempGo);
				myReal = tempGo.GetComponent<ObjectReal>();
				tempPool.objectRealList.Add(myReal);
				tempPool.objectCount++;
				firstTime = true;
			}

			// Read back from the list in both cases, so a new object and a reused one are placed
			// and activated by the same lines.
			tempGo = tempPool.objectGoList[tempPool.objectIterator];
			tempGo.transform.position = spawnPosition;
			tempGo.SetActive(true);
			// Only reused objects go through RecycleAwake and RecycleStart; a new instance gets
			// Unity's own Awake and Start instead.
			if (!firstTime)
			{
				myReal = tempPool.objectRealList[tempPool.objectIterator];
				myReal.RecycleAwake();
				myReal.RecycleStart();
			}
			tempPool.objectIterator++;
			// Objects flagged this way leave the pool, and the spares after them shift down one
			// place. Example: count 4 and iterator 4 after handing out index 3; removal gives
			// count 3 and iterator 3, and the object is never handed out again.
			if (myReal.dontRecycleOrDestroy || myReal.mustDestroyNotRecycle)
			{
				tempPool.objectGoList.Remove(tempGo);
				tempPool.objectRealList.Remove(myReal);
				tempPool.objectCount--;
				tempPool.objectIterator--;
			}

			return tempGo;
		}

		// Names that cannot be pooled get a new instance that no list tracks.
		return (GameObject)Instantiate(objectRealPrefab, spawnPosition, Quaternion.Euler(0, 0, 0));
	}

	/// <summary>
	/// For every named pool, deactivates the objects handed out since the last reset, reverts their
	/// state and sets the iterator to zero; the objects stay in the lists for reuse.
	/// </summary>
	public void ResetPoolObjectReal()
	{
		foreach (KeyValuePair<string, ObjectRealPool> pairs in objectRealPoolDic)
		{
			ObjectRealPool tempPool = pairs.Value;

			// Removed objects are no longer in the lists, so this loop never reaches them.
			for (int i = 0; i < tempPool.objectIterator; i++)
			{
				tempPool.objectGoList[i].SetActive(false);

				// The inventory database and sprite are optional, so each is reverted only if
				// present; the ObjectReal itself is always reverted.
				if (tempPool.objectRealList[i].objectInvDatabase != null)
				{
					tempPool.objectRealList[i].objectInvDatabase.RevertAllVars();
				}

				if (tempPool.objectRealList[i].objectSprite != null)
				{
					tempPool.objectRealList[i].objectSprite.RevertAllVars();
				}

				tempPool.objectRealList[i].RevertAllVars();
			}

			tempPool.objectIterator = 0;
		}
	}
	#endregion

	#region Agents
	/// <summary>
	/// Returns an active agent at spawnPosition built from the spawner's agentPrefab, reusing the
	/// entry at agentIterator or instantiating one more when all are in use. Each call writes a log
	/// line at error level saying which path it took.
	/// </summary>
	public GameObject SpawnAgent(string agentName, Vector3 spawnPosition)
	{
		GameObject tempGo = null;

		bool firstTime = false;
		if (agentIterator >= agentCount)
		{
			UnityEngine.Debug.LogError("INSTANTIATE: " + agentIterator + " - " + agentCount);

			// A new agent is added to both parallel lists at the same index, and the count grows
			// to match.
			tempGo = (GameObject)Instantiate(gc.spawnerMain.agentPrefab, spawnPosition, Quaternion.Euler(0, 0, 0));
			agentListGo.Add(tempGo);
			Agent tempAgent = tempGo.GetComponent<Agent>();
			agentList.Add(tempAgent);
			agentCount++;
			firstTime = true;
		}
		else
		{
			UnityEngine.Debug.LogError("RECYCLE: " + agentIterator + " - " + agentCount);
		}

		// Read back from the list in both cases; with agentIterator 2 and agentCount 2, the clone
		// just added at index 2 is returned.
		tempGo = agentListGo[agentIterator];
		tempGo.transform.position = spawnPosition;
		tempGo.SetActive(true);
		// Only a reused agent gets agentName, the recycling flag and RecycleAwake here; a new
		// instance goes through Unity's own Awake.
		if (!firstTime)
		{
			Agent tempAgent = agentList[agentIterator];

			tempAgent.NetworkagentName = agentName;
			tempAgent.recyclingAgent = true;
			tempAgent.RecycleAwake();
		}
		agentIterator++;

		return tempGo;
	}

	/// <summary>
	/// Pre-fills the agent pool with 50 agents: spawns them, then resets each one and drops it from
	/// the controller's agent lists, dictionaries and AI offset group. The pool keeps them as
	/// spares for later SpawnAgent calls.
	/// </summary>
	IEnumerator DoInstantiateAgents()
	{
		List<Agent> doneAgentList = new List<Agent>();
		// If spares already exist, SpawnAgent reuses them first, so fewer than 50 new instances
		// may be created.
		for (int a = 0; a < 50; a++)
		{
			GameObject tempGo = SpawnAgent("ObjectAgent", new Vector3(5, 5, 0));
			Agent tempAgent = tempGo.GetComponent<Agent>();
			tempAgent.initializingForPool = true;
			doneAgentList.Add(tempAgent);
		}

		// Each ResetAgent lowers agentIterator by one, so 50 spawns followed by 50 resets leave
		// agentIterator where it started.
		for (int a = 0; a < doneAgentList.Count; a++)
		{
			ResetAgent(doneAgentList[a]);
			gc.agentList.Remove(doneAgentList[a]);
			gc.agentListWithBackups.Remove(doneAgentList[a]);
			gc.agentDic.Remove(doneAgentList[a].agentID);
			gc.agentDicWithBackups.Remove(doneAgentList[a].agentID);
			gc.lastSawAgentList.Remove(doneAgentList[a]);
			gc.deadAgentList.Remove(doneAgentList[a]);
			gc.activeBrainAgentList.Remove(doneAgentList[a]);
			gc.activeBrainAgentListIDs.Remove(doneAgentList[a].agentID);
			gc.agentFixedUpdateList.Remove(doneAgentList[a]);
			// Any exception from the AI offset group lookup or removal is caught and ignored, for
			// example when the agent's group index is not in AIOffsetGroups.
			try
			{
				gc.loadLevel.AIOffsetGroups[doneAgentList[a].myAIOffsetGroup].Remove(doneAgentList[a]);
			}
			catch
			{
			}
		}

		// Everything above runs in the first frame; the coroutine only yields once, at the end.
		yield return null;
	}

	/// <summary>
	/// Takes an agent out of both parallel lists at the same index.
	/// </summary>
	public void RemoveAgent(Agent myAgent)
	{
		// The caller destroys the agent, so it leaves the pool; the agents after it move up one.
		int idx = agentList.IndexOf(myAgent);
		if (idx >= 0)
		{
			agentList.RemoveAt(idx);
			agentListGo.RemoveAt(idx);
			agentCount--;
		}
		// Lowers agentIterator whether or not the agent was found, since the removed agent is
		// counted as one that was handed out.
		agentIterator--;
	}

	/// <summary>
	/// Resets every agent handed out since the last pool reset and leaves them all in the lists as
	/// spares.
	/// </summary>
	public void ResetPoolAgent()
	{
		// Copied into a local because each ResetAgent call lowers agentIterator. With four agents
		// out, the loop still runs four times, while agentIterator drops from 4 to 0.
		int activeAgents = agentIterator;
		for (int i = 0; i < activeAgents; i++)
		{
			ResetAgent(agentList[i]);
		}

		agentIterator = 0;
	}

	/// <summary>
	/// Deactivates an agent and undoes changes made while it was in play, so SpawnAgent can hand it
	/// out again. Lowers agentIterator by one, which the bulk reset and pre-fill rely on.
	/// </summary>
	public void ResetAgent(Agent myAgent)
	{
		myAgent.gameObject.SetActive(false);

		// RevertAllVars runs first; the lines after it then set the gun, melee, pass flags, speed,
		// colliders and visuals directly.
		myAgent.RevertAllVars();

		myAgent.gun.enabled = true;
		myAgent.melee.enabled = true;
		myAgent.bulletsCanPass = false;
		myAgent.meleeCanPass = false;
		myAgent.FindSpeed();

		// For an agent that fell into a hole, clears the over-hole state and network flag and
		// plays the whole-body "Dead" animation.
		if (myAgent.fellInHole)
		{
			myAgent.SetOverHole(false);
			myAgent.NetworkfellInHole = false;
			myAgent.agentHitboxScript.PlayWholeBodyAnim("Dead");
		}

		// The light is optional; when present, it goes back to a local position of (0, 0, 1) and
		// is switched on again.
		if (myAgent.lightReal != null)
		{
			myAgent.lightReal.tr.localPosition = new Vector3(0, 0, 1);
			myAgent.lightReal.gameObject.SetActive(true);
		}

		myAgent.EnableColliderIfPossible();

		myAgent.spr.GetComponent<BoxCollider2D>().enabled = true;
		myAgent.agentItemColliderTr.GetComponent<BoxCollider2D>().enabled = true;
		myAgent.agentMouseBox.GetComponent<BoxCollider2D>().enabled = true;

		myAgent.agentSprite.gameObject.SetActive(true);
		myAgent.agentHitboxScript.shadowGO.SetActive(true);
		// Marks the wall tile info dirty after the agent's colliders and sprite are turned back
		// on.
		gc.tileInfo.DirtyWalls();

		// The hitbox goes back to whole-body mode 1 with its set-up flag cleared before
		// SetupBodyStrings is called again.
		myAgent.agentHitboxScript.wholeBodyMode = 1;
		myAgent.agentHitboxScript.hasSetup = false;
		myAgent.agentHitboxScript.SetupBodyStrings();

		// Assumes the agent was one of those handed out; resetting a spare would still lower the
		// iterator.
		agentIterator--;
	}
	#endregion

	#region Switch Scene

	/// <summary>
	/// Starts the reload on this component, so the coroutine lasts as long as this object does.
	/// </summary>
	public void SwitchScene()
	{
		StartCoroutine(SwitchScene2());
	}

	/// <summary>
	/// Unloads "MainGame" and waits for that to finish before loading it again, so two copies of
	/// the scene never exist at once.
	/// </summary>
	IEnumerator SwitchScene2()
	{
		yield return SceneManager.UnloadSceneAsync("MainGame");

		// Additive mode keeps every other loaded scene open, so only "MainGame" is rebuilt; the
		// reload finishes only if this object is not part of "MainGame", because Unity stops a
		// coroutine when its object is destroyed.
		yield return SceneManager.LoadSceneAsync("MainGame", LoadSceneMode.Additive);
	}
	#endregion
}
