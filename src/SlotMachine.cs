/*
 * Runs a coin-operated gambling machine: a nearby agent pays a stake of 5, 20 or 50 and may win
 * double back from the machine's own money, while a far interaction offers a one-time hack that
 * raises the win chance. Client calls send action names to the server, which applies them in
 * ObjectAction. A play counter shared by all slot machines counts plays. When it reaches a
 * randomly chosen limit, every slot machine is made non-functional. The odds bonus is a synced
 * field sent with dirty bit 0x100000.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;

public class SlotMachine : ObjectReal
{
	/// <summary>
	/// Static, so plays on any slot machine count toward one shared total.
	/// </summary>
	private static int numPlays = 0;

	private static int numPlaysPossible = 0;

	[SyncVar]
	private int advantage;

	/// <summary>
	/// Called from both Awake and RecycleAwake, so pooled machines get the same settings as new
	/// ones.
	/// </summary>
	public void SetVars()
	{
		shiftTowardWalls = true;
		faceAwayFromWalls = true;
		fourDirection = true;
		NetworkdamageThreshold = 30;
		Networkhackable = true;
		pickUppable = true;
		customShadow = true;
		electronic = true;
	}

	public override void RevertAllVars()
	{
		base.RevertAllVars();
		numPlays = 0;
		numPlaysPossible = 0;
		Networkadvantage = 0;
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

	/// <summary>
	/// Each machine that starts resets the shared counter and rolls a new shared limit of 7 to 10,
	/// since Random.Range with ints excludes 11.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		numPlays = 0;
		numPlaysPossible = Random.Range(7, 11);
	}

	public override void Interact(Agent agent)
	{
		base.Interact(agent);
		if (!isBroken())
		{
			ShowObjectButtons();
		}
	}

	public override void InteractFar(Agent agent)
	{
		base.InteractFar(agent);
		if (!isBroken())
		{
			// Far interaction runs a 2 second "Hacking" operation; FinishedOperating then shows
			// the buttons for a far interaction.
			base.StartCoroutine(Operating(interactingAgent, interactingAgent.interactingUsingItem, 2f, false, "Hacking"));
		}
	}

	public override void MakeNonFunctional(PlayfieldObject damagerObject)
	{
		base.MakeNonFunctional(damagerObject);
		if (functional)
		{
			Networkfunctional = false;
			DestroyLightReal();
		}
	}

	public override void FinishedOperating()
	{
		if (interactingAgent.interactionHelper.interactingFar)
		{
			ShowObjectButtons();
		}
	}

	/// <summary>
	/// Far interactions get only the hack button, with no price added; near ones get three play
	/// buttons with prices matching their stakes.
	/// </summary>
	public override void DetermineButtons()
	{
		base.DetermineButtons();
		if (interactingAgent.interactionHelper.interactingFar)
		{
			buttons.Add("IncreaseSlotMachineOdds");
			return;
		}
		buttons.Add("Play5");
		buttonPrices.Add(5);
		buttons.Add("Play20");
		buttonPrices.Add(20);
		buttons.Add("Play50");
		buttonPrices.Add(50);
	}

	public override void PressedButton(string buttonText, int buttonPrice)
	{
		base.PressedButton(buttonText, buttonPrice);
		switch (buttonText)
		{
			case "Play5":
				Gamble(5);
				break;
			case "Play20":
				Gamble(20);
				break;
			case "Play50":
				Gamble(50);
				break;
			case "IncreaseSlotMachineOdds":
				IncreaseSlotMachineOdds();
				StopInteraction();
				break;
			default:
				StopInteraction();
				break;
		}
	}

	/// <summary>
	/// Server side of the requests that clients send by action name. The flag is cleared after
	/// every call, whether or not the action ran.
	/// </summary>
	public override void ObjectAction(string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject)
	{
		base.ObjectAction(myAction, extraString, extraFloat, causerAgent, extraObject);
		if (!noMoreObjectActions && myAction != null)
		{
			if (!(myAction == "IncreaseSlotMachineOdds"))
			{
				if (!(myAction == "MakeAllMachinesNonFunctional"))
				{
					if (myAction == "IncreaseNumPlays")
					{
						IncreaseNumPlays();
					}
				}
				else
				{
					MakeAllMachinesNonFunctional();
				}
			}
			else
			{
				IncreaseSlotMachineOdds();
			}
		}
		noMoreObjectActions = false;
	}

	public void IncreaseSlotMachineOdds()
	{
		if (gc.serverPlayer)
		{
			// Sets the bonus to 15 and turns off hackability, so the hack can be applied only
			// once; the bonus is never added to on repeat calls.
			Networkadvantage = 15;
			Networkhackable = false;
		}
		else
		{
			interactingAgent.objectMult.ObjectAction(objectNetID, "IncreaseSlotMachineOdds");
		}
	}

	public void IncreaseNumPlays()
	{
		if (gc.serverPlayer)
		{
			numPlays++;
			if (numPlays >= numPlaysPossible)
			{
				// Uses >= so the machines still shut down if the limit was lowered below the
				// current count.
				MakeAllMachinesNonFunctional();
			}
		}
		else
		{
			interactingAgent.objectMult.ObjectAction(objectNetID, "IncreaseNumPlays");
		}
	}

	public void MakeAllMachinesNonFunctional()
	{
		if (gc.serverPlayer)
		{
			for (int i = 0; i < gc.objectRealList.Count; i++)
			{
				ObjectReal objectReal = gc.objectRealList[i];
				if (objectReal.objectName == "SlotMachine")
				{
					objectReal.MakeNonFunctional(null);
				}
			}
		}
		else
		{
			// A client disables its own copy at once, then asks the server to disable every slot
			// machine.
			Networkfunctional = false;
			interactingAgent.objectMult.ObjectAction(objectNetID, "MakeAllMachinesNonFunctional");
		}
	}

	/// <summary>
	/// The stake goes into the machine's money first, so a win is paid from it. Win chance is 48
	/// plus the bonus, capped at 72, then adjusted by the agent's luck; with the hack bonus of 15
	/// it is 63 before luck.
	/// </summary>
	public void Gamble(int gambleAmt)
	{
		if (!moneySuccess(gambleAmt))
		{
			StopInteraction();
			return;
		}
		IncreaseNumPlays();
		objectInvDatabase.money.invItemCount += gambleAmt;
		int num = 48;
		num += advantage;
		if (num > 72)
		{
			num = 72;
		}
		num = interactingAgent.DetermineLuck(num, "SlotMachine", true);
		if (gc.percentChance(num))
		{
			interactingAgent.inventory.AddItem("Money", gambleAmt * 2);
			objectInvDatabase.SubtractFromItemCount(objectInvDatabase.money, gambleAmt * 2);
			interactingAgent.SayDialogue("SlotMachineWon");
			PlayAnim("MachineOperate", interactingAgent);
			gc.audioHandler.Play(this, "Win");
			StopInteraction();
		}
		else
		{
			interactingAgent.SayDialogue("SlotMachineLost");
			gc.audioHandler.Play(this, "Fail");
			StopInteraction();
		}
	}

	public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
	{
		base.DamagedObject(damagerObject, damageAmount);
		if ((float)damageThreshold <= damageAmount)
		{
			DestroyMe(damagerObject);
		}
	}

	private void UNetVersion()
	{
	}

	public int Networkadvantage
	{
		get
		{
			return advantage;
		}
		[param: In]
		set
		{
			SetSyncVar(value, ref advantage, 1048576u);
		}
	}

	/// <summary>
	/// With forceAll only the bonus is written. Otherwise the dirty mask is always written,
	/// followed by the bonus only when bit 0x100000 is set; OnDeserialize reads the data back in
	/// the same order.
	/// </summary>
	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		bool result = base.OnSerialize(writer, forceAll);
		if (forceAll)
		{
			writer.WritePackedUInt32((uint)advantage);
			return true;
		}
		bool flag = false;
		if ((base.syncVarDirtyBits & 0x100000) != 0)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.WritePackedUInt32((uint)advantage);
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
			advantage = (int)reader.ReadPackedUInt32();
			return;
		}
		int num = (int)reader.ReadPackedUInt32();
		if ((num & 0x100000) != 0)
		{
			advantage = (int)reader.ReadPackedUInt32();
		}
	}
}
