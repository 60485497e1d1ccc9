using UnityEngine;
using Pathfinding;

/// <summary>
/// Walks a non-player agent (or a player agent in a cinematic) to its final destination while its
/// pathing is on (1). UpdatePathfindingAI asks the agent's Seeker for a path whenever there is none,
/// the destination moved (at most every repathRate seconds) or rePath was set (the level changed:
/// a hole opened, fire spread, a door locked...). FixedUpdatePathfindingAI pushes the agent along the
/// path's points. A destination that cannot be reached sets pathing to nowhere (2), which makes the
/// goal that asked for it fail. Combat moves the agent itself while pathing is off.
/// </summary>
public class PathfindingAI : MonoBehaviour
{
	GameController gc;
	Agent agent;
	Transform tr;
	Rigidbody2D rb;

	/// <summary>
	/// The path being walked, or null when there is none.
	/// </summary>
	public Path path;
	/// <summary>
	/// Index in path.vectorPath of the point the agent is heading for.
	/// </summary>
	public int currentWaypoint;
	/// <summary>
	/// Set by anything that changes what can be walked on; the next update asks for a new path.
	/// </summary>
	public bool rePath;
	/// <summary>
	/// The direction a confused agent walks in instead of its path's, changed every so often.
	/// </summary>
	public Vector3 confusedDir;

	/// <summary>
	/// A new path is asked for at most this often while the destination keeps moving.
	/// </summary>
	float repathRate = 0.5f;
	/// <summary>
	/// A path point closer than this counts as passed.
	/// </summary>
	float nextWaypointDistance = 0.32f;
	/// <summary>
	/// The path's last point is reached within this distance.
	/// </summary>
	float endReachedDistance = 0.16f;
	float timeSinceRepath = 999f;
	float confusedTimer;
	bool waitingForPath;
	/// <summary>
	/// True while this component is moving the agent, so walking is only cleared when it stops.
	/// </summary>
	bool movingOnPath;
	/// <summary>
	/// Counts the paths that ended far from the destination without bringing the agent nearer.
	/// </summary>
	int pathsEndedShort;
	float lastEndDistance;

	void Awake()
	{
		gc = GameController.gameController;
		agent = GetComponent<Agent>();
		tr = transform;
		rb = GetComponent<Rigidbody2D>();
	}

	public void RevertAllVars()
	{
		ClearPath();
		rePath = false;
		confusedDir = Vector3.zero;
		confusedTimer = 0f;
		timeSinceRepath = 999f;
		movingOnPath = false;
	}

	public void RecycleStart()
	{
		gc = GameController.gameController;
		agent = GetComponent<Agent>();
		tr = transform;
		rb = GetComponent<Rigidbody2D>();
	}

	/// <summary>
	/// Drops the current path and direction, so the agent asks for a fresh path towards whatever
	/// destination it is given next instead of finishing the old route.
	/// </summary>
	public void DoMustChangeDirection()
	{
		ClearPath();
		rePath = true;
		ChooseConfusedDir();
	}

	void ClearPath()
	{
		path = null;
		currentWaypoint = 0;
		waitingForPath = false;
		pathsEndedShort = 0;
		lastEndDistance = 0f;
	}

	void ChooseConfusedDir()
	{
		float angle = Random.Range(0f, 360f) * Mathf.Deg2Rad;
		confusedDir = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0f);
		confusedTimer = Random.Range(0.5f, 1.5f);
	}

	/// <summary>
	/// Runs each frame while the agent's brain is active: keeps the path up to date.
	/// </summary>
	public void UpdatePathfindingAI()
	{
		if (agent.confused)
		{
			confusedTimer -= Time.deltaTime;
			if (confusedTimer <= 0f)
			{
				ChooseConfusedDir();
			}
		}
		if (agent.pathing != AgentPathing.on)
		{
			if (path != null || waitingForPath)
			{
				ClearPath();
			}
			return;
		}
		if (!agent.hasFinalDestPosition && !agent.hasFinalDestObject)
		{
			return;
		}
		timeSinceRepath += Time.deltaTime;
		bool askForPath = false;
		if (rePath)
		{
			askForPath = true;
		}
		else if (path == null && !waitingForPath)
		{
			askForPath = true;
		}
		else if (agent.newTargetPosition && timeSinceRepath >= repathRate)
		{
			askForPath = true;
		}
		if (askForPath)
		{
			StartNewPath();
		}
	}

	void StartNewPath()
	{
		rePath = false;
		agent.newTargetPosition = false;
		timeSinceRepath = 0f;
		waitingForPath = true;
		Vector3 start = tr.position;
		Vector3 end = agent.finalDestPosition;
		agent.pathSeeker.StartPath(new Vector3(start.x, start.y, 0f), new Vector3(end.x, end.y, 0f), OnPathComplete);
	}

	/// <summary>
	/// Called by the Seeker with the finished path. A path that could not be made tells the goal
	/// that the destination is nowhere to be reached.
	/// </summary>
	void OnPathComplete(Path p)
	{
		waitingForPath = false;
		if (agent == null || agent.pathing != AgentPathing.on)
		{
			return;
		}
		if (p.error || p.vectorPath.Count == 0)
		{
			path = null;
			currentWaypoint = 0;
			agent.pathing = AgentPathing.nowhere;
			return;
		}
		path = p;
		currentWaypoint = 0;
	}

	/// <summary>
	/// Runs each physics step: pushes the agent towards its next path point with its current speed
	/// and turns it to face where it walks.
	/// </summary>
	public void FixedUpdatePathfindingAI()
	{
		// Only the machine simulating the agent moves it: the server for NPCs, the owner for a
		// player.
		bool simulates = gc.serverPlayer ? (agent.isPlayer == 0 || agent.localPlayer) : agent.localPlayer;
		if (agent.pathing != AgentPathing.on || path == null || agent.dead || !simulates || agent.chargingForward)
		{
			StopMoving();
			return;
		}
		Vector3 position = tr.position;
		int lastWaypoint = path.vectorPath.Count - 1;
		if (currentWaypoint > lastWaypoint)
		{
			currentWaypoint = lastWaypoint;
		}
		while (currentWaypoint < lastWaypoint && Vector2.Distance(position, path.vectorPath[currentWaypoint]) < nextWaypointDistance)
		{
			currentWaypoint++;
		}
		Vector3 target = path.vectorPath[currentWaypoint];
		if (currentWaypoint == lastWaypoint && Vector2.Distance(position, target) <= endReachedDistance)
		{
			EndOfPathReached(position);
			StopMoving();
			return;
		}
		Vector2 dir = (Vector2)(target - position);
		if (agent.confused)
		{
			dir = new Vector2(confusedDir.x, confusedDir.y);
		}
		if (dir.sqrMagnitude > 0f)
		{
			rb.AddForce(dir.normalized * agent.GetCurSpeed());
			agent.movement.RotateToPosition(position + (Vector3)dir);
		}
		movingOnPath = true;
		if (!agent.walking)
		{
			agent.walking = true;
		}
	}

	/// <summary>
	/// The path's end can fall short of the destination (it lies in a wall, or the destination
	/// moved). A fresh path is asked for; when paths keep ending without getting any nearer, the
	/// destination counts as unreachable.
	/// </summary>
	void EndOfPathReached(Vector3 position)
	{
		float distToDest = Vector2.Distance(position, agent.finalDestPosition);
		if (distToDest <= nextWaypointDistance * 2f)
		{
			pathsEndedShort = 0;
			return;
		}
		if (waitingForPath)
		{
			return;
		}
		if (pathsEndedShort > 0 && distToDest >= lastEndDistance - 0.05f)
		{
			pathsEndedShort++;
		}
		else
		{
			pathsEndedShort = 1;
		}
		lastEndDistance = distToDest;
		if (pathsEndedShort >= 3)
		{
			ClearPath();
			agent.pathing = AgentPathing.nowhere;
		}
		else
		{
			rePath = true;
		}
	}

	void StopMoving()
	{
		if (movingOnPath)
		{
			movingOnPath = false;
			if (agent.walking && !agent.inCombat)
			{
				agent.walking = false;
			}
		}
	}
}
