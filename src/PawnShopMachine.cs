/*
 * Runs a machine that buys items from an agent for money, with a hack that raises what it pays. A
 * near interaction offers the item-selling prompt, and the chosen item comes back through
 * UseItemOnObject, which prices it, swaps it for a Money item and plays feedback. A far
 * interaction runs a two-second operation; when it finishes, FinishedOperating shows buttons whose
 * list includes the price-increase action. Pressing it sets the synced hacked flag on the server
 * player, or a client forwards the same action name, which ObjectAction handles.
 */
using UnityEngine;
using UnityEngine.Networking;

public class PawnShopMachine : ObjectReal
{
	/// <summary>
	/// Synced between players; 1 makes sales pay half again as much, and RevertAllVars resets it to
	/// 0 so a recycled machine starts unhacked.
	/// </summary>
	[SyncVar] public int hacked;

	public PawnShopMachine ()
	{
	}

	public void SetVars ()
	{
		shiftTowardWalls = true;
		faceAwayFromWalls = true;
		fourDirection = true;
		shiftAmountEW = 0.2f;
		shiftAmountN = 0.36f;
		damageThreshold = 15;
		hackable = true;
		pickUppable = true;
		customShadow = true;
		electronic = true;
	}

	public override void RevertAllVars ()
	{
		base.RevertAllVars ();

		hacked = 0;
	}

	protected override void Awake ()
	{
		base.Awake ();

		SetVars ();
	}

	public override void RecycleAwake ()
	{
		base.RecycleAwake ();

		SetVars ();
	}

	protected override void Start ()
	{
		base.Start ();

		MinimapDisplay ();
	}

	public override void Interact (Agent agent)
	{
		base.Interact (agent);

		if (!isBroken())
		{
			ShowUseOn ("SellItem");
		}
	}

	public override void InteractFar (Agent agent)
	{
		base.InteractFar (agent);

		if (!isBroken())
		{
			StartCoroutine (Operating (interactingAgent, interactingAgent.interactingUsingItem, 2f, false, "Hacking"));
		}
	}

	public override void MakeNonFunctional (PlayfieldObject damagerObject)
	{
		base.MakeNonFunctional (damagerObject);

		// The functional guard means the light is torn down only on the first call.
		if (functional)
		{
			functional = false;

			DestroyLightReal ();
		}
	}

	public override void FinishedOperating ()
	{
		if (interactingAgent.interactionHelper.interactingFar)
		{
			ShowObjectButtons ();
		}
	}

	public override void DetermineButtons ()
	{
		base.DetermineButtons ();

		buttons.Add ("IncreasePawnShopMachinePrices");
	}

	public override void PressedButton (string buttonText, int buttonPrice)
	{
		base.PressedButton (buttonText, buttonPrice);

		switch (buttonText)
		{
		case "IncreasePawnShopMachinePrices":
			IncreasePawnShopMachinePrices ();
			StopInteraction ();
			break;
		default:
			StopInteraction ();
			break;
		}
	}

	public override void ObjectAction(string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject)
	{
		base.ObjectAction (myAction, extraString, extraFloat, causerAgent, extraObject);

		// The flag is cleared after every call, so it can only suppress handling of the current
		// action.
		if (!noMoreObjectActions)
		{
			switch (myAction)
			{
			case "IncreasePawnShopMachinePrices":
				IncreasePawnShopMachinePrices();
				break;
			}
		}

		noMoreObjectActions = false;
	}

	public void IncreasePawnShopMachinePrices()
	{
		// Only the server player writes the synced flag and blocks further hacking; a client sends
		// the action by net ID through objectMult instead.
		if (gc.serverPlayer)
		{
			hacked = 1;
			hackable = false;
		}
		else
		{
			interactingAgent.objectMult.ObjectAction (objectNetID, "IncreasePawnShopMachinePrices");
		}
	}

	public override void DamagedObject (PlayfieldObject damagerObject, float damageAmount)
	{
		base.DamagedObject (damagerObject, damageAmount);

		if (damageAmount >= damageThreshold)
		{
			DestroyMe (damagerObject);
		}
	}

	public override bool UseItemOnObject (InvItem item, int slotNum, string combineType, string useOnType)
	{
		// Quest items, money, zero-value items and items the agent can't drop return false; any
		// other item returns true, even when no sale happens.
		if (!item.questItem && item.invItemName != "Money" && item.itemValue != 0 && !item.CantDrop(interactingAgent))
		{
			if (combineType == "Combine")
			{
				int moneySelling = determineMoneyCostSelling(item, item.itemValue, "PawnShopMachine");

				if (hacked == 1)
				{
					// The boosted price is truncated to an integer: a base price of 33 becomes
					// 49.5 and then 49.
					moneySelling = (int)((float)moneySelling * 1.5f);
				}

				InvItem moneyItem = new InvItem();
				moneyItem.invItemName = "Money";
				moneyItem.invItemCount = moneySelling;
				moneyItem.ItemSetup (true);

				// With no free slot for the money, the item is kept and the agent gets the
				// full-inventory response.
				if (!interactingAgent.inventory.hasEmptySlotForItem(moneyItem))
				{
					interactingAgent.inventory.PlayerFullResponse(interactingAgent);
				}
				else
				{
					// Armor and non-thrown weapons are removed whole; other items lose one from
					// their count.
					if (item.isArmor || item.isArmorHead || (item.isWeapon && item.itemType != "WeaponThrown"))
					{
						interactingAgent.inventory.DestroyItem (item);
					}
					else
					{
						interactingAgent.inventory.SubtractFromItemCount (item, 1);
					}

					interactingAgent.inventory.AddItem (moneyItem);

					gc.audioHandler.Play (interactingAgent, "SellItem");
					interactingAgent.SayDialogue ("PawnShopMachineItem");
					PlayAnim ("MachineOperate", interactingAgent);
				}
			}

			return true;
		}
		else
		{
			return false;
		}
	}
}
