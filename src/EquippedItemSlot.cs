using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One box of the buff row: the equipped weapon ("WeaponSlot"), body armour ("ArmorSlot"), head
/// armour ("ArmorHeadSlot") or special ability ("SpecialAbilitySlot"). The GameObject's name tells
/// which, so BuffDisplay can name a new slot after instantiating it. The icon and count only change
/// when the shown item or its count does; a recharging special ability is dimmed until usable.
/// </summary>
public class EquippedItemSlot : MonoBehaviour
{
	private GameController gc;
	public InvItem item;
	public Agent agent;
	public InvDatabase database;
	public InvInterface invInterface;
	private Image itemImage;
	private Text itemText;
	public bool notUsable;
	private InvItem previousItem;
	private int previousCount = 99999;

	/// <summary>
	/// The kind of box, read from the GameObject's name.
	/// </summary>
	public string slotType
	{
		get { return name; }
	}

	private void Awake()
	{
		gc = GameController.gameController;
		itemImage = gameObject.transform.GetChild(0).GetComponent<Image>();
		if (gameObject.transform.childCount > 1)
		{
			itemText = gameObject.transform.GetChild(1).GetComponent<Text>();
		}
	}

	public void RealStartB()
	{
		try
		{
			database = agent.GetComponent<InvDatabase>();
			invInterface = agent.mainGUI.invInterface;
		}
		catch
		{
			Debug.LogError("Couldn't Get EquippedItemSlot");
		}
		previousItem = null;
		previousCount = 99999;
	}

	/// <summary>
	/// Dims the special ability while it recharges; LateUpdateEquippedItemSlot lights it again when
	/// its count has run down.
	/// </summary>
	public void MakeNotUsable()
	{
		notUsable = true;
		itemImage.color = new Color(1f, 1f, 1f, 0.35f);
	}

	private void MakeUsable()
	{
		notUsable = false;
		itemImage.color = Color.white;
	}

	private InvItem ShownItem()
	{
		switch (slotType)
		{
		case "WeaponSlot":
			return database.equippedWeapon;
		case "ArmorSlot":
			return database.equippedArmor;
		case "ArmorHeadSlot":
			return database.equippedArmorHead;
		case "SpecialAbilitySlot":
			return database.equippedSpecialAbility;
		}
		return null;
	}

	public void LateUpdateEquippedItemSlot()
	{
		// A box added after the row started (armour, ability) takes its player from the row.
		if (agent == null && transform.parent != null)
		{
			agent = transform.parent.GetComponent<BuffDisplay>().agent;
			RealStartB();
		}
		if (!gc.gameEventsStarted || database == null)
		{
			return;
		}
		item = ShownItem();
		bool hasItem = item != null && !string.IsNullOrEmpty(item.invItemName);
		if (item != previousItem)
		{
			previousItem = item;
			previousCount = 99999;
			if (hasItem)
			{
				itemImage.sprite = item.itemIcon;
			}
			itemImage.enabled = hasItem;
		}
		int count = hasItem ? item.invItemCount : 0;
		if (slotType == "SpecialAbilitySlot")
		{
			// The ability's count is the seconds left to recharge.
			if (notUsable && count <= 0)
			{
				MakeUsable();
			}
			else if (!notUsable && count > 0)
			{
				MakeNotUsable();
			}
		}
		if (count != previousCount && itemText != null)
		{
			previousCount = count;
			bool showCount = false;
			if (hasItem)
			{
				if (slotType == "SpecialAbilitySlot")
				{
					showCount = count > 0;
				}
				else if (slotType == "WeaponSlot")
				{
					// Ammo or durability; fists have none.
					showCount = item.itemType == "WeaponProjectile" || item.itemType == "WeaponMelee" || item.itemType == "WeaponThrown";
				}
				else
				{
					// Armour durability.
					showCount = true;
				}
			}
			itemText.text = showCount ? count.ToString() : string.Empty;
		}
	}
}
