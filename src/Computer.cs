/*
 * Implements a hackable computer whose buttons control the devices in its chunk or sector: doors,
 * gas vents, trap doors, crushers, satellite dishes, security systems, safes, lake poisoning and
 * malware. DetermineButtons scans gc.objectRealList to choose the buttons, and PressedButton
 * routes each press to an action method. Each action runs directly on the server, or is sent there
 * through objectMult.ObjectAction and comes back into the same method via ObjectAction.
 * Short-lived just* flags hide a pressed button on a client, canPoison is a synced variable set by
 * the server, and ObjectUpdate drives a two-sprite screen animation.
 */
using Rewired;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;

public class Computer : ObjectReal
{
	/// <summary>
	/// Client-side flags set right after an action is sent to the server; DetermineButtons checks
	/// them to leave that button out, and JustDidAction clears all five together 0.1 seconds later.
	/// </summary>
	private bool justOpenedDoors;
	private bool justUnlockedSafe;
	private bool justTurnedOffSecuritySystem;
	private bool justTurnedOnSecuritySystem;
	private bool justInstalledMalware;

	/// <summary>
	/// Set once the tutorial door has been opened from this computer, which removes the OpenDoors
	/// button in the tutorial level.
	/// </summary>
	public bool openedTutorialDoor;

	/// <summary>
	/// Decided only on the server by DetermineIfCanPoison and replicated to clients; write it
	/// through NetworkcanPoison so the change is marked dirty and sent.
	/// </summary>
	[SyncVar]
	public bool canPoison;
	/// <summary>
	/// doAnimate and both sprite IDs are filled by SetAnimationFrames once the facing is known;
	/// animateSpriteID is the first frame and animateSpriteID2 the second, which is shown only
	/// while functional.
	/// </summary>
	public bool doAnimate;
	public int animateSpriteID;
	public int animateSpriteID2;
	/// <summary>
	/// Set on the server once InstallMalware has run its server branch.
	/// </summary>
	public bool installedMalware;

	/// <summary>
	/// Seconds left until the next frame swap, and which of the two sprites is showing (0 or 1);
	/// both are used only by AnimationSequence.
	/// </summary>
	private float animationCountdown;
	private int animationFrame;

	public Computer()
	{
	}

	// Sets vars that need to be right at the beginning of the objects life (to allow rigidbody errors to be avoided etc)
	public void SetVars()
	{
		// Both Awake and RecycleAwake call this, so a recycled computer gets the same fixed
		// properties as a new one; a single hit of 15 or more damage breaks it (see
		// DamagedObject).
		shiftTowardWalls = true;
		faceAwayFromWalls = true;
		fourDirection = true;
		electronic = true;
		Networkhackable = true;
		pickUppable = true;
		NetworkdamageThreshold = 15;
		customShadow = true;
		animates = true;
		// In the HomeBase level the computer cannot be interacted with.
		if (gc.levelType == "HomeBase")
		{
			Networkinteractable = false;
		}
		// Only the server decides canPoison; clients receive it through the sync variable.
		if (gc.serverPlayer)
		{
			StartCoroutine(DetermineIfCanPoison());
		}
		hasUpdate = true;
	}

	public override void RevertAllVars()
	{
		// Resets every piece of per-instance state this class adds, including the synced
		// canPoison, so a recycled computer starts from defaults.
		base.RevertAllVars();
		justOpenedDoors = false;
		justUnlockedSafe = false;
		justTurnedOffSecuritySystem = false;
		justTurnedOnSecuritySystem = false;
		justInstalledMalware = false;
		openedTutorialDoor = false;
		NetworkcanPoison = false;
		doAnimate = false;
		animateSpriteID = 0;
		animateSpriteID2 = 0;
		installedMalware = false;
		// Stops any pending DetermineIfCanPoison, SetAnimationFrames or JustDidAction coroutine;
		// SetVars, called from RecycleAwake, starts the poison check again.
		StopAllCoroutines();
	}

	protected override void Awake()
	{
		base.Awake();
		SetVars();
	}

	public override void RecycleAwake()
	{
		base.RecycleAwake();
		SetVars();
	}

	// Awake usually happens before anything else, but for instantiated objects, this seems sometimes not to be the case. Think of this as a second Awake
	protected override void Start()
	{
		base.Start();
		// The sprite frames depend on direction, so the coroutine polls until the facing is
		// assigned.
		StartCoroutine(SetAnimationFrames());
	}

	private IEnumerator SetAnimationFrames()
	{
		// Waits one frame at a time until a facing is assigned; until then nothing is set up to
		// animate.
		while (this.direction == string.Empty)
		{
			yield return null;
		}
		// North-facing computers never animate. East and west put their letter in the sprite name
		// and south uses none, so a south computer alternates "Computer" and "Computer2" while an
		// east one alternates "ComputerE" and "ComputerE2".
		if (direction != "N")
		{
			doAnimate = true;
			string directionLetter = string.Empty;
			if (direction == "E" || direction == "W")
			{
				directionLetter = direction;
			}

			animateSpriteID = spr.GetSpriteIdByName("Computer" + directionLetter);
			animateSpriteID2 = spr.GetSpriteIdByName("Computer" + directionLetter + "2");
		}
	}

	private IEnumerator DetermineIfCanPoison()
	{
		// Polls each frame until gc.loadComplete, so the chunk description and gc.watersList are
		// read after level loading.
		while (!gc.loadComplete)
		{
			yield return null;
		}
		// Poisoning is offered only by a computer that starts in a Hideout or Factory chunk, on a
		// level with at least one Water object and levelTheme 2.
		if (startingChunkRealDescription == "Hideout" || startingChunkRealDescription == "Factory")
		{
			if (gc.watersList.Count > 0 && gc.levelTheme == 2)
			{
				NetworkcanPoison = true;
			}
		}
	}

	public override void Interact(Agent agent)
	{
		base.Interact(agent);
		// A broken computer ignores interaction. Agents with the NoTechSkill trait get a refusal
		// line, and the interaction ends before any buttons appear.
		if (!isBroken())
		{
			if (interactingAgent.statusEffects.hasTrait("NoTechSkill"))
			{
				interactingAgent.SayDialogue("CantUseTech");
				StopInteraction();
				return;
			}
			ShowObjectButtons();
			hackingToolUsed = false;
		}
	}

	public override void InteractFar(Agent agent)
	{
		base.InteractFar(agent);
		if (!isBroken())
		{
			// Remote use runs a two-second "Hacking" operation; when it finishes,
			// FinishedOperating shows the same buttons as a direct use.
			StartCoroutine(Operating(interactingAgent, interactingAgent.interactingUsingItem, 2f, false, "Hacking"));
		}
	}

	public override void FinishedOperating()
	{
		// Buttons appear only if the agent is still in a far interaction when the operation
		// completes.
		if (interactingAgent.interactionHelper.interactingFar)
		{
			ShowObjectButtons();
		}
	}

	public override void DetermineButtons()
	{
		// Throughout, a device belongs to this computer if it shares its startingChunk, or shares
		// a startingSector that is not 0; sector 0 never links devices across chunks.
		base.DetermineButtons();
		bool closeDoorsButton = false;
		bool doorsAlreadyClosed = false;
		// OpenDoors is offered when any Door in scope that was locked is still not open, unless
		// this client has just pressed it.
		for (int i = 0; i < gc.objectRealList.Count; i++)
		{
			ObjectReal objectReal = gc.objectRealList[i];
			if (objectReal.objectName == "Door" && !justOpenedDoors)
			{
				if (startingChunk == objectReal.startingChunk || (startingSector == objectReal.startingSector && startingSector != 0))
				{
					Door door = (Door)objectReal;
					if (door.wasLocked)
					{
						if (!door.open)
						{
							closeDoorsButton = true;
						}
						else
						{
							doorsAlreadyClosed = true;
						}
					}
				}
			}
		}
		// In the tutorial the door button disappears once openedTutorialDoor is set.
		if (gc.levelType == "Tutorial" && openedTutorialDoor)
		{
			closeDoorsButton = false;
		}
		if (closeDoorsButton)
		{
			buttons.Add("OpenDoors");
		}
		// Only the first in-scope GasVent that produces a button is used, then the loop stops.
		// Release needs TechExpert or a hired hacker and a vent that has not released yet;
		// TurnOffGas needs no trait, only a constantly spewing vent that has not been stopped.
		for (int i = 0; i < gc.objectRealList.Count; i++)
		{
			ObjectReal objectReal = gc.objectRealList[i];
			if (objectReal != null)
			{
				if (objectReal.objectName == "GasVent")
				{
					if (startingChunk == objectReal.startingChunk || (startingSector == objectReal.startingSector && startingSector != 0))
					{
						GasVent vent = (GasVent)objectReal;
						if (interactingAgent.statusEffects.hasTrait("TechExpert") || hiredHackerHacking)
						{
							if (!vent.releasedGas)
							{
								buttons.Add("ReleaseGas");
								break;
							}
						}
						if (vent.constantSpew && !vent.stoppedGas)
						{
							buttons.Add("TurnOffGas");
							break;
						}
					}
				}
			}
		}
		if (canPoison)
		{
			buttons.Add("PoisonWater");
		}
		// Trap doors and crushers each add one button if any such object is in scope and the agent
		// is a TechExpert or a hacker is hired.
		for (int i = 0; i < gc.objectRealList.Count; i++)
		{
			ObjectReal objectReal = gc.objectRealList[i];
			if (objectReal.objectName == "TrapDoor")
			{
				if (startingChunk == objectReal.startingChunk || (startingSector == objectReal.startingSector && startingSector != 0))
				{
					if (interactingAgent.statusEffects.hasTrait("TechExpert") || hiredHackerHacking)
					{
						TrapDoor trapDoor = (TrapDoor)objectReal;
						buttons.Add("OpenTrapDoors");
						break;
					}
				}
			}
		}
		for (int i = 0; i < gc.objectRealList.Count; i++)
		{
			ObjectReal objectReal = gc.objectRealList[i];
			if (objectReal.objectName == "Crusher")
			{
				if (startingChunk == objectReal.startingChunk || (startingSector == objectReal.startingSector && startingSector != 0))
				{
					if (interactingAgent.statusEffects.hasTrait("TechExpert") || hiredHackerHacking)
					{
						Crusher crusher = (Crusher)objectReal;
						buttons.Add("OperateCrushers");
						break;
					}
				}
			}
		}
		// The first in-scope dish decides both broadcast buttons, and each is offered until that
		// dish has made that broadcast.
		for (int i = 0; i < gc.objectRealList.Count; i++)
		{
			ObjectReal objectReal = gc.objectRealList[i];
			if (objectReal.objectName == "SatelliteDish")
			{
				if (startingChunk == objectReal.startingChunk || (startingSector == objectReal.startingSector && startingSector != 0))
				{
					if (interactingAgent.statusEffects.hasTrait("TechExpert") || hiredHackerHacking)
					{
						SatelliteDish satelliteDish = (SatelliteDish)objectReal;
						if (!satelliteDish.broadcasted)
						{
							buttons.Add("SatelliteBroadcast");
						}
						if (!satelliteDish.broadcastedHappy)
						{
							buttons.Add("SatelliteBroadcastHappy");
						}
						break;
					}
				}
			}
		}
		// At most one of TurnOffSecuritySystem and TurnOnSecuritySystem is added, and neither in
		// the tutorial. The first active LaserEmitter or SecurityCam adds the off button, clears
		// the on flag and ends the scan. Any other emitter or camera in scope sets the on flag.
		// For example, an inactive camera followed by an active laser gives only the off button.
		bool turnOnSecurityButton = false;
		for (int i = 0; i < gc.objectRealList.Count; i++)
		{
			ObjectReal objectReal = gc.objectRealList[i];
			if (startingChunk == objectReal.startingChunk || (startingSector == objectReal.startingSector && startingSector != 0))
			{
				if (interactingAgent.statusEffects.hasTrait("TechExpert") || hiredHackerHacking)
				{
					if (objectReal.objectName == "LaserEmitter")
					{
						LaserEmitter laserEmitter = (LaserEmitter)objectReal;
						if (laserEmitter.emittingLaser || justTurnedOnSecuritySystem)
						{
							if (gc.levelType != "Tutorial" && !justTurnedOffSecuritySystem)
							{
								buttons.Add("TurnOffSecuritySystem");
								turnOnSecurityButton = false;
								break;
							}
						}
						if (gc.levelType != "Tutorial" && !justTurnedOnSecuritySystem)
						{
							turnOnSecurityButton = true;
						}
					}
					else if (objectReal.objectName == "SecurityCam")
					{
						if (objectReal.functional || justTurnedOnSecuritySystem)
						{
							if (gc.levelType != "Tutorial" && !justTurnedOffSecuritySystem)
							{
								buttons.Add("TurnOffSecuritySystem");
								turnOnSecurityButton = false;
								break;
							}
						}
						if (gc.levelType != "Tutorial" && !justTurnedOnSecuritySystem)
						{
							turnOnSecurityButton = true;
						}
					}
				}
			}
		}
		if (turnOnSecurityButton)
		{
			buttons.Add("TurnOnSecuritySystem");
		}
		// UnlockSafe appears once if any locked Safe is in scope and this client has not just
		// pressed it.
		for (int i = 0; i < gc.objectRealList.Count; i++)
		{
			ObjectReal objectReal = gc.objectRealList[i];
			if (objectReal.objectName == "Safe" && !justUnlockedSafe)
			{
				if (startingChunk == objectReal.startingChunk || (startingSector == objectReal.startingSector && startingSector != 0))
				{
					Safe safe = (Safe)objectReal;
					if (safe.locked)
					{
						buttons.Add("UnlockSafe");
						break;
					}
				}
			}
		}
		// InstallMalware needs the agent's big quest to be Hacker with bigQuestObjectCount still
		// 0; ReadEmail is always offered last.
		if (interactingAgent.bigQuest == "Hacker" && interactingAgent.objectMultExtraVars.bigQuestObjectCount == 0 && !justInstalledMalware)
		{
			buttons.Add("InstallMalware");
		}
		buttons.Add("ReadEmail");
	}

	public override void PressedButton(string buttonText)
	{
		// Each recognised press runs its action and then RefreshButtons, so the menu reflects the
		// new state; UseOn leaves the menu as is, and any other text ends the interaction.
		base.PressedButton(buttonText);
		switch (buttonText)
		{
			case "ReadEmail":
			{
				interactingAgent.SayDialogue("ComputerCheckEmail");
				RefreshButtons();
				break;
			}
			case "OpenDoors":
			{
				OpenDoors(interactingAgent);
				RefreshButtons();
				if (gc.levelType == "Tutorial")
				{
					openedTutorialDoor = true;
					gc.tutorial.TargetSomething();
				}
				break;
			}
			case "CloseDoors":
			{
				CloseDoors(interactingAgent);
				RefreshButtons();
				break;
			}
			case "PoisonWater":
			{
				PoisonWater(interactingAgent);
				RefreshButtons();
				break;
			}
			case "ReleaseGas":
			{
				// Release is refused with a dialogue line if any Gas object started in this chunk;
				// the buttons are refreshed either way.
				bool alreadyGassing = false;
				for (int j = 0; j < gc.gasesList.Count; j++)
				{
					Gas gas = gc.gasesList[j];
					if (startingChunk == gas.startingChunk)
					{
						interactingAgent.SayDialogue("AlreadyGassing");
						alreadyGassing = true;
						break;
					}
				}
				if (!alreadyGassing)
				{
					ReleaseGas(interactingAgent);
				}
				RefreshButtons();
				break;
			}
			case "TurnOffGas":
			{
				TurnOffGas(interactingAgent);
				RefreshButtons();
				break;
			}
			case "OpenTrapDoors":
			{
				OpenTrapDoors(interactingAgent);
				RefreshButtons();
				break;
			}
			case "OperateCrushers":
			{
				OperateCrushers(interactingAgent);
				RefreshButtons();
				break;
			}
			case "SatelliteBroadcast":
			{
				SatelliteBroadcast(interactingAgent);
				RefreshButtons();
				break;
			}
			case "SatelliteBroadcastHappy":
			{
				SatelliteBroadcastHappy(interactingAgent);
				RefreshButtons();
				break;
			}
			case "TurnOffSecuritySystem":
			{
				TurnOffSecuritySystem(interactingAgent);
				RefreshButtons();
				break;
			}
			case "TurnOnSecuritySystem":
			{
				TurnOnSecuritySystem(interactingAgent);
				RefreshButtons();
				break;
			}
			case "UnlockSafe":
			{
				UnlockSafe(interactingAgent);
				RefreshButtons();
				break;
			}
			case "UseOn":
			{
				break;
			}
			case "InstallMalware":
			{
				InstallMalware(interactingAgent);
				RefreshButtons();
				break;
			}
			default:
			{
				StopInteraction();
				break;
			}
		}
	}

	public void OpenDoors(Agent causerAgent)
	{
		// The tutorial path never checks serverPlayer: the locked Door nearest this computer,
		// measured against a starting distance of 10000, is unlocked and opened for the local
		// player.
		if (gc.levelType == "Tutorial")
		{
			float closestDist = 10000f;
			Door closestDoor = null;
			for (int i = 0; i < gc.objectRealList.Count; i++)
			{
				if (gc.objectRealList[i].objectName == "Door")
				{
					Door door = (Door)gc.objectRealList[i];
					if (door.locked)
					{
						float dist = Vector2.Distance(tr.position, door.tr.position);
						if (dist < closestDist)
						{
							closestDist = dist;
							closestDoor = door;
						}
					}
				}
			}
			closestDoor.Unlock();
			closestDoor.OpenDoor(gc.playerAgent, true);
		}
		else if (gc.serverPlayer)
		{
			// The server sends Off to the linked Doors and runs OwnCheck for the causing agent on
			// this computer; the other server branches below follow the same shape.
			SwitchLinkOperate("Doors", "Off", causerAgent);
			gc.OwnCheck(causerAgent, go, "Normal", 0);
		}
		else
		{
			// A client forwards the request to the server, which runs this method again via
			// ObjectAction, and sets justOpenedDoors so the button stays hidden for the next 0.1
			// seconds.
			causerAgent.objectMult.ObjectAction(objectNetID, "OpenDoors");
			justOpenedDoors = true;
			StartCoroutine(JustDidAction());
		}
	}

	public void CloseDoors(Agent causerAgent)
	{
		if (gc.serverPlayer)
		{
			SwitchLinkOperate("Doors", "On", causerAgent);
			gc.OwnCheck(causerAgent, go, "Normal", 0);
		}
		else
		{
			causerAgent.objectMult.ObjectAction(objectNetID, "CloseDoors");
		}
	}

	public void PoisonWater(Agent causerAgent)
	{
		// The server marks every Water not already poisoned, by effect or by syringe, as Poisoned
		// for the whole level, building its tiles first when it has none.
		if (gc.serverPlayer)
		{
			gc.OwnCheck(causerAgent, go, "Normal", 0);
			foreach (Water water in gc.watersList)
			{
				if (!water.effectContents.Contains("Poisoned"))
				{
					if (!water.syringeContents.Contains("Poisoned"))
					{
						if (water.waterTiles.Count == 0)
						{
							// No water tiles have been built yet, lets build some!
							water.SpreadPoisonStart(null, false);
						}
						water.effectContents.Add("Poisoned");
						water.poisonedWholeLevel = true;
					}
				}
			}

			// Every floor tile on the level grid is then scanned; with levelSizeAxis 4 that is 64
			// by 64 tiles.
			for (int x = 0; x < gc.loadLevel.levelSizeAxis * 16; x++)
			{
				for (int y = 0; y < gc.loadLevel.levelSizeAxis * 16; y++)
				{
					int tileNum = gc.tileInfo.tilemapFloors4.GetTile(x, y, 0);
					// Tile IDs 688 to 711 are raised by 112, so tile 700 becomes 812.
					if (tileNum >= 688 && tileNum <= 711)
					{							
						// Poison in this position, Lake-->Poison
						gc.tileInfo.tilemapFloors4.SetTile(x, y, 0, gc.tileInfo.tilemapFloors4.GetTile(x, y, 0) + 112);

						// changedLakeColorTiles and changedLakeColor are parallel lists, so index
						// i of one belongs to index i of the other. An entry already listed for
						// this tile is set to 2; otherwise a new pair is appended.
						bool foundChangedLake = false;
						for (int i = 0; i < gc.tileInfo.changedLakeColorTiles.Count; i++)
						{
							Vector2 floatTile = gc.tileInfo.changedLakeColorTiles[i];
							if (floatTile.x == x && gc.tileInfo.changedLakeColorTiles[i].y == y)
							{
								gc.tileInfo.changedLakeColor[i] = 2;
								foundChangedLake = true;
								break;
							}
						}
						if (!foundChangedLake)
						{
							gc.tileInfo.changedLakeColorTiles.Add(new Vector2(x, y));
							gc.tileInfo.changedLakeColor.Add(2);
						}
					}
				}
			}
			// After every tile is changed, the lake colour change is sent through the player's
			// objectMult and the floor tilemap is rebuilt once.
			gc.playerAgent.objectMult.ChangeLakeColor2();
			gc.tileInfo.tilemapFloors4.Build();
		}
		else
		{
			causerAgent.objectMult.ObjectAction(objectNetID, "PoisonWater");
		}
		// Cleared in both branches, which removes the PoisonWater button after one use.
		NetworkcanPoison = false;
	}

	public void ReleaseGas(Agent causerAgent)
	{
		// Only vents sharing this computer's startingChunk get Poisoned contents and are marked
		// released, because startingSector is not consulted here; SwitchLinkOperate then triggers
		// the linked GasVents.
		if (gc.serverPlayer)
		{
			for (int i = 0; i < gc.objectRealList.Count; i++)
			{
				ObjectReal objectReal = gc.objectRealList[i];
				if (objectReal.objectName == "GasVent")
				{
					if (startingChunk == objectReal.startingChunk)
					{
						GasVent vent = (GasVent)objectReal;
						vent.contents.Add("Poisoned");
						vent.NetworkreleasedGas = true;
					}
				}
			}
			SwitchLinkOperate("GasVents", null, causerAgent);
			gc.OwnCheck(causerAgent, go, "Normal", 0);
		}
		else
		{
			causerAgent.objectMult.ObjectAction(objectNetID, "ReleaseGas");
		}
	}

	public void TurnOffGas(Agent causerAgent)
	{
		// Stops every vent in this chunk that has not been stopped yet.
		if (gc.serverPlayer)
		{
			for (int i = 0; i < gc.objectRealList.Count; i++)
			{
				ObjectReal objectReal = gc.objectRealList[i];
				if (objectReal.objectName == "GasVent")
				{
					if (startingChunk == objectReal.startingChunk)
					{
						GasVent vent = (GasVent)objectReal;
						if (!vent.stoppedGas)
						{
							vent.TurnOffGas();
						}
					}
				}
			}
			gc.OwnCheck(causerAgent, go, "Normal", 0);
		}
		else
		{
			causerAgent.objectMult.ObjectAction(objectNetID, "TurnOffGas");
		}
	}

	public void OpenTrapDoors(Agent causerAgent)
	{
		if (gc.serverPlayer)
		{
			// Trap doors and crushers are driven only through the switch links, with no state kept
			// on this computer.
			SwitchLinkOperate("TrapDoors", null, causerAgent);
			gc.OwnCheck(causerAgent, go, "Normal", 0);
		}
		else
		{
			causerAgent.objectMult.ObjectAction(objectNetID, "OpenTrapDoors");
		}
	}

	public void OperateCrushers(Agent causerAgent)
	{
		if (gc.serverPlayer)
		{
			SwitchLinkOperate("CrushersOperate", null, causerAgent);
			gc.OwnCheck(causerAgent, go, "Normal", 0);
		}
		else
		{
			causerAgent.objectMult.ObjectAction(objectNetID, "OperateCrushers");
		}
	}

	public void SatelliteBroadcast(Agent causerAgent)
	{
		if (gc.serverPlayer)
		{
			// Broadcasts from the first in-scope dish only, using the same chunk-or-sector rule as
			// DetermineButtons.
			for (int i = 0; i < gc.objectRealList.Count; i++)
			{
				ObjectReal objectReal = gc.objectRealList[i];
				if (objectReal.objectName == "SatelliteDish")
				{
					if (startingChunk == objectReal.startingChunk || (startingSector == objectReal.startingSector && startingSector != 0))
					{
						SatelliteDish satelliteDish = (SatelliteDish)objectReal;
						satelliteDish.SatelliteBroadcast();
						break;
					}
				}
			}
			gc.OwnCheck(causerAgent, go, "Normal", 0);
		}
		else
		{
			causerAgent.objectMult.ObjectAction(objectNetID, "SatelliteBroadcast");
		}
	}

	public void SatelliteBroadcastHappy(Agent causerAgent)
	{
		if (gc.serverPlayer)
		{
			for (int i = 0; i < gc.objectRealList.Count; i++)
			{
				ObjectReal objectReal = gc.objectRealList[i];
				if (objectReal.objectName == "SatelliteDish")
				{
					if (startingChunk == objectReal.startingChunk || (startingSector == objectReal.startingSector && startingSector != 0))
					{
						SatelliteDish satelliteDish = (SatelliteDish)objectReal;
						satelliteDish.SatelliteBroadcastHappy();
						break;
					}
				}
			}
		}
		else
		{
			causerAgent.objectMult.ObjectAction(objectNetID, "SatelliteBroadcastHappy");
		}
	}

	public void TurnOffSecuritySystem(Agent causerAgent)
	{
		if (gc.serverPlayer)
		{
			// The server plays the shutdown sound and switches eight linked device categories off.
			gc.audioHandler.Play(this, "SecurityShutdown");
			SwitchLinkOperate("LaserEmitters", "Off", causerAgent);
			SwitchLinkOperate("SecurityCams", "Off", causerAgent);
			SwitchLinkOperate("Turrets", "Off", causerAgent);
			SwitchLinkOperate("FireSpewers", "Off", causerAgent);
			SwitchLinkOperate("SwitchFloors", "Off", causerAgent);
			SwitchLinkOperate("SawBlades", "Off", interactingAgent);
			SwitchLinkOperate("Crushers", "Off", interactingAgent);
			SwitchLinkOperate("FlameGrates", "Off", interactingAgent);
			gc.OwnCheck(causerAgent, go, "Normal", 0);
		}
		else
		{
			causerAgent.objectMult.ObjectAction(objectNetID, "TurnOffSecuritySystem");
			// justTurnedOffSecuritySystem hides the off button on this client until JustDidAction
			// clears it.
			justTurnedOffSecuritySystem = true;
			StartCoroutine(JustDidAction());
		}
	}

	public void TurnOnSecuritySystem(Agent causerAgent)
	{
		if (gc.serverPlayer)
		{
			// Switches the same eight categories on as TurnOffSecuritySystem switches off, without
			// a sound.
			SwitchLinkOperate("LaserEmitters", "On", causerAgent);
			SwitchLinkOperate("SecurityCams", "On", causerAgent);
			SwitchLinkOperate("Turrets", "On", causerAgent);
			SwitchLinkOperate("FireSpewers", "On", causerAgent);
			SwitchLinkOperate("SwitchFloors", "On", causerAgent);
			SwitchLinkOperate("SawBlades", "On", interactingAgent);
			SwitchLinkOperate("Crushers", "On", interactingAgent);
			SwitchLinkOperate("FlameGrates", "On", interactingAgent);
			gc.OwnCheck(causerAgent, go, "Normal", 0);
		}
		else
		{
			causerAgent.objectMult.ObjectAction(objectNetID, "TurnOnSecuritySystem");
			justTurnedOnSecuritySystem = true;
			StartCoroutine(JustDidAction());
		}
	}

	public void UnlockSafe(Agent causerAgent)
	{
		if (gc.serverPlayer)
		{
			// Every Safe sharing this chunk is unlocked, not just the first.
			for (int i = 0; i < gc.objectRealList.Count; i++)
			{
				ObjectReal objectReal = gc.objectRealList[i];
				if (objectReal.objectName == "Safe")
				{
					if (startingChunk == objectReal.startingChunk)
					{
						Safe safe = (Safe)objectReal;
						safe.UnlockSafe();
					}
				}
			}
			gc.OwnCheck(causerAgent, go, "Normal", 0);
		}
		else
		{
			causerAgent.objectMult.ObjectAction(objectNetID, "UnlockSafe");
			justUnlockedSafe = true;
			StartCoroutine(JustDidAction());
		}
	}

	public void InstallMalware(Agent causerAgent)
	{
		if (gc.serverPlayer)
		{
			// Quest points are granted before any enforcers spawn.
			gc.OwnCheck(causerAgent, go, "Normal", 0);
			gc.quests.AddBigQuestPoints(causerAgent, "InstallMalware");

			bool copsSpawned = false;
			// If any cop bot exists, each one gets security type Laptop with its particles
			// respawned, and one enforcer comes from elevatorDown; with no cop bots, two enforcers
			// come, one from each elevator.
			for (int i = 0; i < gc.agentList.Count; i++)
			{
				if (gc.agentList[i].copBot)
				{
					copsSpawned = true;
				}
			}
			if (copsSpawned)
			{
				for (int i = 0; i < gc.agentList.Count; i++)
				{
					if (gc.agentList[i].copBot)
					{
						gc.agentList[i].agentSecurityBeams.NetworksecurityType = "Laptop";
						gc.agentList[i].agentSecurityBeams.RemoveThenSpawnParticles(string.Empty);
					}
				}
				gc.spawnerMain.SpawnEnforcer(causerAgent, null, gc.elevatorDown, "InstallMalware", tr.position);
			}
			else
			{
				gc.spawnerMain.SpawnEnforcer(causerAgent, null, gc.elevatorDown, "InstallMalware", tr.position); 
				gc.spawnerMain.SpawnEnforcer(causerAgent, null, gc.elevatorUp, "InstallMalware", tr.position); 
			}
			installedMalware = true;
		}
		else
		{ 
			causerAgent.objectMult.ObjectAction(objectNetID, "InstallMalware");
			justInstalledMalware = true;
			StartCoroutine(JustDidAction());
		}
	}

	/// <summary>
	/// Clears all five just* flags after 0.1 seconds. A second action in that window starts another
	/// coroutine, and the first one to finish clears every flag.
	/// </summary>
	IEnumerator JustDidAction()
	{
		yield return new WaitForSeconds(0.1f);
		justOpenedDoors = false;
		justUnlockedSafe = false;
		justTurnedOffSecuritySystem = false;
		justTurnedOnSecuritySystem = false;
		justInstalledMalware = false;
	}

	public override void ObjectAction(string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject)
	{
		// base.ObjectAction can set noMoreObjectActions to skip the switch; the flag is reset
		// after every call, so it affects only the current one.
		base.ObjectAction(myAction, extraString, extraFloat, causerAgent, extraObject);
		if (!noMoreObjectActions)
		{
			// Action names match the strings the client branches send; on the server these calls
			// take the serverPlayer branch.
			switch (myAction) 
			{
				case "OpenDoors":
				{
					OpenDoors(causerAgent);
					break;
				}
				case "CloseDoors":
				{
					CloseDoors(causerAgent);
					break;
				}
				case "PoisonWater":
				{
					PoisonWater(causerAgent);
					break;
				}
				case "ReleaseGas":
				{
					ReleaseGas(causerAgent);
					break;
				}
				case "TurnOffGas":
				{
					TurnOffGas(causerAgent);
					break;
				}
				case "OpenTrapDoors":
				{
					OpenTrapDoors(causerAgent);
					break;
				}
				case "OperateCrushers":
				{
					OperateCrushers(causerAgent);
					break;
				}
				case "SatelliteBroadcast":
				{
					SatelliteBroadcast(causerAgent);
					break;
				}
				case "SatelliteBroadcastHappy":
				{
					SatelliteBroadcastHappy(causerAgent);
					break;
				}
				case "TurnOffSecuritySystem":
				{
					TurnOffSecuritySystem(causerAgent);
					break;
				}
				case "TurnOnSecuritySystem":
				{
					TurnOnSecuritySystem(causerAgent);
					break;
				}
				case "UnlockSafe":
				{
					UnlockSafe(causerAgent);
					break;
				}
				case "InstallMalware":
				{
					InstallMalware(causerAgent);
					break;
				}
			}
		}
		noMoreObjectActions = false;
	}

	public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
	{
		base.DamagedObject(damagerObject, damageAmount);
		// A single hit of at least damageThreshold destroys the computer; with the threshold of 15
		// from SetVars, a hit of 20 destroys it and a hit of 10 does not.
		if (damageAmount >= damageThreshold)
		{
			DestroyMe(damagerObject);
		}
	}

	public override void DestroyMe(PlayfieldObject damagerObject)
	{
		base.DestroyMe(damagerObject);
		// Destruction spawns an Alarm noise at the computer, with size argument 4, before the
		// links are shut down.
		gc.spawnerMain.SpawnNoise(tr.position, 4f, this, "Alarm");
		MakeNonFunctional(damagerObject);
	}

	public override void MakeNonFunctional(PlayfieldObject damagerObject)
	{
		base.MakeNonFunctional(damagerObject);
		// The functional check makes the shutdown run once: Networkfunctional is cleared first,
		// then the light is removed and, outside the tutorial, every linked category including
		// Doors and Safes is switched off.
		if (functional)
		{
			Networkfunctional = false;
			DestroyLightReal();
			gc.audioHandler.Play(this, "SecurityShutdown");
			if (gc.levelType != "Tutorial")
			{
				SwitchLinkOperate("Doors", "Off", lastHitByAgent);
				SwitchLinkOperate("LaserEmitters", "Off", lastHitByAgent);
				SwitchLinkOperate("SecurityCams", "Off", lastHitByAgent);
				SwitchLinkOperate("Turrets", "Off", lastHitByAgent);
				SwitchLinkOperate("FireSpewers", "Off", interactingAgent);
				SwitchLinkOperate("SwitchFloors", "Off", interactingAgent);
				SwitchLinkOperate("Safes", "Off", interactingAgent);
				SwitchLinkOperate("SawBlades", "Off", interactingAgent);
				SwitchLinkOperate("Crushers", "Off", interactingAgent);
				SwitchLinkOperate("FlameGrates", "Off", interactingAgent);
			}
		}              
	}

	public override bool UseItemOnObject(InvItem item, int slotNum, string combineType, string useOnType)
	{
		// Any use of Beer claims the item use by returning true, but only Combine consumes it and
		// breaks the computer. This path sets Networkfunctional directly, so MakeNonFunctional and
		// its link shutdown do not run.
		if (item.invItemName == "Beer")
		{
			if (combineType == "Combine")
			{
				playerInvDatabase.DestroyItem(item);
				Networkfunctional = false;
				Debug.Log("You broke the computer!");
			}
			return true;
		}
		return false; 
	}

	public override bool playerHasUsableItem(InvItem myItem)
	{
		// An item counts as usable here only when its canBeUsedOnComputer flag is set.
		if (myItem.canBeUsedOnComputer)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Advances only while the computer is not being destroyed, does not face north, is active, is
	/// in its original spot, has spawned its shadow and is on camera.
	/// </summary>
	public void AnimationSequence()
	{
		if (!destroying)
		{
			if (direction != "N")
			{
				if (activeObject)
				{
					if (!notInOriginalLocation)
					{
						if (spawnedShadow)
						{						
							if (onCamera)
							{							
								animationCountdown -= Time.deltaTime;
								string directionLetter = string.Empty;
								if (direction != "S")
								{
									directionLetter = direction;
								}
								// Every 0.2 seconds the sprite toggles. A functional computer
								// alternates animateSpriteID2 (frame 1) and animateSpriteID (frame
								// 0), while a broken one always takes the else branch and stays on
								// animateSpriteID.
								if (animationCountdown <= 0f)
								{
									if (animationFrame == 0 && functional)
									{			
										ChangeSpriteByID(animateSpriteID2);
										animationFrame = 1;										
									}
									else
									{										
										ChangeSpriteByID(animateSpriteID);
										animationFrame = 0;	
									}
									animationCountdown = 0.2f;
								}
							}
						}
					}
				}
			}
		}
	}

	public override void ObjectUpdate()
	{
		AnimationSequence();
	}

	private void UNetVersion()
	{
	}

	/// <summary>
	/// SetSyncVar stores the value and flags dirty bit 1048576 (bit 20), which OnSerialize and
	/// OnDeserialize test for canPoison.
	/// </summary>
	public bool NetworkcanPoison
	{
		get
		{
			return canPoison;
		}
		[param: In]
		set
		{
			SetSyncVar(value, ref canPoison, 1048576u);
		}
	}

	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		bool baseDirty = base.OnSerialize(writer, forceAll);
		// A full sync writes canPoison after the base data with no mask, and OnDeserialize reads
		// it the same way when initialState is true.
		if (forceAll)
		{
			writer.Write(canPoison);
			return true;
		}
		bool flag = false;
		// A delta writes the dirty mask once, then canPoison only when its bit is set. The mask is
		// written even when nothing changed, because the reader always reads one.
		if ((syncVarDirtyBits & 1048576u) != 0u)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(syncVarDirtyBits);
				flag = true;
			}
			writer.Write(canPoison);
		}
		if (!flag)
		{
			writer.WritePackedUInt32(syncVarDirtyBits);
		}
		// Reports true if this class or the base wrote changed data.
		return flag | baseDirty;
	}

	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
		if (initialState)
		{
			canPoison = reader.ReadBoolean();
			return;
		}
		// Reads the mask in the order it was written; canPoison follows only when its bit is set,
		// so reader and writer must stay in step.
		int num = (int)reader.ReadPackedUInt32();
		if ((num & 1048576) != 0)
		{
			canPoison = reader.ReadBoolean();
		}
	}
}
