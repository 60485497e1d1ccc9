/*
 * A second, smaller trigger on the same agent that forwards each contact to the sibling
 * WallDestroyDetector's collided with isSmallerDetector true, which lets a wall contact destroy
 * the tile.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

//This will detect walls
public class WallDestroyDetector2: MonoBehaviour
{
	public GameController gc;
	public Agent agent;
	public Rigidbody2D rb;
	public CircleCollider2D circleCollider;
	public WallDestroyDetector myWallDestroyDetector;

	void Awake()
	{
		gc = GameController.gameController;
		agent = transform.parent.GetComponent<Agent>();
		rb = GetComponent<Rigidbody2D>();
		circleCollider = GetComponent<CircleCollider2D>();
		myWallDestroyDetector = transform.parent.transform.Find("WallDestroyDetector").GetComponent<WallDestroyDetector>();
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		myWallDestroyDetector.collided(other, false, true);
	}

	/// <summary>
	/// Same filter as the larger detector: at sprite scale 3, only walls are re-reported.
	/// </summary>
	void OnTriggerStay2D(Collider2D other)
	{
		if (agent.agentSpriteTransform.localScale.x != 3 || other.CompareTag("Wall"))
		{
			myWallDestroyDetector.collided(other, false, true);
		}
	}

	void Start()
	{
	}

	void Update()
	{
	}
}
