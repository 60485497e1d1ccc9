/*
 * Runs a wall-mounted machine that refills projectile weapons for money and can be hacked from a
 * distance to set a networked `hacked` value. A close interaction first checks the agent's
 * inventory for any projectile weapon before offering a refill. A far interaction runs a
 * two-second hacking operation and then offers price reduction. Only the server writes `hacked`,
 * and clients send the request as an object action instead. South-facing dispensers switch between
 * two sprites every 0.2 seconds, driven by `ObjectUpdate`.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class AmmoDispenser : ObjectReal
{
	/// <summary>
	/// Kept in sync with clients through `Networkhacked`. It is 0 after a reset and is set to 1 by
	/// `ReduceAmmoPrices` on the server.
	/// </summary>
	[SyncVar]
	public int hacked;

	public bool doAnimate;
	public int animateSpriteID;
	public int animateSpriteID2;
	/// <summary>
	/// Seconds until the next sprite swap. `AnimationSequence` counts it down and sets it back to
	/// 0.2.
	/// </summary>
	private float animationCountdown;
	/// <summary>
	/// Either 0 or 1, telling which of the two animation sprites is showing.
	/// </summary>
	private int animationFrame;

	/// <summary>
	/// Called from both `Awake` and `RecycleAwake`, so pooled objects get the same setup as new
	/// ones.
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
		this.animates = true;
		this.hasUpdate = true;
	}

	public override void RevertAllVars()
	{
		base.RevertAllVars();
		this.Networkhacked = 0;
		this.doAnimate = false;
		this.animateSpriteID = 0;
		this.animateSpriteID2 = 0;
	}

	protected override void Awake()
	{
		base.Awake();
		this.SetVars();
	}

	public override void RecycleAwake()
	{
		base.RecycleAwake();
		this.SetVars();
	}

	protected override void Start()
	{
		base.Start();
		this.MinimapDisplay();
		base.StartCoroutine(this.SetAnimationFrames());
	}

	/// <summary>
	/// Waits one frame at a time until a direction is assigned, because the sprite choice depends
	/// on it. Only "S" turns animation on, so other directions keep `doAnimate` false.
	/// </summary>
	private IEnumerator SetAnimationFrames()
	{
		while (this.direction == string.Empty)
		{
			yield return null;
		}
		if (this.direction == "S")
		{
			this.doAnimate = true;
			this.animateSpriteID = this.spr.GetSpriteIdByName("AmmoDispenser");
			this.animateSpriteID2 = this.spr.GetSpriteIdByName("AmmoDispenser2");
		}
		yield break;
	}

	public override void Interact(Agent agent)
	{
		base.Interact(agent);
		if (!this.isBroken())
		{
			bool flag = false;
			// Scans the whole inventory rather than just the equipped weapon. Any single
			// projectile weapon is enough to show the buttons.
			for (int i = 0; i < this.interactingAgent.inventory.InvItemList.Count; i++)
			{
				if (this.interactingAgent.inventory.InvItemList[i].itemType == "WeaponProjectile")
				{
					flag = true;
					break;
				}
			}
			if (flag)
			{
				this.ShowObjectButtons();
			}
			else
			{
				this.interactingAgent.SayDialogue("CantUseAmmoDispenser");
				this.StopInteraction();
			}
		}
	}

	public override void MakeNonFunctional(PlayfieldObject damagerObject)
	{
		base.MakeNonFunctional(damagerObject);
		// Only acts while the dispenser is still functional, so the light is destroyed once.
		if (this.functional)
		{
			this.Networkfunctional = false;
			this.DestroyLightReal();
		}
	}

	public override void InteractFar(Agent agent)
	{
		base.InteractFar(agent);
		if (!this.isBroken())
		{
			// When the operation finishes, `FinishedOperating` shows the buttons if the agent is
			// still interacting from afar.
			base.StartCoroutine(this.Operating(this.interactingAgent, this.interactingAgent.interactingUsingItem, 2f, false, "Hacking"));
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
		// A far interaction offers only price reduction, and a close one offers only the refill.
		if (this.interactingAgent.interactionHelper.interactingFar)
		{
			this.buttons.Add("ReduceAmmoPrices");
		}
		else
		{
			this.buttons.Add("RefillGun");
		}
	}

	public override void PressedButton(string buttonText, int buttonPrice)
	{
		base.PressedButton(buttonText, buttonPrice);
		if (buttonText != null)
		{
			if (buttonText == "RefillGun")
			{
				// Opens item selection, and the chosen item is then handled by `UseItemOnObject`.
				this.ShowUseOn("RefillGun");
				return;
			}
			if (buttonText == "ReduceAmmoPrices")
			{
				this.ReduceAmmoPrices();
				this.StopInteraction();
				return;
			}
		}
		// A null or unrecognised button just ends the interaction.
		this.StopInteraction();
	}

	public override void ObjectAction(string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject)
	{
		base.ObjectAction(myAction, extraString, extraFloat, causerAgent, extraObject);
		// A set `noMoreObjectActions` skips handling once. It is cleared afterwards so the next
		// action is processed.
		if (!this.noMoreObjectActions && myAction != null && myAction == "ReduceAmmoPrices")
		{
			this.ReduceAmmoPrices();
		}
		this.noMoreObjectActions = false;
	}

	public void ReduceAmmoPrices()
	{
		// The server writes the synced state directly, while a client asks the server to run the
		// same action through `ObjectAction`.
		if (this.gc.serverPlayer)
		{
			this.Networkhacked = 1;
			this.Networkhackable = false;
		}
		else
		{
			this.interactingAgent.objectMult.ObjectAction(this.objectNetID, "ReduceAmmoPrices");
		}
	}

	public void RefillGun(int buttonPrice)
	{
		InvItem equippedWeapon = this.interactingAgent.inventory.equippedWeapon;
		// An unarmed agent or one holding a non-projectile weapon is turned away before any money
		// is taken.
		if (equippedWeapon.invItemName == "Fist" || equippedWeapon.itemType != "WeaponProjectile")
		{
			this.interactingAgent.SayDialogue("AmmoDispenserEquip");
			this.StopInteraction();
		}
		else if (equippedWeapon.invItemCount == equippedWeapon.maxAmmo)
		{
			this.interactingAgent.SayDialogue("AmmoDispenserFull");
			this.StopInteraction();
		}
		else
		{
			// If payment fails, the interaction ends and the ammo count is left unchanged.
			if (!this.moneySuccess(buttonPrice))
			{
				this.StopInteraction();
				return;
			}
			equippedWeapon.invItemCount = equippedWeapon.maxAmmo;
			this.interactingAgent.SayDialogue("AmmoDispenserFilled");
			this.StopInteraction();
		}
	}

	public override bool UseItemOnObject(InvItem item, int slotNum, string combineType, string useOnType)
	{
		// Returns true for every refillable projectile weapon, even when it is full or payment
		// fails, so the item counts as handled. Any other item returns false.
		if (item.itemType == "WeaponProjectile" && !item.noRefills)
		{
			if (combineType == "Combine")
			{
				// Gives the value of the ammo still loaded. For example, 6 of 12 rounds with an
				// `itemValue` of 40 gives 20, so 40−20 = 20 goes to `determineMoneyCost`, and the
				// result is clamped to 0..9999.
				float num = ((float)item.invItemCount / (float)item.maxAmmo) * item.itemValue;
				if (item.invItemCount == item.maxAmmo)
				{
					this.interactingAgent.SayDialogue("AmmoDispenserFull");
					this.gc.audioHandler.Play(this, "CantDo");
				}
				else
				{
					int moneyAmount = Mathf.Clamp(this.determineMoneyCost((int)(item.itemValue - num), "AmmoDispenser"), 0, 9999);
					if (this.moneySuccess(moneyAmount))
					{
						item.invItemCount = item.maxAmmo;
						this.interactingAgent.SayDialogue("AmmoDispenserFilled");
						this.PlayAnim("MachineOperate", this.interactingAgent);
					}
				}
			}
			return true;
		}
		return false;
	}

	public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
	{
		base.DamagedObject(damagerObject, damageAmount);
		// A single hit at or above the threshold, set to 30 in `SetVars`, destroys the dispenser
		// outright.
		if (damageAmount >= this.damageThreshold)
		{
			this.DestroyMe(damagerObject);
		}
	}

	public void AnimationSequence()
	{
		// Animates only while on camera, in its original spot, with its shadow spawned and not
		// being destroyed.
		if (!this.destroying && this.activeObject && !this.notInOriginalLocation && this.spawnedShadow && this.onCamera)
		{
			this.animationCountdown -= Time.deltaTime;
			if (this.animationCountdown <= 0f)
			{
				// A non-functional dispenser always falls to the else branch and stays on the
				// first sprite.
				if (this.animationFrame == 0 && this.functional)
				{
					this.ChangeSpriteByID(this.animateSpriteID2);
					this.animationFrame = 1;
				}
				else
				{
					this.ChangeSpriteByID(this.animateSpriteID);
					this.animationFrame = 0;
				}
				this.animationCountdown = 0.2f;
			}
		}
	}

	public override void ObjectUpdate()
	{
		// `doAnimate` is set only for south-facing dispensers, in `SetAnimationFrames`.
		if (this.doAnimate)
		{
			this.AnimationSequence();
		}
	}

	private void UNetVersion()
	{
	}

	public int Networkhacked
	{
		get
		{
			return this.hacked;
		}
		set
		{
			// Marks the dirty bit `1048576u`, the same mask that `OnSerialize` and `OnDeserialize`
			// check for `hacked`.
			base.SetSyncVar<int>(value, ref this.hacked, 1048576u);
		}
	}

	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		bool flag = base.OnSerialize(writer, forceAll);
		// A full state writes `hacked` with no mask, matching the `initialState` branch of
		// `OnDeserialize`.
		if (forceAll)
		{
			writer.WritePackedUInt32((uint)this.hacked);
			return true;
		}
		bool flag2 = false;
		// For updates, the dirty mask is written once, followed by `hacked` if its bit is set. The
		// mask is still written when nothing changed, so the reader can always read one.
		if ((base.syncVarDirtyBits & 1048576u) != 0u)
		{
			if (!flag2)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag2 = true;
			}
			writer.WritePackedUInt32((uint)this.hacked);
		}
		if (!flag2)
		{
			writer.WritePackedUInt32(base.syncVarDirtyBits);
		}
		// Reports a change if either this class or the base class wrote something.
		return flag2 || flag;
	}

	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
		if (initialState)
		{
			this.hacked = (int)reader.ReadPackedUInt32();
			return;
		}
		// Reads the mask first and then the value only if its bit is set, in the same order
		// `OnSerialize` writes them after the base data.
		int num = (int)reader.ReadPackedUInt32();
		if ((num & 1048576) != 0)
		{
			this.hacked = (int)reader.ReadPackedUInt32();
		}
	}
}
