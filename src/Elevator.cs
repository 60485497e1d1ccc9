/*
 * Sets up an elevator that stores in a synced field whether it is the down elevator (0) or the up
 * one (1), and registers itself on the game controller as one or the other. The server picks that
 * value from its chunk's shape at Start, and clients receive it through the dirty-bit
 * serialization at the end of the file. Interaction branches on the tutorial, level index 0 and
 * the up elevator. Only the up elevator on a later level shows buttons, and pressing ElevatorGoUp
 * asks the exit point to leave.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;

public class Elevator : ObjectReal
{
	[SyncVar]
	public int elevatorLocation;

	/// <summary>
	/// Awake and RecycleAwake both call this, so a reused instance gets the same settings again: it
	/// cannot be destroyed, it is fireproof and damage does not accumulate.
	/// </summary>
	public void SetVars()
	{
		base.colliderSize = "Wide";
		NetworkdamageAccumulates = false;
		NetworkdamageThreshold = 100;
		cantBeDestroyed = true;
		NetworkfireProof = true;
		customShadow = true;
		importantToClient = true;
	}

	public override void RevertAllVars()
	{
		base.RevertAllVars();
		NetworkelevatorLocation = 0;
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

	protected override void Start()
	{
		base.Start();
		if (gc.serverPlayer)
		{
			// Chunk shape 10 gives the down elevator and shape 11 the up one. Any other shape
			// keeps the current value, which RevertAllVars resets to 0.
			if (startingChunkReal.shape == 10)
			{
				NetworkelevatorLocation = 0;
			}
			else if (startingChunkReal.shape == 11)
			{
				NetworkelevatorLocation = 1;
			}
		}
		// This also runs on clients, where the value came from deserialization. Any value other
		// than 0 registers the elevator as up.
		if (elevatorLocation == 0)
		{
			gc.elevatorDown = this;
		}
		else
		{
			gc.elevatorUp = this;
		}
		if (extraVar == 1)
		{
			objectRealRealName = gc.nameDB.GetName("ElevatorLevelSkip", "Object");
		}
		// With level theme 5, the server spawns a Podium one unit to the right.
		if (gc.levelTheme == 5 && gc.serverPlayer)
		{
			gc.spawnerMain.spawnObjectReal(new Vector3(tr.position.x + 1f, tr.position.y, tr.position.z), null, "Podium");
		}
	}

	public override void Interact(Agent agent)
	{
		base.Interact(agent);
		if (gc.levelType == "Tutorial")
		{
			if (extraVar == 1)
			{
				gc.exitPoint.TryToExit(interactingAgent);
				StopInteraction();
				return;
			}
			if (interactingAgent.statusEffects.hasTrait("CantInteract"))
			{
				interactingAgent.SayDialogue("CantInteract");
			}
			else
			{
				interactingAgent.SayDialogue("ElevatorWontGoDown");
			}
			StopInteraction();
			return;
		}
		// On level 0, extraVar 1 opens a floor menu, extraVar 2 refuses, and any other value opens
		// character selection. In multiplayer the host announces this and forces the selection on
		// clients, while a client asks the host through a command.
		if (gc.sessionDataBig.curLevel == 0)
		{
			if (extraVar == 1)
			{
				ShowScrollingMenu("Floors");
				StopInteraction();
				return;
			}
			if (extraVar == 2)
			{
				if (interactingAgent.statusEffects.hasTrait("CantInteract"))
				{
					interactingAgent.SayDialogue("CantInteract");
				}
				else
				{
					interactingAgent.SayDialogue("ElevatorWontGoDown");
				}
				StopInteraction();
				return;
			}
			gc.mainGUI.ShowCharacterSelect();
			StopInteraction();
			if (gc.multiplayerMode)
			{
				if (gc.serverPlayer)
				{
					gc.playerAgent.objectMult.SendChatAnnouncement("WantsToGo", string.Empty, string.Empty);
					gc.playerAgent.objectMult.CallRpcForceShowCharacterSelect();
				}
				else
				{
					gc.playerAgent.objectMult.CallCmdForceShowCharacterSelect(string.Empty);
				}
			}
		}
		else if (elevatorLocation == 1)
		{
			if (gc.exitPoint.DetermineIfCanExit())
			{
				ShowObjectButtons();
			}
			else
			{
				interactingAgent.SayDialogue("ElevatorWontGoUp");
				StopInteraction();
			}
		}
		else
		{
			if (interactingAgent.statusEffects.hasTrait("CantInteract"))
			{
				interactingAgent.SayDialogue("CantInteract");
			}
			else
			{
				interactingAgent.SayDialogue("ElevatorWontGoDown");
			}
			StopInteraction();
		}
	}

	public override void SetObjectNameDisplay(Agent myAgent)
	{
		if (!(interactingAgent != null))
		{
			return;
		}
		// The text is green LevelClear when the agent cannot take a big quest or has finished it,
		// and orange BigQuestIncomplete otherwise.
		if (!gc.quests.CanHaveBigQuest(interactingAgent.agentName))
		{
			interactingAgent.worldSpaceGUI.objectNameDisplayText.text = "<color=lime>" + gc.nameDB.GetName("LevelClear", "Interface") + "</color>";
			return;
		}
		if (gc.quests.CheckIfBigQuestFinishedElevator(interactingAgent))
		{
			interactingAgent.worldSpaceGUI.objectNameDisplayText.text = "<color=lime>" + gc.nameDB.GetName("LevelClear", "Interface") + "</color>";
			return;
		}
		interactingAgent.worldSpaceGUI.objectNameDisplayText.text = "<color=orange>" + gc.nameDB.GetName("BigQuestIncomplete", "Interface") + "</color>";
	}

	public override void DetermineButtons()
	{
		base.DetermineButtons();
		buttons.Add("ElevatorGoUp");
	}

	public override void PressedButton(string buttonText)
	{
		base.PressedButton(buttonText);
		switch (buttonText)
		{
		case "StartTutorial":
			gc.challenges.Clear();
			gc.SetDailyRunText();
			gc.sessionDataBig.coopMode = false;
			gc.sessionDataBig.fourPlayerMode = false;
			gc.sessionDataBig.threePlayer = false;
			gc.sessionDataBig.newCharacter = "Hobo";
			gc.loadLevel.RestartGame(101);
			break;
		case "ElevatorGoUp":
		{
			// The agent is read before StopInteraction runs, so the exit uses the agent that
			// pressed the button.
			Agent agent = interactingAgent;
			StopInteraction();
			gc.exitPoint.TryToExit(agent);
			agent.mainGUI.invInterface.justPressedInteract = false;
			break;
		}
		default:
			StopInteraction();
			break;
		}
	}

	public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
	{
		base.DamagedObject(damagerObject, damageAmount);
		// A single hit at or above the threshold (100, from SetVars) disables the elevator even
		// though it cannot be destroyed.
		if (damageAmount >= (float)damageThreshold)
		{
			Networkfunctional = false;
		}
	}

	private void UNetVersion()
	{
	}

	public int NetworkelevatorLocation
	{
		get
		{
			return elevatorLocation;
		}
		[param: In]
		set
		{
			// Dirty bit 0x100000 (1048576) marks this field for the next delta written by
			// OnSerialize.
			SetSyncVar(value, ref elevatorLocation, 1048576u);
		}
	}

	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		bool flag = default(bool);
		bool result = base.OnSerialize(writer, forceAll);
		// A full send writes the value with no mask. A delta writes the dirty mask and then the
		// value only if its bit is set, or only the mask when nothing changed. OnDeserialize reads
		// in the same order.
		if (forceAll)
		{
			writer.WritePackedUInt32((uint)elevatorLocation);
			return true;
		}
		flag = false;
		if ((base.syncVarDirtyBits & 0x100000) != 0)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.WritePackedUInt32((uint)elevatorLocation);
		}
		if (!flag)
		{
			writer.WritePackedUInt32(base.syncVarDirtyBits);
		}
		return flag || result;
	}

	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
		if (initialState)
		{
			elevatorLocation = (int)reader.ReadPackedUInt32();
			return;
		}
		int num = (int)reader.ReadPackedUInt32();
		if ((num & 0x100000) != 0)
		{
			elevatorLocation = (int)reader.ReadPackedUInt32();
		}
	}
}
