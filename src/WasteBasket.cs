/*
 * A plantable trash can for PlantItem quests. An agent carrying the quest's starting item drops it
 * in: the item moves into the basket's inventory and the quest object is used. Interact finds the
 * item, and PlantItem sets the synced itemPlanted flag. On a client, PlantItem forwards a
 * PlantItem action so the server runs the quest step in ObjectAction. Outside the home base, Start
 * launches the base RemoveUseObjectIfNoQuest coroutine.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;

public class WasteBasket : ObjectReal
{
	public void SetVars()
	{
		this.shiftTowardWalls = true;
		base.NetworkdamageThreshold = 15;
		this.plantable = true;
		this.pickUppable = true;
		this.customShadow = true;
		// In the home base the basket is made non-interactable, and Start skips the quest
		// coroutine.
		if (this.gc.levelType == "HomeBase")
		{
			this.Networkinteractable = false;
		}
	}

	public override void RevertAllVars()
	{
		base.RevertAllVars();
		this.NetworkitemPlanted = false;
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
		if (this.gc.levelType != "HomeBase")
		{
			base.StartCoroutine(base.RemoveUseObjectIfNoQuest());
		}
	}

	/// <summary>
	/// With no assigned quest, each PlantItem quest in unchangingQuestList overwrites invItem, so
	/// the last such quest's item decides. With useForQuest, only that quest's item counts. On a
	/// match, the item is moved into the basket and the planter is stored as lastHitByAgent, which
	/// PlantItem passes to UseObjectForQuest. Otherwise the agent says CantPlant.
	/// </summary>
	public override void Interact(Agent agent)
	{
		base.Interact(agent);
		InvItem invItem = null;
		if (this.useForQuest == null)
		{
			for (int i = 0; i < this.gc.quests.unchangingQuestList.Count; i++)
			{
				if (this.gc.quests.unchangingQuestList[i].questType == "PlantItem")
				{
					invItem = this.interactingAgent.inventory.FindItem(this.gc.quests.unchangingQuestList[i].startingItem1.invItemName);
				}
			}
		}
		else
		{
			invItem = this.interactingAgent.inventory.FindItem(this.useForQuest.startingItem1.invItemName);
		}
		if (invItem != null)
		{
			this.lastHitByAgent = this.interactingAgent;
			this.interactingAgent.inventory.DestroyItem(invItem);
			this.objectInvDatabase.AddItem(invItem);
			this.PlantItem(this.interactingAgent);
			this.gc.OwnCheck(this.interactingAgent, this.go, "Normal", 0);
			this.StopInteraction();
			return;
		}
		this.interactingAgent.SayDialogue("CantPlant");
		this.StopInteraction();
	}

	public override void ObjectAction(string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject)
	{
		base.ObjectAction(myAction, extraString, extraFloat, causerAgent, extraObject);
		if (!this.noMoreObjectActions && myAction != null && myAction == "PlantItem")
		{
			this.PlantItem(causerAgent);
		}
		this.noMoreObjectActions = false;
	}

	/// <summary>
	/// Only fills lastHitByAgent when it is empty. It defaults to gc.playerAgent, then picks the
	/// nearest player agent that is neither dead nor a ghost. If every player is dead or a ghost,
	/// the default stays.
	/// </summary>
	public void determineCloserAgent()
	{
		if (this.lastHitByAgent == null)
		{
			float num = 100000f;
			this.lastHitByAgent = this.gc.playerAgent;
			for (int i = 0; i < this.gc.playerAgentList.Count; i++)
			{
				float num2 = Vector2.Distance(this.gc.playerAgentList[i].tr.position, this.tr.position);
				if (num2 < num && !this.gc.playerAgentList[i].ghost && !this.gc.playerAgentList[i].dead)
				{
					num = num2;
					this.lastHitByAgent = this.gc.playerAgentList[i];
				}
			}
		}
	}

	/// <summary>
	/// Does nothing once planted. The server sets the flag, runs the quest step for lastHitByAgent
	/// and disables interaction. A client sets the same flags locally and sends the PlantItem
	/// action so the server does the quest step.
	/// </summary>
	public void PlantItem(Agent causerAgent)
	{
		if (!this.itemPlanted)
		{
			if (this.gc.serverPlayer)
			{
				this.NetworkitemPlanted = true;
				this.determineCloserAgent();
				this.UseObjectForQuest(this.lastHitByAgent);
				this.Networkinteractable = false;
				this.objectSprite.SetHighlight("Off");
				return;
			}
			this.Networkinteractable = false;
			this.NetworkitemPlanted = true;
			this.objectSprite.SetHighlight("Off");
			causerAgent.objectMult.ObjectAction(this.objectNetID, "PlantItem");
		}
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

	public bool NetworkitemPlanted
	{
		get
		{
			return this.itemPlanted;
		}
		[param: In]
		set
		{
			base.SetSyncVar<bool>(value, ref this.itemPlanted, 1048576U);
		}
	}

	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		bool result = base.OnSerialize(writer, forceAll);
		if (forceAll)
		{
			writer.Write(this.itemPlanted);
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
			writer.Write(this.itemPlanted);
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
			this.itemPlanted = reader.ReadBoolean();
			return;
		}
		int num = (int)reader.ReadPackedUInt32();
		if ((num & 1048576) != 0)
		{
			this.itemPlanted = reader.ReadBoolean();
		}
	}

	/// <summary>
	/// Synced under dirty bit 1048576. RevertAllVars clears it, so a recycled basket can be planted
	/// again.
	/// </summary>
	[SyncVar]
	public bool itemPlanted;
}
