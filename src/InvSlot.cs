using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One slot of an inventory interface (player bag, toolbar, NPC chest, chest, use-on panel,
/// character select or quest sheet). Each frame it shows the item its section holds at slotNumber,
/// tracks whether the pointer or the gamepad selection is on it (overSlot), and hands presses to
/// the owning InvInterface and InvDatabase. Quest and character select slots are given their
/// contents from outside and only show them.
/// </summary>
public class InvSlot : MonoBehaviour
{
	/// <summary>
	/// When set, the player bag and toolbar show the database's sortedItemList instead of
	/// InvItemList. The first slot of each interface rebuilds that list every frame through
	/// ResetSortedItems.
	/// </summary>
	public static bool autoSort;

	public GameController gc;
	public GameResources gr;
	public Agent agent;
	public InvDatabase database;
	public InvInterface invInterface;
	public MainGUI mainGUI;
	public Canvas canvas;
	public Transform tr;
	public Selectable selectable;

	public InvItem item;
	public Image myImage;					// The slot's box
	public Image itemImage;					// The item icon ("InvItemIcon")
	public Text itemCountText;				// The count under the icon ("InvItemCount")
	public Text toolbarNumText;				// The toolbar number, or a price on shop and use-on slots ("ToolbarSlotNum")
	public Sprite invBox;					// The box sprite when nothing special applies
	public Sprite invBoxCanUse;				// The box sprite of a use-on slot whose item can be used on the target

	public int slotNumber;					// The index in this slot's section (the database list index for bag and toolbar)
	public int totalSlotNumber;				// The index across every section of the interface
	public int realTotalSlotNumber;
	public string slotType;
	public string formerSlotType;			// The type before ShowUseOnInventory turned the slot into a use-on slot
	public string formerToolbarNumText;
	public bool slotTypePlayer;
	public bool slotTypeToolbar;
	public bool slotTypeChest;
	public bool slotTypeNPCChest;
	public bool slotTypeUseOn;
	public bool slotTypeCharacterSelect;
	public bool slotTypeQuestItem;

	public string characterSelectType;		// The agent shown in a character select slot
	public Agent slotAgent;					// The agent shown in a quest slot
	public ObjectReal slotObject;			// The object shown in a quest slot
	public string slotObjectType;
	public ObjectReal objectReal;			// The object the inventory is being used on, in use-on mode

	public bool overSlot;
	public int previousPrice = -1;			// The price last written to toolbarNumText; -1 makes it written again

	private bool realStarted;
	private bool enteredRecently;
	private Vector3 pointerAt;				// Where the pointer was when it last came over the slot
	private bool showedCursorText;
	private List<InvItem> sortRest = new List<InvItem>();

	private void Awake()
	{
		gc = GameController.gameController;
		gr = gc.gameResources;
		tr = transform;
		myImage = GetComponent<Image>();
		selectable = GetComponent<Selectable>();
		Transform child = tr.Find("InvItemIcon");
		if (child != null)
		{
			itemImage = child.GetComponent<Image>();
		}
		child = tr.Find("InvItemCount");
		if (child != null)
		{
			itemCountText = child.GetComponent<Text>();
		}
		child = tr.Find("ToolbarSlotNum");
		if (child != null)
		{
			toolbarNumText = child.GetComponent<Text>();
		}
		if (invBox == null && myImage != null)
		{
			invBox = myImage.sprite;
		}
	}

	/// <summary>
	/// Finds the owner. Bag, toolbar, character select and quest slots sit under a MainGUI; chest
	/// and use-on slots sit under the agent's WorldSpaceGUI.
	/// </summary>
	public void RealStart()
	{
		realStarted = true;
		MainGUI myMainGUI = GetComponentInParent<MainGUI>();
		if (myMainGUI != null)
		{
			mainGUI = myMainGUI;
			agent = myMainGUI.agent;
		}
		else
		{
			WorldSpaceGUI worldSpaceGUI = GetComponentInParent<WorldSpaceGUI>();
			if (worldSpaceGUI != null)
			{
				agent = worldSpaceGUI.agent;
				if (agent != null)
				{
					mainGUI = agent.mainGUI;
				}
			}
		}
		if (mainGUI == null && gc.mainGUI != null)
		{
			// The quest sheet sits outside the GUIs and belongs to the first player's interface.
			mainGUI = gc.mainGUI;
			agent = gc.mainGUI.agent;
		}
		RealStartB();
	}

	/// <summary>
	/// Reads the agent's inventory again, for when the agent was replaced or restored.
	/// </summary>
	public void RealStartB()
	{
		if (!realStarted)
		{
			RealStart();
			return;
		}
		if (mainGUI != null)
		{
			agent = mainGUI.agent;
			invInterface = mainGUI.invInterface;
		}
		if (agent != null)
		{
			database = agent.GetComponent<InvDatabase>();
		}
		previousPrice = -1;
	}

	private void Update()
	{
		if (!gc.gameEventsStarted)
		{
			return;
		}
		if (!realStarted || invInterface == null)
		{
			RealStart();
			if (invInterface == null)
			{
				return;
			}
		}
		if (agent == null)
		{
			return;
		}
		if (agent.controllerType != "Keyboard")
		{
			// Gamepad players are over the slot while their selection is on it.
			bool selected = selectable != null && mainGUI.curSelected == selectable && IsShowing();
			if (selected && !overSlot)
			{
				EnteredSlot();
			}
			else if (!selected && overSlot)
			{
				ExitSlot();
			}
			if (overSlot)
			{
				invInterface.OnSelectionBox(slotType, tr.position);
				if (!slotTypeCharacterSelect && !slotTypeQuestItem && gc.playerControl.pressButtonDown(gc.playerControl.interactStr[agent.isPlayer - 1], agent) && !mainGUI.openedItemButtons)
				{
					PressedSlot();
					if (!gc.pauseOnMenus)
					{
						invInterface.justPressedInteract = true;
					}
				}
			}
		}
	}

	private void LateUpdate()
	{
		if (!realStarted || invInterface == null)
		{
			return;
		}
		// The mouse player's hover is reported every frame by MainGUI.CheckMouseOver. A frame
		// without a report means the pointer left.
		if (agent != null && agent.controllerType == "Keyboard" && overSlot && !enteredRecently)
		{
			ExitSlot();
		}
		enteredRecently = false;
		if (canvas != null && !canvas.enabled && !slotTypeQuestItem)
		{
			return;
		}
		UpdateSlot();
	}

	private bool IsShowing()
	{
		return canvas == null || canvas.enabled;
	}

	/// <summary>
	/// The section this slot reads items from. A slot turned into a use-on slot keeps showing what
	/// it showed before.
	/// </summary>
	private string BaseSlotType()
	{
		if (slotType == "UseOn" && !string.IsNullOrEmpty(formerSlotType))
		{
			return formerSlotType;
		}
		return slotType;
	}

	private static bool HasItem(InvItem myItem)
	{
		return myItem != null && !string.IsNullOrEmpty(myItem.invItemName);
	}

	/// <summary>
	/// Picks the item from this slot's section and draws it.
	/// </summary>
	public void UpdateSlot()
	{
		switch (BaseSlotType())
		{
		case "Player":
		case "Toolbar":
			if (database != null)
			{
				List<InvItem> list = (autoSort && database.sortedItemList.Count > slotNumber) ? database.sortedItemList : database.InvItemList;
				item = slotNumber < list.Count ? list[slotNumber] : null;
				if (HasItem(item))
				{
					// Placement of the item buttons and the equip animation look the slot up by
					// this number.
					item.slotNum = slotNumber;
				}
			}
			break;
		case "Chest":
		case "NPCChest":
			// Both panels read the database that was opened last.
			if (invInterface.chestDatabase != null && slotNumber < invInterface.chestDatabase.InvItemList.Count)
			{
				item = invInterface.chestDatabase.InvItemList[slotNumber];
			}
			else
			{
				item = null;
			}
			break;
		case "UseOn":
			if (database != null)
			{
				List<InvItem> list = (autoSort && database.sortedUseItemList.Count > slotNumber) ? database.sortedUseItemList : database.InvItemList;
				item = slotNumber < list.Count ? list[slotNumber] : null;
			}
			break;
		}
		if (!slotTypeQuestItem && !HasItem(item))
		{
			// An empty slot holds no item; the tooltip and TakeAll read null as empty.
			item = null;
		}
		if (slotTypeCharacterSelect)
		{
			return;
		}
		ShowItem();
		if (slotType == "UseOn")
		{
			ShowUseOn();
		}
		else if (slotType == "NPCChest")
		{
			ShowPrice(HasItem(item) && CanBeBought(item) ? GetBuyPrice(item) : -1);
		}
		else if (myImage != null && invBox != null && myImage.sprite != invBox)
		{
			myImage.sprite = invBox;
		}
	}

	private void ShowItem()
	{
		if (itemImage == null)
		{
			return;
		}
		if (HasItem(item))
		{
			itemImage.sprite = item.itemIcon;
			itemImage.enabled = true;
			if (itemCountText != null)
			{
				if (item.invItemCount > 1 || item.itemType == "WeaponProjectile" || item.itemType == "WeaponMelee")
				{
					itemCountText.text = item.invItemCount.ToString();
				}
				else
				{
					itemCountText.text = string.Empty;
				}
			}
		}
		else
		{
			itemImage.enabled = false;
			if (itemCountText != null)
			{
				itemCountText.text = string.Empty;
			}
		}
	}

	/// <summary>
	/// The object being used on decides which items light up; priced uses show their cost.
	/// </summary>
	private void ShowUseOn()
	{
		PlayfieldObject target = UseOnTarget();
		bool canUse = HasItem(item) && target != null && target.UseItemOnObject(item, database.InvItemList.IndexOf(item), string.Empty, invInterface.useOnType);
		if (myImage != null)
		{
			myImage.sprite = canUse ? invBoxCanUse : invBox;
		}
		int price = -1;
		string transactionType = UseOnTransactionType(invInterface.useOnType);
		if (canUse && transactionType != null)
		{
			price = target.determineMoneyCost(item, item.itemValue, transactionType);
		}
		ShowPrice(price);
	}

	private void ShowPrice(int price)
	{
		if (toolbarNumText == null || (price == previousPrice && price >= 0))
		{
			return;
		}
		previousPrice = price;
		if (price >= 0)
		{
			toolbarNumText.text = "$" + price;
			toolbarNumText.gameObject.SetActive(true);
		}
		else
		{
			toolbarNumText.text = string.Empty;
		}
	}

	private PlayfieldObject UseOnTarget()
	{
		if (objectReal != null)
		{
			return objectReal;
		}
		if (agent != null && agent.worldSpaceGUI != null && agent.worldSpaceGUI.intObject != null)
		{
			return agent.worldSpaceGUI.intObject.GetComponent<PlayfieldObject>();
		}
		return null;
	}

	/// <summary>
	/// The price list each use-on action is charged from, or null for uses that cost nothing here.
	/// </summary>
	private static string UseOnTransactionType(string useOnType)
	{
		switch (useOnType)
		{
		case "CloneItem":
			return "CloneMachineItem";
		case "RefillGun":
			return "AmmoDispenser";
		case "BribeQuestItem":
		case "BribeMayorBadge":
			return "BribeItem";
		case "MugItem":
			return "MugItem";
		case "BribeDeportationItem":
			return "BribeDeportationItem";
		}
		return null;
	}

	private PlayfieldObject Seller()
	{
		if (agent != null && agent.worldSpaceGUI != null && agent.worldSpaceGUI.intObject != null)
		{
			return agent.worldSpaceGUI.intObject.GetComponent<PlayfieldObject>();
		}
		return null;
	}

	private static bool CanBeBought(InvItem myItem)
	{
		return (!myItem.questItem || myItem.questItemCanBuy) && myItem.invItemName != "Money" && myItem.itemValue != 0;
	}

	private int GetBuyPrice(InvItem myItem)
	{
		// A seller that no one is dealing with any more (its chest still closing) prices at the item's value.
		PlayfieldObject seller = Seller();
		if (seller == null || seller.interactingAgent == null)
		{
			return myItem.itemValue;
		}
		string transactionType = seller.playfieldObjectType == "Agent" ? "AgentItemSale" : seller.objectName;
		return seller.determineMoneyCost(myItem, myItem.itemValue, transactionType);
	}

	/// <summary>
	/// Called each frame while the mouse is over the slot (by MainGUI.CheckMouseOver), and once
	/// when a gamepad selection arrives on it.
	/// </summary>
	public void EnteredSlot()
	{
		if (!realStarted || invInterface == null)
		{
			RealStart();
			if (invInterface == null)
			{
				return;
			}
		}
		enteredRecently = true;
		bool keyboard = agent != null && agent.controllerType == "Keyboard";
		if (keyboard)
		{
			invInterface.OnSelectionBox(slotType, tr.position);
		}
		// The pointer moving over a character select slot that is not the one shown points at it again: it may have
		// been entered while the select was opening, whose end shows the player's own character.
		bool pointedAgain = slotTypeCharacterSelect && keyboard && Input.mousePosition != pointerAt && gc.mainGUI.characterSelectScript.selectedInvSlot[agent.isPlayer - 1] != this;
		pointerAt = Input.mousePosition;
		if (overSlot && !pointedAgain)
		{
			return;
		}
		overSlot = true;
		if (!keyboard)
		{
			// Gamepad tooltips are driven by MainGUI's navigation.
			return;
		}
		if (slotTypeCharacterSelect)
		{
			CharacterSelect characterSelect = gc.mainGUI.characterSelectScript;
			if (selectable != null)
			{
				mainGUI.curSelected = selectable;
			}
			if (!mainGUI.openedCharacterCreation && mainGUI.openedCharacterSelect && !characterSelect.choiceAccepted[agent.isPlayer - 1])
			{
				characterSelect.SetupSlotAgent(48, characterSelectType, agent);
				characterSelect.slotAgentAnimator[agent.isPlayer - 1].Play("SlotAgentUp", 0, 0f);
			}
			return;
		}
		if (HasItem(item))
		{
			invInterface.ShowTooltip(Vector3.zero, this);
		}
		if (slotAgent != null)
		{
			invInterface.ShowCursorText(slotAgent.agentRealName);
			showedCursorText = true;
		}
		else if (slotObject != null)
		{
			invInterface.ShowCursorText(slotObject.objectRealRealName);
			showedCursorText = true;
		}
	}

	public void ExitSlot()
	{
		overSlot = false;
		enteredRecently = false;
		if (invInterface == null || agent == null)
		{
			return;
		}
		if (agent.controllerType == "Keyboard")
		{
			if (invInterface.tooltipInvslot == this)
			{
				invInterface.HideTooltip();
			}
			if (showedCursorText)
			{
				invInterface.HideCursorText();
			}
		}
		showedCursorText = false;
	}

	/// <summary>
	/// A left click (mouse) or interact press (gamepad) on the slot.
	/// </summary>
	public void PressedSlot()
	{
		if (agent == null || invInterface == null)
		{
			return;
		}
		if (selectable != null && !slotTypeCharacterSelect && !slotTypeQuestItem)
		{
			mainGUI.lastSelectedSlot = selectable;
		}
		if (slotType == "UseOn")
		{
			UseOnObject();
			return;
		}
		switch (slotType)
		{
		case "Player":
		case "Toolbar":
			PressedInventorySlot();
			break;
		case "Chest":
			TakeFromChest();
			break;
		case "NPCChest":
			BuyFromNPCChest();
			break;
		case "CharacterSelect":
			PressedCharacterSelectSlot();
			break;
		}
	}

	private void PressedInventorySlot()
	{
		int index = HasItem(item) ? database.InvItemList.IndexOf(item) : -1;
		// An item held for combining, by drag or by target, is combined with this one.
		InvItem combining = invInterface.draggedInvItem != null ? invInterface.draggedInvItem : mainGUI.targetItem;
		if (combining != null)
		{
			if (HasItem(item) && item != combining && combining.CombineItems(item, index, string.Empty, agent))
			{
				combining.CombineItems(item, index, "Combine", agent);
			}
			else
			{
				gc.audioHandler.Play(agent, "CantDo");
			}
			return;
		}
		if (HasItem(item))
		{
			invInterface.HideTooltip();
			item.OperateItem();
			StartCoroutine(invInterface.SwitchTooltip(this));
		}
	}

	/// <summary>
	/// The right click of the mouse player opens the item's action buttons; the gamepad's extra
	/// button drops the item. PlayerControl asks every slot each frame and stops at the first that
	/// used the press.
	/// </summary>
	public bool rightClickSlot()
	{
		if (!overSlot || agent == null || invInterface == null || !HasItem(item))
		{
			return false;
		}
		if (slotType != "Player" && slotType != "Toolbar")
		{
			return false;
		}
		if (agent.controllerType == "Keyboard")
		{
			if (!gc.playerControl.mouseButtonDown(1) || invInterface.preventRightClicks || invInterface.draggedInvItem != null || mainGUI.showingTarget)
			{
				return false;
			}
			if (selectable != null)
			{
				mainGUI.lastSelectedSlot = selectable;
			}
			invInterface.HideTooltip();
			invInterface.ShowItemButtons(item);
			invInterface.preventRightClicks = true;
			return true;
		}
		if (!gc.playerControl.pressButtonDown("UIExtra", agent) || mainGUI.openedItemButtons)
		{
			return false;
		}
		if (item.CantDrop(agent))
		{
			gc.audioHandler.Play(agent, "CantDo");
			return true;
		}
		database.DropItem(database.InvItemList.IndexOf(item));
		StartCoroutine(invInterface.SwitchTooltip(this));
		return true;
	}

	/// <summary>
	/// Moves this chest slot's item into the agent's inventory. An empty slot counts as moved; a
	/// full inventory returns false.
	/// </summary>
	public bool MoveFromChestToInventory()
	{
		InvDatabase chestDatabase = invInterface != null ? invInterface.chestDatabase : null;
		if (chestDatabase == null || !HasItem(item))
		{
			return true;
		}
		int index = chestDatabase.InvItemList.IndexOf(item);
		if (index < 0)
		{
			return true;
		}
		if (!database.hasEmptySlotForItem(item) || !database.AddItemAtEmptySlot(item, true, false))
		{
			database.PlayerFullResponse(agent);
			return false;
		}
		chestDatabase.DestroyItem(index, false);
		return true;
	}

	private void TakeFromChest()
	{
		if (!HasItem(item))
		{
			return;
		}
		InvItem takenItem = item;
		if (!MoveFromChestToInventory())
		{
			return;
		}
		if (agent.interactionHelper.interactionObject != null && agent.interactionHelper.interactionObject.transform.parent != null)
		{
			ObjectReal chest = agent.interactionHelper.interactionObject.transform.parent.GetComponent<ObjectReal>();
			if (chest != null)
			{
				agent.objectMult.TakeItemFromChest(chest, takenItem.invItemName);
			}
		}
		// Taking from an owner's chest is stealing, as in InvDatabase.TakeAll.
		if (!takenItem.CanSteal(agent))
		{
			takenItem.stealable = false;
			takenItem.treasureVal = 1;
		}
		else if (takenItem.canHaveStartingOwner && takenItem.stealable)
		{
			takenItem.stealable = false;
			if (takenItem.treasureVal > 1)
			{
				takenItem.treasureVal = 1;
			}
			gc.stats.AddToStat(agent, "StoleItems", 1);
		}
		StartCoroutine(invInterface.SwitchTooltip(this));
	}

	private void BuyFromNPCChest()
	{
		if (!HasItem(item))
		{
			return;
		}
		PlayfieldObject seller = Seller();
		if (!CanBeBought(item) || seller == null)
		{
			gc.audioHandler.Play(agent, "CantDo");
			return;
		}
		if (!database.hasEmptySlotForItem(item))
		{
			database.PlayerFullResponse(agent);
			return;
		}
		InvItem boughtItem = item;
		InvDatabase shopDatabase = invInterface.chestDatabase;
		int index = shopDatabase.InvItemList.IndexOf(boughtItem);
		if (index < 0 || !seller.moneySuccess(GetBuyPrice(boughtItem)))
		{
			return;
		}
		shopDatabase.DestroyItem(index, false);
		boughtItem.stealable = false;
		database.AddItemAtEmptySlot(boughtItem, true, false);
		if (agent.usingVoucher)
		{
			agent.usingVoucher = false;
		}
		previousPrice = -1;
		StartCoroutine(invInterface.SwitchTooltip(this));
	}

	private void UseOnObject()
	{
		PlayfieldObject target = UseOnTarget();
		if (!HasItem(item) || target == null)
		{
			return;
		}
		int index = database.InvItemList.IndexOf(item);
		if (target.UseItemOnObject(item, index, string.Empty, invInterface.useOnType))
		{
			invInterface.HideTooltip();
			target.UseItemOnObject(item, index, "Combine", invInterface.useOnType);
		}
		else
		{
			gc.audioHandler.Play(agent, "CantDo");
		}
	}

	/// <summary>
	/// The mouse player's choice of character, as the submit press in CharacterSelect: an unmade
	/// custom character opens the editor, any other slot is accepted.
	/// </summary>
	private void PressedCharacterSelectSlot()
	{
		CharacterSelect characterSelect = gc.mainGUI.characterSelectScript;
		int playerNum = agent.isPlayer - 1;
		if (selectable != null)
		{
			mainGUI.curSelected = selectable;
		}
		if (slotNumber >= 40 && string.IsNullOrEmpty(gc.sessionDataBig.customCharacterSlots[slotNumber - 40]))
		{
			gc.mainGUI.ShowCharacterCreation(null, agent, slotNumber);
			return;
		}
		if (!characterSelect.choiceAccepted[playerNum])
		{
			characterSelect.AcceptChoice(playerNum);
		}
	}

	/// <summary>
	/// Rebuilds this interface's sorted lists. Items given a toolbar place keep it; the rest fill
	/// the bag by kind (money, weapons, armour, consumables, tools, combinables, others, quest
	/// items), keeping their order within a kind. The use-on list puts the items usable on the
	/// current target first.
	/// </summary>
	public void ResetSortedItems()
	{
		if (!autoSort || database == null)
		{
			return;
		}
		List<InvItem> source = database.InvItemList;
		List<InvItem> sorted = database.sortedItemList;
		int bagSlots = database.playerInvSlots;
		int total = database.playerInvSlots + database.toolbarSlots;
		if (sorted.Count < total || source.Count < total)
		{
			return;
		}
		InvItem[] toolbar = new InvItem[database.toolbarSlots];
		sortRest.Clear();
		for (int i = 0; i < total; i++)
		{
			InvItem myItem = source[i];
			if (!HasItem(myItem))
			{
				continue;
			}
			int toolbarPlace = myItem.autoSortToolbarSlot;
			if (toolbarPlace >= 0 && toolbarPlace < toolbar.Length && toolbar[toolbarPlace] == null)
			{
				toolbar[toolbarPlace] = myItem;
			}
			else
			{
				sortRest.Add(myItem);
			}
		}
		StableSortByKind(sortRest);
		int next = 0;
		for (int i = 0; i < bagSlots; i++)
		{
			sorted[i] = next < sortRest.Count ? sortRest[next++] : EmptyOrSame(sorted[i]);
		}
		for (int i = 0; i < toolbar.Length; i++)
		{
			if (toolbar[i] != null)
			{
				sorted[bagSlots + i] = toolbar[i];
			}
			else if (next < sortRest.Count)
			{
				// A full bag spills into free toolbar places.
				sorted[bagSlots + i] = sortRest[next++];
			}
			else
			{
				sorted[bagSlots + i] = EmptyOrSame(sorted[bagSlots + i]);
			}
		}
		ResetSortedUseItems(sorted, total);
	}

	private void ResetSortedUseItems(List<InvItem> sorted, int total)
	{
		List<InvItem> useList = database.sortedUseItemList;
		if (useList.Count < total)
		{
			return;
		}
		PlayfieldObject target = (agent != null && agent.worldSpaceGUI != null && agent.worldSpaceGUI.openedUseOn) ? UseOnTarget() : null;
		sortRest.Clear();
		if (target != null)
		{
			for (int i = 0; i < total; i++)
			{
				if (HasItem(sorted[i]) && target.UseItemOnObject(sorted[i], database.InvItemList.IndexOf(sorted[i]), string.Empty, invInterface.useOnType))
				{
					sortRest.Add(sorted[i]);
				}
			}
		}
		for (int i = 0; i < total; i++)
		{
			if (HasItem(sorted[i]) && !sortRest.Contains(sorted[i]))
			{
				sortRest.Add(sorted[i]);
			}
		}
		for (int i = 0; i < total; i++)
		{
			useList[i] = i < sortRest.Count ? sortRest[i] : EmptyOrSame(useList[i]);
		}
	}

	private static InvItem EmptyOrSame(InvItem current)
	{
		if (current != null && !HasItem(current))
		{
			return current;
		}
		return new InvItem();
	}

	private static int KindRank(InvItem myItem)
	{
		if (myItem.questItem)
		{
			return 8;
		}
		if (myItem.invItemName == "Money")
		{
			return 0;
		}
		if (myItem.isWeapon)
		{
			return 1;
		}
		if (myItem.isArmor || myItem.isArmorHead)
		{
			return 2;
		}
		if (myItem.itemType == "Consumable" || myItem.itemType == "Food")
		{
			return 3;
		}
		if (myItem.itemType == "Tool")
		{
			return 4;
		}
		if (myItem.itemType == "Combine")
		{
			return 5;
		}
		return 6;
	}

	private static void StableSortByKind(List<InvItem> items)
	{
		// Insertion sort keeps equal kinds in their inventory order.
		for (int i = 1; i < items.Count; i++)
		{
			InvItem current = items[i];
			int rank = KindRank(current);
			int j = i - 1;
			while (j >= 0 && KindRank(items[j]) > rank)
			{
				items[j + 1] = items[j];
				j--;
			}
			items[j + 1] = current;
		}
	}
}
