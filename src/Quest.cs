using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One mission of a level, made by Quests when the level is set up. questType names what has to be
/// done ("Kill", "Retrieve", "Destroy", "UseObject", "Rescue"...), questTarget1 to 3 are the agents
/// or objects it is done to, and questStatus/questStatusCode say how far it is: NotAccepted
/// (Offered), Accepted, Completed (objective met, waiting to be handed in to questEnder), Done or
/// Failed. The level's own quests have no questGiver and start accepted; an optional quest is
/// offered by its questGiver and must be accepted first.
/// </summary>
public class Quest
{
	public string questType = string.Empty;
	public string questStatus = "NotAccepted";
	public questStatusType questStatusCode = questStatusType.Offered;

	// The player who holds the quest, and the agents who offer it and take it back.
	public Agent player;
	public Agent questGiver;
	public Agent questEnder;
	public bool hasQuestGiver;

	// What the quest is done to. questTargetName1 is the item, status effect or agent name the
	// quest is about (a retrieved item's name is what Item checks when an item is destroyed).
	public PlayfieldObject questTarget1;
	public PlayfieldObject questTarget2;
	public PlayfieldObject questTarget3;
	public string questTargetName1 = string.Empty;
	public string questTargetName2 = string.Empty;
	public string questTargetName3 = string.Empty;
	public int numTargets;

	// Per target: its part of the objective is met (a Destroy target destroyed, a Use target
	// used...), or it can no longer be met. Kept here so a target removed from the level still
	// counts.
	public bool[] targetFinished = new bool[3];
	public bool[] targetFailed = new bool[3];

	public InvItem targetItem;
	public InvItem startingItem1;
	public InvItem startingItem2;
	public InvItem reward1;
	public InvItem reward2;
	public Sprite targetObjectSprite;

	// The chunk the quest is in (where teleporting to it leads) and the chunk IDs of its target,
	// giver and ender, -1 when there is none.
	public Chunk chosenChunk;
	public int chunkTarget = -1;
	public int chunkQuestGiver = -1;
	public int chunkQuestEnder = -1;

	// A player has come near the quest's marker.
	public bool discovered;

	// Stage of a quest done in steps: 0 before the target is killed or destroyed, 1 after
	// (KillAndRetrieve, DestroyAndRetrieve); for MayorQuest 2 once the podium exists and 3 after.
	public int triggerPoint;

	// Rescue: 0 takes the rescued agent to the level's start, 1 to its exit.
	public int extraVar;

	// Rescue: the prisoner is out and on the way.
	public bool tookRetrieveTarget;

	// The quest item was bought or bribed from its holder, which gives fewer points.
	public bool boughtItem;

	// How much each player (index isPlayer - 1) did toward the objective; the reward goes to the
	// one who did most.
	public int[] playerTally = new int[4];

	// FindBombs: bombs lost, by the player who held them (index isPlayer - 1; 0 when no player
	// held them).
	public int[] itemsDestroyed = new int[4];

	// A player (index isPlayer) angered someone of the quest's chunk.
	public bool[] angeredOnQuest = new bool[5];

	public QuestSlot questSlot;

	// Why the quest failed, as a name key for the failure notice.
	public string failReason = string.Empty;

	// The last status whose notice was shown, so a status is announced once.
	public string announcedStatus = string.Empty;
}
