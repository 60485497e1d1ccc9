using System;

/// <summary>
/// The machine's settings as SaveLoad writes them (TechSettings.dat through BinaryFormatter, or
/// the console save service): display, controllers and save slot, with the version that wrote
/// them.
/// </summary>
[Serializable]
public class TechSettingsSaveData
{
	public bool setupFirstTime;
	public string lightingType;
	public bool vSyncEnabled;
	public int monitorNum;
	public int resNum;
	public bool fullScreen;
	public string player1Controller;
	public string player2Controller;
	public ControllerScheme player1Keyboard;
	public ControllerScheme player1Gamepad;
	public ControllerScheme player2Gamepad;
	public string currentVersion;
	public int saveSlot;
}
