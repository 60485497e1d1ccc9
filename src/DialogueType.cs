using System.Collections.Generic;

/// <summary>
/// The dialogue lines of one agent class (className matches Agent.agentName), one list per
/// dialogue type. Agent.LoadDialogue makes one per class and RefreshDialogue fills each list in
/// place from the Dialogue table, so the lists start empty, never null.
/// </summary>
public class DialogueType
{
	public string className;
	public List<string> dialogueStartBattle = new List<string>();
	public List<string> dialogueFleeBattle = new List<string>();
	public List<string> dialogueFleeDanger = new List<string>();
	public List<string> dialogueInteract = new List<string>();
	public List<string> dialogueInteractB = new List<string>();
	public List<string> dialogueInteractC = new List<string>();
	public List<string> dialogueInteractHB = new List<string>();
	public List<string> dialogueNoiseReact = new List<string>();
	public List<string> dialogueIdle = new List<string>();
}
