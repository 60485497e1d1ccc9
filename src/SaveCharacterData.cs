using System;
using System.Collections.Generic;

/// <summary>
/// A custom character as the character creator saves it (Characters/NAME.dat through
/// BinaryFormatter) and as it travels with an agent and the session. Traits and items hold unlock
/// names; the lists start empty, never null, on a new instance.
/// </summary>
[Serializable]
public class SaveCharacterData
{
	public string characterName;
	public string characterDescription;
	public string bodyType;
	public string bodyColorName;
	public string hairType;
	public string hairColorName;
	public string facialHair;
	public string skinColorName;
	public string legsColorName;
	public string eyesType;
	public string eyesColorName;
	public string startingHeadPiece;
	public int endurance;
	public int strength;
	public int accuracy;
	public int speed;
	public List<string> traits = new List<string>();
	public List<string> items = new List<string>();
	public string specialAbility;
	public bool exceededPoints;
}
