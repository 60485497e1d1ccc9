/*
 * A moving fan hazard that travels back and forth on one axis. ObjectUpdate moves it 3 units per
 * second in movementDirection, starting south, and sets its depth from y. MyCollision reverses
 * direction when it hits a wall or a solid object that is not on the floor, and it damages and
 * knocks back any agent that is not an objectAgent.
 */
using UnityEngine;
using UnityEngine.Networking;

public class FanMoving : ObjectReal
{
	/// <summary>
	/// Holds "N", "S", "E" or "W". Any other value leaves the movement vector zero and is never
	/// flipped.
	/// </summary>
	private string movementDirection;

	public FanMoving()
	{
	}

	protected override void Awake()
	{
		base.Awake();
		shiftTowardWalls = true;
		Networkinteractable = false;
		hazardType = "NoFlee";
		NetworkhazardDamage = 5;
		damageOnTouch = true;
		NetworkdamageThreshold = 30;
		noInterest = true;
		movingObject = true;
		movementDirection = "S";
		hasUpdate = true;
	}

	protected override void Start()
	{
		base.Start();
	}

	public override void Interact(Agent agent)
	{
		base.Interact(agent);
	}

	public override void ObjectCollide(PlayfieldObject collidingObject, bool isTrigger)
	{
		base.ObjectCollide(collidingObject, isTrigger);
		MyCollision(collidingObject);
	}

	public override void ObjectCollideWall(GameObject collidingObject, bool isTrigger)
	{
		base.ObjectCollideWall(collidingObject, isTrigger);
		// Wall hits pass null, which MyCollision treats as a blocking hit.
		MyCollision(null);
	}

	public void MyCollision(PlayfieldObject collidingObject)
	{
		bool found = false;
		if (collidingObject == null)
		{
			found = true;
		}
		else if (collidingObject.CompareTag("ObjectReal"))
		{
			ObjectReal objectReal = (ObjectReal)collidingObject;
			// Objects marked notRealObject, like the exit point, and floor objects do not turn the
			// fan around.
			if (!objectReal.notRealObject && !objectReal.OnFloor)
			{
				found = true;
			}
		}
		else if (collidingObject.CompareTag("Agent"))
		{
			Agent agent = (Agent)collidingObject;
			if (!agent.objectAgent)
			{
				agent.Damage(this);
				agent.movement.KnockBack(base.gameObject, 50f, this);
			}
		}
		// Flips to the opposite direction: N and S swap, and E and W swap.
		if (found)
		{
			if (movementDirection == "N")
			{
				movementDirection = "S";
			}
			else if (movementDirection == "S")
			{
				movementDirection = "N";
			}
			else if (movementDirection == "E")
			{
				movementDirection = "W";
			}
			else if (movementDirection == "W")
			{
				movementDirection = "E";
			}
		}
	}

	public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
	{
		base.DamagedObject(damagerObject, damageAmount);
		if (damageAmount >= damageThreshold)
		{
			DestroyMe(damagerObject);
		}
	}

	public override void ObjectUpdate()
	{
		if (activeObject)
		{
			Vector2 vector = new Vector2(0f, 0f);
			string text = movementDirection;
			if (text != null)
			{
				if (!(text == "N"))
				{
					if (!(text == "S"))
					{
						if (!(text == "E"))
						{
							if (text == "W")
							{
								vector -= Vector2.right;
							}
						}
						else
						{
							vector += Vector2.right;
						}
					}
					else
					{
						vector -= Vector2.up;
					}
				}
				else
				{
					vector += Vector2.up;
				}
			}
			// At 60 fps the delta time is about 0.0167 s, so the fan moves about 0.05 units per
			// frame.
			tr.Translate(vector * Time.deltaTime * 3f);
			// Depth z equals -2 + y/1000. For example, y = 10 gives z = -1.99, so objects lower on
			// screen sit slightly nearer.
			tr.position = new Vector3(tr.position.x, tr.position.y, -2f + tr.position.y * 100f / 100000f);
		}
	}

	private void UNetVersion()
	{
	}

	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		bool flag;
		bool result = flag = base.OnSerialize(writer, forceAll);
		return result;
	}

	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
	}
}
