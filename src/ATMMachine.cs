/*
 * An ATM that offers two sets of actions. At close range it can store or retrieve one item, pay
 * off debt, withdraw an investment at the current stock value and put money toward a home quest; a
 * far, hacking interaction makes it spit out cash. Start waits for the game to finish loading
 * before filling the machine's own inventory. Near actions go from DetermineButtons to
 * PressedButton to a handler. Effects with a "2" step run on the server, while a client speaks its
 * dialogue locally and sends the same action name through objectMult, which ObjectAction routes
 * back to that method. A hit of at least damageThreshold destroys the machine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ATMMachine : ObjectReal
{
	public ATMMachine()
	{
	}

	/// <summary>
	/// Awake and RecycleAwake both call this, so a reused machine gets the same wall offsets and
	/// flags as a new one.
	/// </summary>
	public void SetVars()
	{
		this.shiftTowardWalls = true;
		this.faceAwayFromWalls = true;
		this.fourDirection = true;
		this.shiftAmountEW = 0.2f;
		this.shiftAmountN = 0.36f;
		this.NetworkdamageThreshold = 30;
		this.Networkhackable = true;
		this.pickUppable = true;
		this.customShadow = true;
		this.electronic = true;
		this.noStrikesIfDestroyed = true;
	}

	public override void RevertAllVars()
	{
		base.RevertAllVars();
	}

	protected override void Awake()
	{
		base.Awake();
		this.SetVars();
		// This child's database holds the stored item that RetrieveStoredItem shows and that
		// UseItemOnObject replaces.
		this.specialInvDatabase = this.tr.Find("SpecialInventory").GetComponent<InvDatabase>();
	}

	public override void RecycleAwake()
	{
		base.RecycleAwake();
		this.SetVars();
		// On reuse the child inventory is re-initialized together with the flags.
		this.specialInvDatabase.RecycleAwake();
		this.specialInvDatabase.RecycleStart();
	}

	protected override void Start()
	{
		base.Start();
		base.StartCoroutine(this.FillWhenPossible());
		this.MinimapDisplay();
	}

	private IEnumerator FillWhenPossible()
	{
		// Polls once per frame until loading is done, then waits one more frame before filling the
		// inventory.
		while (!this.gc.loadComplete)
		{
			yield return null;
		}
		yield return null;
		this.specialInvDatabase.FillSpecialInv();
		yield break;
	}

	public override void Interact(Agent agent)
	{
		base.Interact(agent);
		if (!this.isBroken())
		{
			this.ShowObjectButtons();
		}
	}

	public override void InteractFar(Agent agent)
	{
		base.InteractFar(agent);
		if (!this.isBroken())
		{
			// Far interaction runs a 2-second "Hacking" operation; FinishedOperating then shows
			// buttons, and for far interaction DetermineButtons offers only SpitOutMoney.
			base.StartCoroutine(this.Operating(this.interactingAgent, this.interactingAgent.interactingUsingItem, 2f, false, "Hacking"));
		}
	}

	public override void MakeNonFunctional(PlayfieldObject damagerObject)
	{
		base.MakeNonFunctional(damagerObject);
		// Acts only while still marked functional, so a second call does not repeat the light
		// removal.
		if (this.functional)
		{
			this.Networkfunctional = false;
			this.DestroyLightReal();
		}
	}

	public override void FinishedOperating()
	{
		if (this.interactingAgent.interactionHelper.interactingFar)
		{
			this.ShowObjectButtons();
		}
	}

	public override void DetermineButtons()
	{
		base.DetermineButtons();
		if (this.interactingAgent.interactionHelper.interactingFar)
		{
			// Far interaction adds no price or extra entry, unlike every near button below, which
			// adds all three in step.
			this.buttons.Add("SpitOutMoney");
		}
		else
		{
			if (!this.gc.challenges.Contains("Sandbox"))
			{
				this.buttons.Add("StoreItem");
				this.buttonPrices.Add(0);
				this.buttonsExtra.Add(string.Empty);
			}
			// Slot 0 holds the stored item; a name that is empty or null both mean nothing is
			// stored.
			if (this.specialInvDatabase.InvItemList[0].invItemName != string.Empty && this.specialInvDatabase.InvItemList[0].invItemName != null)
			{
				this.buttons.Add("RetrieveStoredItem");
				this.buttonPrices.Add(0);
				this.buttonsExtra.Add(string.Empty);
			}
			if (this.interactingAgent.statusEffects.hasStatusEffect("InDebt") || this.interactingAgent.statusEffects.hasStatusEffect("InDebt2") || this.interactingAgent.statusEffects.hasStatusEffect("InDebt3"))
			{
				this.buttons.Add("PayBackDebt");
				// The button price is the full current debt, the same amount PayBackDebt charges.
				this.buttonPrices.Add(this.interactingAgent.CalculateDebt());
				this.buttonsExtra.Add(string.Empty);
			}
			if (this.gc.sessionData.investment[this.interactingAgent.isPlayer] != 0)
			{
				this.buttons.Add("WithdrawInvestment");
				this.buttonPrices.Add(0);
				this.buttonsExtra.Add(" - $" + this.gc.FindStockMoney(this.gc.sessionData.investment[this.interactingAgent.isPlayer]));
				// The stock price is printed with two decimals, so 3.5 shows as "$3.50".
				this.gc.spawnerMain.SpawnTalkText(this, this.gc.nameDB.GetName("NA_StockPrice", "Dialogue") + ": $" + this.gc.sessionData.stockPrice.ToString("F2") + " " + this.gc.nameDB.GetName("ATMBeep", "Dialogue"), false);
			}
			if (this.interactingAgent.bigQuest == "Hobo")
			{
				this.buttons.Add("PutMoneyTowardHome");
				this.buttonPrices.Add(this.determineMoneyCost("PutMoneyTowardHome"));
				this.buttonsExtra.Add(string.Empty);
			}
		}
	}

	public override void PressedButton(string buttonText, int buttonPrice)
	{
		base.PressedButton(buttonText, buttonPrice);
		// StoreItem leaves the interaction open so the player can pick an item, which then reaches
		// UseItemOnObject; RetrieveStoredItem opens the stored inventory; the other listed actions
		// end the interaction after running.
		switch (buttonText)
		{
		case "StoreItem":
			this.ShowUseOn("StoreItem");
			this.Say("ATMInstruction");
			break;
		case "RetrieveStoredItem":
			this.ShowNPCChest();
			break;
		case "PayBackDebt":
			this.PayBackDebt();
			this.StopInteraction();
			break;
		case "WithdrawInvestment":
			this.WithdrawInvestment();
			this.StopInteraction();
			break;
		case "FundResearch":
			this.FundResearch();
			this.StopInteraction();
			break;
		case "PutMoneyTowardHome":
			this.PutMoneyTowardHome();
			this.StopInteraction();
			break;
		case "SpitOutMoney":
			this.SpitOutMoney();
			this.StopInteraction();
			break;
		default:
			this.StopInteraction();
			break;
		}
	}

	public override void ObjectAction(string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject)
	{
		base.ObjectAction(myAction, extraString, extraFloat, causerAgent, extraObject);
		// The noMoreObjectActions flag skips dispatch for one call and is cleared afterwards in
		// every case.
		if (!this.noMoreObjectActions)
		{
			if (myAction != null)
			{
				// Only the names sent by clients are handled here: the three "2" steps and
				// SpitOutMoney.
				if (!(myAction == "PayBackDebt2"))
				{
					if (!(myAction == "FundResearch2"))
					{
						if (!(myAction == "PutMoneyTowardHome2"))
						{
							if (myAction == "SpitOutMoney")
							{
								this.SpitOutMoney();
							}
						}
						else
						{
							this.PutMoneyTowardHome2();
						}
					}
					else
					{
						this.FundResearch2();
					}
				}
				else
				{
					this.PayBackDebt2();
				}
			}
		}
		this.noMoreObjectActions = false;
	}

	public void PayBackDebt()
	{
		// If the charge fails, nothing changes; if it succeeds, all three debt levels and this
		// player's stored debt amount are cleared.
		if (!this.moneySuccess(this.interactingAgent.CalculateDebt()))
		{
			this.StopInteraction();
		}
		else
		{
			this.interactingAgent.statusEffects.RemoveStatusEffect("InDebt");
			this.interactingAgent.statusEffects.RemoveStatusEffect("InDebt2");
			this.interactingAgent.statusEffects.RemoveStatusEffect("InDebt3");
			this.gc.sessionData.debtAmount[this.interactingAgent.isPlayer - 1] = 0;
			this.PlayAnim("MachineOperate", this.interactingAgent);
			this.PayBackDebt2();
		}
	}

	public void PayBackDebt2()
	{
		if (this.interactingAgent.gc.serverPlayer)
		{
			// A positive gangStalking value names a gang, and every agent in that gang vanishes.
			if (this.interactingAgent.gangStalking > 0)
			{
				for (int i = 0; i < this.gc.agentList.Count; i++)
				{
					if (this.gc.agentList[i].gang == this.interactingAgent.gangStalking)
					{
						this.gc.agentList[i].statusEffects.Vanish();
					}
				}
			}
			if (this.interactingAgent.localPlayer)
			{
				this.interactingAgent.SayDialogue("PaidDebtSelf");
			}
		}
		else
		{
			// The client only speaks the dialogue and forwards the action; the gang removal
			// happens when the server runs this method.
			this.interactingAgent.SayDialogue("PaidDebtSelf");
			this.interactingAgent.objectMult.ObjectAction(this.objectNetID, "PayBackDebt2");
		}
	}

	public void WithdrawInvestment()
	{
		InvItem invItem = new InvItem();
		invItem.invItemName = "Money";
		invItem.ItemSetup(true);
		// The payout is the investment converted at the current stock value.
		invItem.invItemCount = this.gc.FindStockMoney(this.gc.sessionData.investment[this.interactingAgent.isPlayer]);
		if (!this.interactingAgent.inventory.hasEmptySlotForItem(invItem))
		{
			this.interactingAgent.inventory.PlayerFullResponse(this.interactingAgent);
		}
		else
		{
			// The investment is zeroed only after the slot check, so a full inventory leaves it
			// untouched.
			this.gc.sessionData.investment[this.interactingAgent.isPlayer] = 0;
			this.interactingAgent.inventory.AddItem(invItem);
		}
	}

	public void FundResearch()
	{
		if (!this.moneySuccess(this.determineMoneyCost("FundResearch")))
		{
			this.StopInteraction();
		}
		else
		{
			this.PlayAnim("MachineOperate", this.interactingAgent);
			this.FundResearch2();
		}
	}

	public void FundResearch2()
	{
		if (this.interactingAgent.gc.serverPlayer)
		{
			this.gc.quests.AddBigQuestPoints(this.interactingAgent, "FundResearch");
			if (this.interactingAgent.localPlayer)
			{
				this.interactingAgent.SayDialogue("FundedResearchSelf");
			}
		}
		else
		{
			this.interactingAgent.SayDialogue("FundedResearchSelf");
			this.interactingAgent.objectMult.ObjectAction(this.objectNetID, "FundResearch2");
		}
	}

	public void PutMoneyTowardHome()
	{
		// At 100 or more, the contribution is refused before any money is charged.
		if (this.interactingAgent.objectMultExtraVars.bigQuestObjectCount >= 100)
		{
			this.interactingAgent.SayDialogue("CantPutMoreMoneyTowardHome");
		}
		else if (!this.moneySuccess(this.determineMoneyCost("PutMoneyTowardHome")))
		{
			this.StopInteraction();
		}
		else
		{
			this.PlayAnim("MachineOperate", this.interactingAgent);
			this.PutMoneyTowardHome2();
		}
	}

	public void PutMoneyTowardHome2()
	{
		if (this.interactingAgent.gc.serverPlayer)
		{
			this.gc.quests.AddBigQuestPoints(this.interactingAgent, "PutMoneyTowardHome");
			if (this.interactingAgent.localPlayer)
			{
				this.interactingAgent.SayDialogue("PutMoneyTowardHomeSelf");
			}
		}
		else
		{
			this.interactingAgent.SayDialogue("PutMoneyTowardHomeSelf");
			this.interactingAgent.objectMult.ObjectAction(this.objectNetID, "PutMoneyTowardHome2");
		}
	}

	public override bool UseItemOnObject(InvItem item, int slotNum, string combineType, string useOnType)
	{
		// Quest items, money, zero-value items, items the agent can't drop and syringes are
		// rejected; other items return true for any non-"Combine" call without being stored.
		if (!item.questItem && item.invItemName != "Money" && item.itemValue != 0 && !item.CantDrop(this.interactingAgent) && item.invItemName != "Syringe")
		{
			if (combineType == "Combine")
			{
				if (this.moneySuccess(this.determineMoneyCostSelling(item, item.itemValue, "ATMMachine")))
				{
					this.interactingAgent.inventory.DestroyItem(item);
					this.gc.audioHandler.Play(this.interactingAgent, "SellItem");
					// The item is saved as a light copy in session data and saved with the unlock
					// data.
					this.gc.sessionDataBig.storedItem = this.gc.saveGame.GetItemLight(item);
					// The machine is emptied before the item is added, so it holds at most one
					// stored item and a new one replaces the old.
					this.specialInvDatabase.ClearInventory(false);
					this.specialInvDatabase.AddItem(item);
					this.gc.unlocks.SaveUnlockData();
					this.Say("ATMItemStored");
					this.PlayAnim("MachineOperate", this.interactingAgent);
					this.StopInteraction();
					return true;
				}
				return false;
			}
			return true;
		}
		return false;
	}

	public void SpitOutMoney()
	{
		if (this.interactingAgent.gc.serverPlayer)
		{
			// Hackable is turned off on both branches, so the machine can't be hacked for cash a
			// second time.
			this.Networkhackable = false;
			InvItem invItem = new InvItem();
			invItem.invItemName = "Money";
			invItem.ItemSetup(false);
			// Random.Range with integers excludes the upper bound, giving 10 to 40 money.
			invItem.invItemCount = UnityEngine.Random.Range(10, 41);
			Vector3 position = this.tr.position;
			string text = this.direction;
			// The cash lands 0.16 units to the side the machine faces, e.g. "E" adds 0.16 to x; a
			// null or unknown direction drops it at the machine's own position.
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
								position = new Vector3(this.tr.position.x - 0.16f, this.tr.position.y, this.tr.position.z);
							}
						}
						else
						{
							position = new Vector3(this.tr.position.x + 0.16f, this.tr.position.y, this.tr.position.z);
						}
					}
					else
					{
						position = new Vector3(this.tr.position.x, this.tr.position.y - 0.16f, this.tr.position.z);
					}
				}
				else
				{
					position = new Vector3(this.tr.position.x, this.tr.position.y + 0.16f, this.tr.position.z);
				}
			}
			Item item = this.gc.spawnerMain.SpillItem(position, invItem);
			item.startingOwner = 888;
		}
		else
		{
			this.Networkhackable = false;
			// Clients only forward the request; the server spawns the money.
			this.interactingAgent.objectMult.ObjectAction(this.objectNetID, "SpitOutMoney");
		}
	}

	public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
	{
		base.DamagedObject(damagerObject, damageAmount);
		// One hit of at least damageThreshold destroys the machine outright, on top of the base
		// damage handling.
		if (damageAmount >= this.damageThreshold)
		{
			this.DestroyMe(damagerObject);
		}
	}
}
