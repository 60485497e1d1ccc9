/// <summary>
/// Eight button actions, from Attack and Cancel to Inventory, Stats and Quests.
/// </summary>
public enum buttonType
{
	Attack,
	Cancel,
	Interact,
	SpecialAbility,
	UseHealth,
	Inventory,
	Stats,
	Quests,
}
