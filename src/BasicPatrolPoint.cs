/*
 * Places a patrol point for a spawner once BasicSpawn has worked out its world position and hands
 * it over. GetInfo fills the GameController references and must run before Spawn. Only the server
 * player instantiates anything. Clients just flag the spawner as done.
 */
using UnityEngine.UI;
using UnityEngine;

public class BasicPatrolPoint : MonoBehaviour {
	
	GameController gc;
	GameResources gr;
	public RandomSelection rnd;
	public GameObject chunkPrefab;
	public LoadLevel loadLevel;
	public TileInfo tileInfo;
	public tk2dTileMap tilemapWalls;

	// Use this for initialization
	public void GetInfo () {
		gc = GameController.gameController;
		gr = gc.gameResources;
		rnd = gc.scriptObject.GetComponent<RandomSelection>();
		loadLevel = gc.scriptObject.GetComponent<LoadLevel>();
		tileInfo = gc.scriptObject.GetComponent<TileInfo>();
		tilemapWalls = tileInfo.tilemapWalls;
	}

	public void Spawn (SpawnerBasic spawner, string unused, Vector2 myPos, Vector2 myScale) {

		// A non-server player creates nothing, but the spawner is still flagged spawned so later
		// passes over the spawner list skip it.
		if(!gc.serverPlayer){
			spawner.spawned = true;
			return;
		}

		Vector3 myPos2 = new Vector3(myPos.x, myPos.y, -0.7f);
		// The new point is parented under gc.patrolPointsNest and placed at the 2D position with
		// depth fixed at -0.7.
		GameObject myNewPatrolPoint = Instantiate (loadLevel.patrolPointPrefab, myPos2, Quaternion.Euler (0, 0, 0), gc.patrolPointsNest.transform) as GameObject;
		PatrolPoint thisPatrolPoint = myNewPatrolPoint.GetComponent<PatrolPoint>();
		myNewPatrolPoint.name = "PatrolPoint (" + thisPatrolPoint.UID + ")";

		// Copies the patrol and point numbers, chunk and scenario choice from the spawner so the
		// point can be matched to its route.
		thisPatrolPoint.patrolNum = spawner.patrolNum;
		thisPatrolPoint.pointNum = spawner.pointNum;
		thisPatrolPoint.NetworkstartingChunk = spawner.startingChunk;
		thisPatrolPoint.scenarioChoice = spawner.scenarioChoice;
		thisPatrolPoint.NetworkstartingPosition = myPos;
		spawner.spawned = true;
	}
}
