using Rewired;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Pathfinding;

public partial class Agent : PlayfieldObject
{
	/// <summary>
	/// Runs once after level load and moves this agent onto the first free bed or chair in range.
	/// It stops at the first match, so an agent never claims both a bed and a chair.
	/// </summary>
	public IEnumerator delaySleepBedCheck()
	{
		// Waits until the early load flag is set, so that objectRealList holds the level's beds
		// and chairs before the scan.
		while (!this.gc.loadCompleteEarly)
		{
			yield return null;
		}
		int i = 0;
		for (int count = this.gc.objectRealList.Count; i < count; i++)
		{
			ObjectReal objectReal = this.gc.objectRealList[i];
			if (objectReal.objectName == "Bed" && this.gc.levelType != "HomeBase")
			{
				Bed bed = (Bed)objectReal;
				// A bed qualifies only when it is empty, within 1.28 units and in line of sight.
				// The agent must also own it or have owner 0, have the same prisoner value as the
				// bed, and not start in chunk 0.
				if (bed.sleeperAgent == null && Vector2.Distance(this.tr.position, objectReal.tr.position) < 1.28f && this.movement.HasLOSObject360(objectReal) && (this.ownerID == bed.owner || this.ownerID == 0) && this.prisoner == bed.prisonObject && this.startingChunk != 0)
				{
					// The random pick is overwritten on the next line, so the result is always
					// "Sleep".
					string text = this.gc.Choose<string>("NotSleep", "Sleep", new string[0]);
					text = "Sleep";
					if (text == "Sleep")
					{
						this.SetDefaultGoal("Sleep");
						this.NetworkstartingPosition = new Vector3(objectReal.tr.position.x, objectReal.tr.position.y, 0f);
						// The agent is snapped onto the bed and the bed records it as sleeper, so
						// a later agent in the loop sees it as taken.
						this.tr.position = this.startingPosition;
						bed.SetSleeperAgent(this);
						this.chosenBed = bed;
					}
					break;
				}
			}
			if ((objectReal.objectName == "Chair" || objectReal.objectName == "Chair2") && this.gc.levelType != "HomeBase")
			{
				Chair chair = (Chair)objectReal;
				// Chairs use the same tests as beds. In a "MovieTheater" starting chunk the
				// ownership test is waived, so any agent there may sit.
				if (chair.sitterAgent == null && Vector2.Distance(this.tr.position, objectReal.tr.position) < 1.28f && this.movement.HasLOSObject360(objectReal) && (this.ownerID == chair.owner || this.ownerID == 0 || this.startingChunkRealDescription == "MovieTheater") && this.prisoner == chair.prisonObject && this.startingChunk != 0)
				{
					string text2 = this.gc.Choose<string>("NotSit", "Sit", new string[0]);
					text2 = "Sit";
					if (text2 == "Sit")
					{
						// An agent already set to listen to a joke keeps that goal and only gains
						// the sitting flag.
						if (this.defaultGoalCode == goalType.ListenToJokeNPC)
						{
							this.sitAndListenToJoke = true;
						}
						else
						{
							this.SetDefaultGoal("Sit");
						}
						this.NetworkstartingPosition = new Vector3(objectReal.tr.position.x, objectReal.tr.position.y, 0f);
						this.tr.position = this.startingPosition;
						// The chair's facing is turned into a starting angle: N=90, S=270, E=0,
						// W=180. Any other value, or null, leaves startingAngle unchanged.
						string direction = objectReal.direction;
						if (direction != null)
						{
							if (direction != "N")
							{
								if (direction != "S")
								{
									if (direction != "E")
									{
										if (direction == "W")
										{
											this.startingAngle = 180;
										}
									}
									else
									{
										this.startingAngle = 0;
									}
								}
								else
								{
									this.startingAngle = 270;
								}
							}
							else
							{
								this.startingAngle = 90;
							}
						}
						chair.SetSitterAgent(this);
						this.chosenChair = chair;
						this.startingDir = chair.direction;
					}
					break;
				}
			}
		}
		yield break;
	}

#if false // a repeat of Agent.Teleport2 (Agent.Teleporting.cs), which is the copy that is built
	/// <summary>
	/// Plays the departure effects, waits, moves the agent, then waits again before the arrival
	/// effects. Gameplay buttons are unlocked only after arrival.
	/// </summary>
	public IEnumerator Teleport(Vector3 pos)
	{
		Debug.Log("Teleport");
		this.TeleportEffects(this.tr.position);
		if ((this.gc.coopMode || this.gc.fourPlayerMode || this.gc.multiplayerMode) && this.isPlayer > 0)
		{
			yield return null;
			yield return null;
			// For multiplayer players the delay is two frames plus 0.5 s scaled by timeScale. At
			// timeScale 0.5 this gives 0.25 s.
			yield return new WaitForSeconds(0.5f * Time.timeScale);
		}
		else
		{
			yield return new WaitForSeconds(0.5f);
		}
		// Disables the melee hitbox before the move, so it cannot strike anything along the jump.
		this.melee.meleeHitbox.SetDisabled();
		this.tr.position = pos;
		if (this.gc.loadComplete && (this.gc.coopMode || this.gc.fourPlayerMode))
		{
			base.StartCoroutine(this.DisplayPlayerIndicator(3f));
		}
		if ((this.gc.coopMode || this.gc.multiplayerMode) && this.isPlayer > 0)
		{
			yield return null;
			yield return null;
			yield return new WaitForSeconds(0.7f * Time.timeScale);
		}
		else
		{
			yield return new WaitForSeconds(0.7f);
		}
		this.TeleportReturnEffects(pos);
		if (this.isPlayer > 0 && this.localPlayer)
		{
			// Clears every input lock a teleport may have followed. The player index is 1-based
			// and the controller slot is 0-based.
			this.gc.playerControl.SetCantPressGameplayButtons("Teleport", 0, this.isPlayer - 1);
			this.gc.playerControl.SetCantPressGameplayButtons("Trip", 0, this.isPlayer - 1);
			this.gc.playerControl.SetCantPressGameplayButtons("Jump", 0, this.isPlayer - 1);
			this.gc.playerControl.SetCantPressGameplayButtons("FellInHole", 0, this.isPlayer - 1);
			this.gc.playerControl.SetCantPressGameplayButtons("Charge", 0, this.isPlayer - 1);
			this.gc.playerControl.SetCantPressGameplayButtons("Bite", 0, this.isPlayer - 1);
			this.gc.playerControl.SetCantPressGameplayButtons("Frozen", 0, this.isPlayer - 1);
			this.gc.playerControl.SetCantPressGameplayButtons("Electrocuted", 0, this.isPlayer - 1);
			this.gc.playerControl.SetCantPressGameplayButtons("Dizzy", 0, this.isPlayer - 1);
			this.gc.playerControl.SetCantPressGameplayButtons("All", 0, this.isPlayer - 1);
		}
		// Starts a separate safeguard that runs after the teleport ends.
		base.StartCoroutine(this.TeleportEndFailSafe());
		if (this.localPlayer)
		{
			if (this.isPlayer == 1 && !this.teleporting)
			{
				yield return new WaitForSeconds(2f);
				this.gc.mainGUI.HideMinimap(true);
			}
			else if (this.isPlayer == 2 && !this.teleporting && (this.gc.playerAgent.dead || this.gc.playerAgent.ghost) && !this.gc.playerAgent.teleporting)
			{
				yield return new WaitForSeconds(2f);
				this.gc.mainGUI.HideMinimap(true);
			}
		}
		yield break;
	}
#endif
}
