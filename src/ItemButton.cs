/// <summary>
/// One record of the item action buttons under InvInterface.itemButtons: which action the button
/// carries and which inventory index it acts on. ShowItemButtons fills it, PressedItemButton reads
/// it.
/// </summary>
public class ItemButton
{
	public string buttonName;

	public int slotNum;
}
