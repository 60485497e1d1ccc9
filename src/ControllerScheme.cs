using System;

/// <summary>
/// The control names of one player's device: keyboard keys or gamepad inputs by name. Kept in the
/// session and saved in the tech settings; PlayerControl.TransferToMyScheme copies one field by
/// field.
/// </summary>
[Serializable]
public class ControllerScheme
{
	public string leftKey;
	public string rightKey;
	public string downKey;
	public string upKey;
	public string aimLeftKey;
	public string aimRightKey;
	public string aimDownKey;
	public string aimUpKey;
	public string selectLeftKey;
	public string selectRightKey;
	public string selectDownKey;
	public string selectUpKey;
	public string selectNext;
	public string selectPrev;
	public string attack;
	public string cancel;
	public string specialAbility;
	public string interact;
	public string inventory;
	public string quests;
	public string stats;
	public string useItem;
	public string useHealth;
	public string itemA;
	public string itemB;
	public string itemX;
	public string itemY;
	public string menu;
	public string chat;
	public string item1;
	public string item2;
	public string item3;
	public string item4;
	public string item5;
}
