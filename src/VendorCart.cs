/*
 * A wall-facing, four-direction cart that cannot be picked up or used directly, and is destroyed
 * by any single hit of 30 or more damage. SetVars applies these defaults on both first Awake and
 * recycling. Its only synced value, hacked, travels under dirty bit 1048576 through the
 * OnSerialize and OnDeserialize pair.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;

public class VendorCart : ObjectReal
{
	public void SetVars()
	{
		this.shiftTowardWalls = true;
		this.faceAwayFromWalls = true;
		this.fourDirection = true;
		this.shiftAmountEW = 0.2f;
		this.shiftAmountN = 0.36f;
		base.NetworkdamageThreshold = 30;
		this.pickUppable = false;
		this.customShadow = true;
		// Destroying the cart adds no strikes against the destroyer.
		this.noStrikesIfDestroyed = true;
		this.Networkinteractable = false;
	}

	public override void RevertAllVars()
	{
		base.RevertAllVars();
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

	/// <summary>
	/// Lifts the sprite 0.16 upward and turns the collider into a shallow 0.96 by 0.32 box offset
	/// 0.04 up.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		this.spr.transform.position = new Vector3(this.spr.transform.position.x, this.spr.transform.position.y + 0.16f, this.spr.transform.position.z);
		this.objectCollider.offset = new Vector2(0f, 0.04f);
		this.objectCollider.size = new Vector2(0.96f, 0.32f);
	}

	public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
	{
		base.DamagedObject(damagerObject, damageAmount);
		if (damageAmount >= (float)this.damageThreshold)
		{
			this.DestroyMe(damagerObject);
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
		[param: In]
		set
		{
			base.SetSyncVar<int>(value, ref this.hacked, 1048576U);
		}
	}

	/// <summary>
	/// A full update writes hacked alone as a packed unsigned int. A delta update writes the dirty
	/// mask and, if bit 1048576 is set, hacked. OnDeserialize reads them back in the same order.
	/// </summary>
	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		bool result = base.OnSerialize(writer, forceAll);
		if (forceAll)
		{
			writer.WritePackedUInt32((uint)this.hacked);
			return true;
		}
		bool flag = false;
		if ((1048576U & base.syncVarDirtyBits) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.WritePackedUInt32((uint)this.hacked);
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
			this.hacked = (int)reader.ReadPackedUInt32();
			return;
		}
		int num = (int)reader.ReadPackedUInt32();
		if ((num & 1048576) != 0)
		{
			this.hacked = (int)reader.ReadPackedUInt32();
		}
	}

	[SyncVar]
	public int hacked;

	public bool doAnimate;

	public int animateSpriteID;

	public int animateSpriteID2;
}
