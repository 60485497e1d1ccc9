/*
 * Builds the list of interaction buttons an NPC offers to the agent talking to it, and carries out
 * whichever button is then pressed. DetermineButtons passes a chain of gates (home base, tutorial,
 * far hacking, property protection, language, hostility). It then appends quest, key, employee,
 * per-name and command entries through AddButton into three caller-supplied lists that stay
 * index-aligned: name, price and extra label. PressedButton switches on the chosen text, checks
 * inventory room or payment, and calls an action method; many of those apply their effect directly
 * when gc.serverPlayer is set and otherwise pass the action name to objectMult.ObjectAction. The
 * remaining methods finish operating bars (hacking, helmet removal, arrest, enslavement), run
 * timed coroutines for mutiny and fight challenges, and decide which items may be used on an NPC.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every method receives the NPC as agent and the acting player or follower as interactingAgent
/// (causerAgent or otherAgent in a few places). Apart from the three list references and the three
/// command fields below, the class holds no state of its own. DetermineButtons must set the lists
/// before any AddButton call.
/// </summary>
public class AgentInteractions
{
	/// <summary>
	/// Reset to false at the start of every PressedButton call and set true only by the AllAttack
	/// case, so after a press it marks whether that press was AllAttack.
	/// </summary>
	public bool allAttack;

	/// <summary>
	/// Reset at the start of every PressedButton call. Both the AllGoHere and the AllStandGuard
	/// cases set it and both open the "AllGoHere" target prompt, so after a press this field cannot
	/// tell those two buttons apart.
	/// </summary>
	public bool allGoHere;

	/// <summary>
	/// Set to the interacting agent by the Attack, AllAttack, LockpickDoor and HackSomething cases
	/// and reset to null at the start of every press, so it names the commander of the last press
	/// that opened one of those target prompts and is null after any other press.
	/// </summary>
	public Agent interactor;

	/// <summary>
	/// References to lists supplied by the caller of DetermineButtons. This class only appends to
	/// them and never clears them, so whatever the caller passed in is kept and new buttons follow
	/// it. Entry i of buttons, buttonsExtra and buttonPrices together describe one button.
	/// </summary>
	private List<string> buttons;

	/// <summary>
	/// Extra label text per button, such as a percentage like " (45%)" or a withdrawal amount like
	/// " - $120", or an empty string. It stays aligned with buttons because AddButton writes all
	/// three lists together.
	/// </summary>
	private List<string> buttonsExtra;

	/// <summary>
	/// Price per button, 0 when an overload without a cost is used. PressedButton later receives
	/// this value as buttonPrice and passes it to moneySuccess or to the Bribe, hire and slave
	/// methods.
	/// </summary>
	private List<int> buttonPrices;

	/// <summary>
	/// Runs top to bottom with early returns: home base NPCs and the tutorial Soldier get fixed
	/// buttons, and far interactions only start or finish hacking. Property protection, failed
	/// understanding, zombie hatred and a struck-out Annoyed relation can end the method with no
	/// buttons. Past those gates it gathers quest, key, employee, per-name and follower-command
	/// buttons. Besides filling the lists it has side effects: NPC dialogue and sounds, turning
	/// toward the interactor, and for an arena Athlete a relationship change.
	/// </summary>
	public void DetermineButtons(Agent agent, Agent interactingAgent, List<string> buttons1, List<string> buttonsExtra1, List<int> buttonPrices1)
	{
		// Stored first because every AddButton overload writes into these fields; an AddButton
		// call before this assignment would find them unset.
		this.buttons = buttons1;
		this.buttonsExtra = buttonsExtra1;
		this.buttonPrices = buttonPrices1;
		// Records that the quest-giver branch already added "Quest", so a quest-ender quest on the
		// same NPC does not add a second identical button.
		bool flag1 = false;
		// Kick mode: when the agent being shown buttons is the local playerAgent itself, one
		// button per other named player is added, with the playerUniqueID as its text.
		// PressedButton has no case for those texts, so they reach its fall-through, which passes
		// the text to objectMult.KickPlayer. The method does not return here, so the later steps
		// still run.
		if (agent == agent.gc.playerAgent && agent.personalObjectButtonsType == "Kick")
		{
			for (int j = 0; j < agent.gc.playerAgentList.Count; j++)
			{
				Agent agent2 = agent.gc.playerAgentList[j];
				// Players whose agentRealName is null, empty or "E_" are left out, as is the local
				// player itself, so the list holds only other named players.
				if (agent2.agentRealName != "E_" && agent2.agentRealName != string.Empty && agent2.agentRealName != null && agent2 != agent.gc.playerAgent)
				{
					this.AddButton(agent2.playerUniqueID);
				}
			}
		}
		// Home base NPCs get only the lines and menu buttons below. The return after the switch
		// skips every relationship, quest and shop rule further down.
		if (agent.gc.levelType == "HomeBase")
		{
			string agentName = agent.agentName;
			switch (agentName)
			{
			case "Hobo":
			{
				agent.SayDialogue("Interact");
				agent.gc.audioHandler.Play(agent, "AgentTalk");
				break;
			}
			// In multiplayer the Gangbanger only talks. Otherwise it lists StartOnline plus the
			// player-count buttons for the modes not currently active; with coopMode set, for
			// example, the list is EndCoop, Start3Player, Start4Player, StartOnline. Three- and
			// four-player both use fourPlayerMode and are told apart by
			// sessionDataBig.threePlayer. The coopMode test comes before the fourPlayerMode tests,
			// so if both flags were set the coop list would be chosen.
			case "Gangbanger":
			{
				if (agent.gc.multiplayerMode)
				{
					agent.SayDialogue("Interact");
					agent.gc.audioHandler.Play(agent, "AgentTalk");
					break;
				}
				agent.SayDialogue("InteractHB");
				agent.gc.audioHandler.Play(agent, "AgentTalk");
				if (!agent.gc.fourPlayerMode && !agent.gc.coopMode)
				{
					this.AddButton("StartCoop");
					this.AddButton("Start3Player");
					this.AddButton("Start4Player");
					this.AddButton("StartOnline");
				}
				else if (agent.gc.coopMode)
				{
					this.AddButton("EndCoop");
					this.AddButton("Start3Player");
					this.AddButton("Start4Player");
					this.AddButton("StartOnline");
				}
				else if (agent.gc.fourPlayerMode && agent.gc.sessionDataBig.threePlayer)
				{
					this.AddButton("EndCoop");
					this.AddButton("StartCoop");
					this.AddButton("Start4Player");
					this.AddButton("StartOnline");
				}
				else if (agent.gc.fourPlayerMode && !agent.gc.sessionDataBig.threePlayer)
				{
					this.AddButton("EndCoop");
					this.AddButton("StartCoop");
					this.AddButton("Start3Player");
					this.AddButton("StartOnline");
				}
				break;
			}
			case "Soldier":
			{
				agent.SayDialogue("InteractHB");
				agent.gc.audioHandler.Play(agent, "AgentTalk");
				// The home base menu buttons (Loadouts, Challenges, UnlockTraits, UnlockItems) are
				// handled in PressedButton by opening a scrolling menu and stopping the
				// interaction.
				this.AddButton("Loadouts");
				break;
			}
			case "Hacker":
			{
				agent.SayDialogue("InteractHB");
				agent.gc.audioHandler.Play(agent, "AgentTalk");
				this.AddButton("Challenges");
				break;
			}
			case "Doctor":
			{
				// Right after the tutorial, talking to the Doctor plays the DoctorAfterTutorial
				// cinematic instead of offering UnlockTraits. Once
				// cinematics.didDoctorAfterTutorial is set, later talks take the normal path.
				if (agent.gc.justFinishedTutorial && agent.gc.tutorialSeeDoctor && !agent.gc.cinematics.didDoctorAfterTutorial)
				{
					agent.gc.cinematics.DoctorAfterTutorial(agent);
					break;
				}
				agent.SayDialogue("InteractHB");
				agent.gc.audioHandler.Play(agent, "AgentTalk");
				this.AddButton("UnlockTraits");
				break;
			}
			case "Thief":
			{
				agent.SayDialogue("InteractHB");
				agent.gc.audioHandler.Play(agent, "AgentTalk");
				this.AddButton("UnlockItems");
				break;
			}
			case "Scientist":
			{
				agent.SayDialogue("InteractHB");
				agent.gc.audioHandler.Play(agent, "AgentTalk");
				break;
			}
			case "Athlete":
			{
				agent.SayDialogue("Interact");
				agent.gc.audioHandler.Play(agent, "AgentTalk");
				break;
			}
			case "Gorilla":
			{
				agent.SayDialogue("InteractHB");
				agent.gc.audioHandler.Play(agent, "AgentTalk");
				break;
			}
			case "Vampire":
			{
				agent.SayDialogue("Interact");
				agent.gc.audioHandler.Play(agent, "AgentTalk");
				break;
			}
			case "ShapeShifter":
			{
				agent.SayDialogue("Interact");
				agent.gc.audioHandler.Play(agent, "AgentTalk");
				break;
			}
			case "WerewolfB":
			{
				agent.SayDialogue("InteractHB");
				agent.gc.audioHandler.Play(agent, "AgentTalk");
				break;
			}
			case "Zombie":
			{
				agent.SayDialogue("InteractHB");
				agent.gc.audioHandler.Play(agent, "AgentTalk");
				break;
			}
			case "ResistanceLeader":
			{
				// extraVar picks the line: 30 gives the tutorial bathroom line, 3 outside
				// multiplayer gives the tutorial offer with a StartTutorial button, and any other
				// value gives the home base line. The talk sound plays on all three paths.
				if (agent.extraVar == 30)
				{
					agent.Say(agent.gc.nameDB.GetName("Tut_BathroomLine_2", "Dialogue"));
				}
				else if (agent.extraVar == 3 && !agent.gc.multiplayerMode)
				{
					agent.Say(agent.gc.nameDB.GetName("ResistanceLeaderGiveTutorialHB", "Dialogue"));
					this.AddButton("StartTutorial");
				}
				else
				{
					agent.SayDialogue("InteractHB");
				}
				agent.gc.audioHandler.Play(agent, "AgentTalk");
				break;
			}
			case "GangbangerB":
			{
				agent.SayDialogue("Interact");
				agent.gc.audioHandler.Play(agent, "AgentTalk");
				break;
			}
			default:
			{
				agent.SayDialogue("Interact");
				agent.gc.audioHandler.Play(agent, "AgentTalk");
				break;
			}
			}
			return;
		}
		// In the tutorial level only the Soldier is special: it offers EndTutorial and returns.
		// Any other NPC name continues into the normal rules below.
		if (agent.gc.levelType == "Tutorial")
		{
			string agentName = agent.agentName;

			if (agentName != null)
			{
				if (agentName == "Soldier")
				{
					agent.SayDialogue("Interact");
					agent.gc.audioHandler.Play(agent, "AgentTalk");
					this.AddButton("EndTutorial");
					return;
				}
			}
		}
		// A far interaction that is not across a counter is used only for hacking. Robot, CopBot
		// and Slave start a "Hacking" operating bar the first time. When it ends,
		// FinishedOperating routes to the FinishedHacking methods, which call
		// agent.DetermineButtons again while interactingFar is still set, and
		// justFinishedOperating then selects the hacked-state buttons. Any other name gets
		// nothing, and the return below stops all later rules.
		if (interactingAgent.interactionHelper.interactingFar && !interactingAgent.interactionHelper.interactingCounter)
		{
			string agentName = agent.agentName;

			if (agentName != null)
			{
				if (agentName == "Robot")
				{
					if (!agent.justFinishedOperating)
					{
						// The coroutine runs on the NPC with the interactor's current item. No
						// button is added on this pass, so the options appear only once the bar
						// completes and the buttons are determined again.
						agent.StartCoroutine(agent.Operating(interactingAgent, interactingAgent.interactingUsingItem, 2f, false, "Hacking"));
					}
					else
					{
						this.AddButton("TamperRobotAim");
					}
				}
				else if (agentName == "CopBot")
				{
					Debug.LogError("2: " + agent.justFinishedOperating);
					if (agent.justFinishedOperating)
					{
						this.AddButton("RobotEnrage");
					}
					else
					{
						agent.StartCoroutine(agent.Operating(interactingAgent, interactingAgent.interactingUsingItem, 2f, false, "Hacking"));
					}
				}
				else if (agentName == "Slave")
				{
					if (!agent.justFinishedOperating)
					{
						agent.StartCoroutine(agent.Operating(interactingAgent, interactingAgent.interactingUsingItem, 2f, false, "Hacking"));
					}
					else
					{
						// A hacked slave offers both deactivating and detonating its helmet;
						// PressedButton sends these to RemoveSlaveHelmetHack and BlowUpHelmet.
						this.AddButton("DeactivateHelmet");
						this.AddButton("BlowUpHelmet");
					}
				}
			}
			return;
		}
		// Guards whose modProtectsProperty is 1 or 2 react to a Hateful, Annoyed or Neutral
		// interactor by calling ProtectOwned or ProtectOwnedLight and turning toward them. The
		// relation is read again after that call, so the exit depends on what the protect call
		// left: level 1 stops only at Hateful, level 2 at Annoyed or Hateful. Friendlier
		// relations, or a protect call that leaves a milder relation, fall through to the normal
		// buttons.
		if (agent.objectMult.modProtectsProperty > 0)
		{
			string rel = agent.relationships.GetRel(interactingAgent);
			if (rel == "Hateful" || rel == "Annoyed" || rel == "Neutral")
			{
				if (agent.objectMult.modProtectsProperty == 1)
				{
					agent.relationships.ProtectOwned(interactingAgent, agent.relationships.GetRelationship(interactingAgent));
					agent.movement.RotateToObject(interactingAgent.go);
					if (agent.relationships.GetRel(interactingAgent) == "Hateful")
					{
						return;
					}
				}
				else if (agent.objectMult.modProtectsProperty == 2)
				{
					agent.relationships.ProtectOwnedLight(interactingAgent, agent.relationships.GetRelationship(interactingAgent));
					agent.movement.RotateToObject(interactingAgent.go);
					if (agent.relationships.GetRel(interactingAgent) == "Annoyed" || agent.relationships.GetRel(interactingAgent) == "Hateful")
					{
						return;
					}
				}
			}
		}
		// An NPC that cannot understand the interactor only talks and turns toward them; no
		// buttons are offered.
		if (!agent.CanUnderstandEachOther(interactingAgent, false))
		{
			agent.SayDialogue("Interact");
			agent.gc.audioHandler.Play(agent, "AgentTalk");
			agent.movement.RotateToObject(interactingAgent.go);
			return;
		}
		// With the EveryoneHatesZombie trait on the interactor, the interaction ends silently
		// unless this NPC is Aligned, Loyal, Friendly or Submissive toward them, or is itself
		// zombified.
		if (interactingAgent.statusEffects.hasTrait("EveryoneHatesZombie") && agent.relationships.GetRel(interactingAgent) != "Aligned" && agent.relationships.GetRel(interactingAgent) != "Loyal" && agent.relationships.GetRel(interactingAgent) != "Friendly" && agent.relationships.GetRel(interactingAgent) != "Submissive" && !agent.zombified)
		{
			return;
		}
		// An Annoyed NPC with more than one strike against the interactor offers nothing. The
		// exceptions are a member of the nonzero gang that is mugging this interactor and the NPC
		// carrying out the mugging; those continue so the Mafia case below can offer the mug
		// buttons.
		if (agent.relationships.GetRelCode(interactingAgent) == relStatus.Annoyed && agent.relationships.GetStrikes(interactingAgent) > 1f && (agent.gang != interactingAgent.gangMugging || agent.gang == 0) && agent.doingMugging != interactingAgent.agentID)
		{
			return;
		}
		// An active quest from this giver (not Failed or Done) adds "Quest"; a Completed quest
		// that this NPC ends adds it only when the giver branch did not.
		if (agent.questGiverQuest != null && agent.questGiverQuest.questStatus != "Failed" && agent.questGiverQuest.questStatus != "Done")
		{
			this.AddButton("Quest");
			flag1 = true;
		}
		if (agent.questEnderQuest != null && !flag1 && agent.questEnderQuest.questStatus == "Completed")
		{
			this.AddButton("Quest");
		}
		// flag2 and flag3 record whether the NPC carries a Key or a SafeCombination. On a
		// multiplayer client the objectMult.hasKey and hasSafeCombination flags can also set them.
		// flag2 is reused later by the Hotel clerk.
		bool flag2 = false;
		bool flag3 = false;
		if (agent.inventory.HasItem("Key"))
		{
			flag2 = true;
		}
		if (agent.inventory.HasItem("SafeCombination"))
		{
			flag3 = true;
		}
		if (agent.gc.multiplayerMode && !agent.gc.serverPlayer)
		{
			if (agent.objectMult.hasKey)
			{
				flag2 = true;
			}
			if (agent.objectMult.hasSafeCombination)
			{
				flag3 = true;
			}
		}
		// A non-player NPC that is Aligned, Loyal or Submissive hands the items over for free, in
		// one combined button when it carries both. Otherwise an interactor with ArtOfTheDeal can
		// buy them. Player agents get neither.
		if ((agent.relationships.GetRel(interactingAgent) == "Aligned" || agent.relationships.GetRel(interactingAgent) == "Loyal" || agent.relationships.GetRel(interactingAgent) == "Submissive") && agent.isPlayer == 0)
		{
			if (flag2 && flag3)
			{
				this.AddButton("GiveMeKeyAndSafeCombination");
			}
			else if (flag2)
			{
				this.AddButton("GiveMeKey");
			}
			else if (flag3)
			{
				this.AddButton("GiveMeSafeCombination");
			}
		}
		else if (interactingAgent.statusEffects.hasTrait("ArtOfTheDeal") && agent.isPlayer == 0)
		{
			// In a Hotel the key is not offered through this path, so a Hotel NPC holding both
			// items offers only BuySafeCombination here; the Hotel clerk case lists the key
			// separately as BuyKeyHotel.
			if (flag2 && agent.startingChunkRealDescription != "Hotel" && flag3)
			{
				this.AddButton("BuyKeyAndSafeCombination", agent.determineMoneyCost("BuyKeyAndSafeCombination"));
			}
			else if (flag2 && agent.startingChunkRealDescription != "Hotel")
			{
				this.AddButton("BuyKey", agent.determineMoneyCost("BuyKey"));
			}
			else if (flag3)
			{
				this.AddButton("BuySafeCombination", agent.determineMoneyCost("BuySafeCombination"));
			}
		}
		// Employer-related flags, turned into buttons after the per-name switch: flag4 GiveItem,
		// flag5 follow and guard commands, flag6 attack commands, flag7 YoureFree, flag8 YouCanGo,
		// flag9 AdministerTreatment. Because they are added last, a per-name case may list one of
		// them first, and the Contains checks at the end then skip the duplicate.
		bool flag4 = false;
		bool flag5 = false;
		bool flag6 = false;
		bool flag7 = false;
		bool flag8 = false;
		bool flag9 = false;
		if (agent.employer == interactingAgent)
		{
			flag4 = true;
			if (agent.CanCommandStandGuard(agent, interactingAgent))
			{
				flag5 = true;
			}
			if (agent.CanCommandAttack(agent, interactingAgent))
			{
				flag6 = true;
			}
			if (agent.slaveOwners.Contains(interactingAgent))
			{
				flag7 = true;
			}
			// YouCanGo starts allowed for an employee but is withdrawn while the NPC is a rescue
			// target whose quest is not Done (on a client, while objectMult.rescuingForQuest is
			// set), and when the interactor owns it as a slave.
			flag8 = true;
			if (agent.rescueForQuest != null && agent.rescueForQuest.questStatus != "Done")
			{
				flag8 = false;
			}
			if (!agent.gc.serverPlayer && agent.objectMult.rescuingForQuest)
			{
				flag8 = false;
			}
			if (agent.slaveOwners.Contains(interactingAgent))
			{
				flag8 = false;
			}
			if (interactingAgent.statusEffects.hasTrait("MedicalProfessional"))
			{
				flag9 = true;
			}
		}
		// A former employer keeps only GiveItem and, with MedicalProfessional,
		// AdministerTreatment; the command and dismissal buttons need the current-employer check
		// above.
		if (agent.formerEmployer == interactingAgent)
		{
			flag4 = true;
			if (interactingAgent.statusEffects.hasTrait("MedicalProfessional"))
			{
				flag9 = true;
			}
		}
		// quest holds a Kill or KillAll quest targeting this NPC, which leads to the leave-town
		// buttons. quest2 holds another quest type tied to it, which may lead to the quest-item
		// buttons, and flag10 decides whether those item buttons appear. A client takes quest2
		// from its quest sheet slot when objectMult.hasQuestItem is set, and that path sets flag10
		// directly. The server reads agent.killForQuest and splits it by type.
		bool flag10 = false;
		Quest quest = null;
		Quest quest2 = null;
		if (!agent.gc.serverPlayer)
		{
			if (agent.objectMult.hasQuestItem && agent.objectMultPlayfield.questNum != -1)
			{
				quest2 = agent.gc.mainGUI.questSheetScript.questSlot[agent.objectMultPlayfield.questNum].myQuest;
				flag10 = true;
			}
			else if (agent.killForQuest != null && (agent.killForQuest.questType == "Kill" || agent.killForQuest.questType == "KillAll"))
			{
				quest = agent.killForQuest;
			}
		}
		else if (agent.killForQuest != null)
		{
			if (agent.killForQuest.questType == "Kill" || agent.killForQuest.questType == "KillAll")
			{
				quest = agent.killForQuest;
			}
			else
			{
				quest2 = agent.killForQuest;
			}
		}
		// A live kill target (status not Failed, NotAccepted or Done, not zombified) can be asked
		// or threatened to leave town. A friendly-side NPC not yet asked gets the polite option
		// with its success percentage; once objectMultExtra.didAsk is set, which both leave-town
		// actions do, only the threat remains.
		if (quest != null && quest.questStatus != "Failed" && quest.questStatus != "NotAccepted" && quest.questStatus != "Done" && !agent.zombified)
		{
			if ((agent.relationships.GetRel(interactingAgent) == "Friendly" || agent.relationships.GetRel(interactingAgent) == "Aligned" || agent.relationships.GetRel(interactingAgent) == "Loyal" || agent.relationships.GetRel(interactingAgent) == "Submissive") && !agent.objectMultExtra.didAsk)
			{
				// The label uses FindAskPercentage with false, and the threat label uses
				// FindThreat with false, while the action methods call them with true.
				this.AddButton("AskLeaveTown", " (" + agent.relationships.FindAskPercentage(interactingAgent, false) + "%)");
			}
			else
			{
				this.AddButton("ThreatenLeaveTown", " (" + agent.relationships.FindThreat(interactingAgent, false) + "%)");
			}
		}

		// For a KillAndRetrieve quest the item buttons also need the NPC to carry an item flagged
		// questItem. This loop only ever turns flag10 on, so the client path above can set it
		// without this item check.
		if (quest2 != null && quest2.questType == "KillAndRetrieve" && quest2.questStatus != "Failed" && quest2.questStatus != "NotAccepted")
		{
			foreach (InvItem invItem in agent.inventory.InvItemList)
			{
				if (invItem.questItem)
				{
					flag10 = true;
				}
			}
		}
		// Loyal-side NPCs give the quest item freely. Others can be paid with an item of enough
		// value or with money, or threatened with a shown success percentage.
		if (flag10)
		{
			if (agent.relationships.GetRel(interactingAgent) == "Aligned" || agent.relationships.GetRel(interactingAgent) == "Loyal" || agent.relationships.GetRel(interactingAgent) == "Submissive")
			{
				this.AddButton("GiveMeQuestItem");
			}
			else
			{
				this.AddButton("BribeQuestItem");
				this.AddButton("BribeQuestMoney", agent.determineMoneyCost("BribeQuest"));
				this.AddButton("Threaten", " (" + agent.relationships.FindThreat(interactingAgent, false) + "%)");
			}
		}
		// A ghost player (or ghost with a nonzero playerColor) can be revived by a living
		// interactor, either by spending half of the reviver's health or by paying; see the
		// ReviveTakeHealth and Revive cases in PressedButton.
		if ((agent.isPlayer > 0 || agent.playerColor != 0) && agent.ghost && !interactingAgent.ghost)
		{
			this.AddButton("ReviveTakeHealth");
			this.AddButton("Revive", agent.determineMoneyCost("Revive"));
		}
		else if (agent.isPlayer <= 0)
		{
			// An NPC being rescued for a quest, other than a Slave, only talks and turns; every
			// other non-player NPC picks its buttons by agentName in the switch below.
			if (agent.objectMult.rescuingForQuest && agent.agentName != "Slave")
			{
				if (agent.agentName == "Gorilla")
				{
					agent.SayDialogue("InteractB");
				}
				else
				{
					agent.SayDialogue("Interact");
				}
				agent.gc.audioHandler.Play(agent, "AgentTalk");
				agent.movement.RotateToObject(interactingAgent.go);
			}
			else
			{
				string agentName = agent.agentName;
				switch (agentName)
				{
				case "Alien":
				{
					agent.SayDialogue("Interact");
					agent.gc.audioHandler.Play(agent, "AgentTalk");
					break;
				}
				case "Athlete":
				{
					// flag12 notes that an arena line was already spoken, so the generic Interact
					// line is skipped. Unlike the other cases, the Athlete plays the talk sound
					// before deciding what to say.
					bool flag12 = false;
					agent.gc.audioHandler.Play(agent, "AgentTalk");
					if (agent.specialInvDatabase != null)
					{
						this.AddButton("Buy");
						if (interactingAgent.inventory.HasItem("FreeItemVoucher"))
						{
							this.AddButton("UseVoucher");
						}
					}
					if (interactingAgent.statusEffects.hasTrait("CanBorrowMoney"))
					{
						this.AddButton("BorrowMoney");
					}
					// In an Arena chunk the first EventTriggerFloor in the same chunk decides the
					// Athlete's line; the break at the end of the match stops after that floor. A
					// non-functional floor that is not waiting on a payout result means no more
					// fights.
					if (agent.startingChunkRealDescription == "Arena")
					{
						for (int k = 0; k < agent.gc.objectRealList.Count; k++)
						{
							ObjectReal objectReal = agent.gc.objectRealList[k];
							if (objectReal.startingChunk == agent.startingChunk && objectReal.objectName == "EventTriggerFloor")
							{
								EventTriggerFloor eventTriggerFloor = (EventTriggerFloor)objectReal;
								if (!eventTriggerFloor.functional && eventTriggerFloor.triggerState != "NeedToPayOut" && eventTriggerFloor.triggerState != "NoPayout" && eventTriggerFloor.triggerState != "Cheated")
								{
									agent.SayDialogue("NoMoreFights");
									flag12 = true;
								}
								else if (eventTriggerFloor.triggerState == "Initial")
								{
									bool flag13 = false;
									// Offering a fight makes the Athlete Friendly toward every
									// player and employed agent it does not already hate or hold
									// as Aligned or Loyal, before any button is pressed. flag13
									// notes whether someone other than the interactor was
									// affected, which picks the plural line.
									for (int l = 0; l < agent.gc.agentList.Count; l++)
									{
										Agent agent2 = agent.gc.agentList[l];

										if (agent2.isPlayer > 0 || agent2.employer != null)
										{
											if (agent.relationships.GetRel(agent2) != "Hateful" && agent.relationships.GetRel(agent2) != "Aligned" && agent.relationships.GetRel(agent2) != "Loyal")
											{
												agent.relationships.SetRel(agent2, "Friendly");
												if (agent2 != interactingAgent)
												{
													flag13 = true;
												}
											}
										}
									}
									if (flag13)
									{
										agent.SayDialogue("AskToStartFightMultiple");
									}
									else
									{
										agent.SayDialogue("AskToStartFight");
									}
									flag12 = true;
									this.AddButton("SignUpToFight");
								}
								else if (eventTriggerFloor.triggerState == "FightSignedUp")
								{
									agent.SayDialogue("SignedUpToFight");
									flag12 = true;
								}
								else if (eventTriggerFloor.triggerState == "FightStarted")
								{
									agent.SayDialogue("FightCheer");
									flag12 = true;
								}
								else if (eventTriggerFloor.triggerState == "NeedToPayOut")
								{
									// Only the NeedToPayOut state adds PayOutFight; the
									// PayOutFight method then checks that the interactor is the
									// floor's triggerAgent.
									agent.SayDialogue("NoMoreFights");
									flag12 = true;
									this.AddButton("PayOutFight");
								}
								else if (eventTriggerFloor.triggerState == "NoPayout")
								{
									agent.SayDialogue("LostFightNoPayout");
									flag12 = true;
								}
								else if (eventTriggerFloor.triggerState == "Cheated")
								{
									agent.SayDialogue("CheatedNoPayout");
									flag12 = true;
								}
								else if (eventTriggerFloor.triggerState == "FightsOver")
								{
									agent.SayDialogue("NoMoreFights");
									flag12 = true;
								}
								break;
							}
						}
					}
					if (!flag12)
					{
						agent.SayDialogue("Interact");
					}
					break;
				}
				case "Bartender":
				{
					agent.SayDialogue("Interact");
					agent.gc.audioHandler.Play(agent, "AgentTalk");
					if (agent.specialInvDatabase != null)
					{
						this.AddButton("Buy");
						if (interactingAgent.inventory.HasItem("FreeItemVoucher"))
						{
							this.AddButton("UseVoucher");
						}
					}
					if (interactingAgent.statusEffects.hasTrait("CanBorrowMoney"))
					{
						this.AddButton("BorrowMoney");
					}
					break;
				}
				// Bouncer order: a metal detector in the chunk turns the talk into weapon storage
				// (in an Arena, only once a fight is signed up); a DeportationCenter bouncer just
				// talks; friendly-side relations need no money; everyone else is offered a drink
				// bribe and a money payment.
				case "Bouncer":
				{
					agent.gc.audioHandler.Play(agent, "AgentTalk");
					string rel = agent.relationships.GetRel(interactingAgent);
					if (this.HasMetalDetector(agent, interactingAgent))
					{
						if (agent.startingChunkRealDescription == "Arena")
						{
							// This loop visits every EventTriggerFloor in the chunk without
							// stopping; each match speaks a line, and a FightSignedUp floor adds
							// LeaveWeaponsBehind.
							for (int k = 0; k < agent.gc.objectRealList.Count; k++)
							{
								ObjectReal objectReal2 = agent.gc.objectRealList[k];
								if (objectReal2.startingChunk == agent.startingChunk && objectReal2.objectName == "EventTriggerFloor")
								{
									EventTriggerFloor eventTriggerFloor2 = (EventTriggerFloor)objectReal2;
									if (eventTriggerFloor2.triggerState == "Initial")
									{
										agent.SayDialogue("TalkToAthlete");
									}
									else if (eventTriggerFloor2.triggerState == "FightSignedUp")
									{
										agent.SayDialogue("CanKeepWeaponsSafe");
										this.AddButton("LeaveWeaponsBehind");
									}
									else
									{
										agent.SayDialogue("Interact");
									}
								}
							}
						}
						else
						{
							agent.SayDialogue("CanKeepWeaponsSafe");
							this.AddButton("LeaveWeaponsBehind");
						}
					}
					else if (agent.startingChunkRealDescription == "DeportationCenter")
					{
						agent.SayDialogue("Interact");
					}
					else if (rel == "Friendly" || rel == "Aligned" || rel == "Loyal" || rel == "Submissive")
					{
						agent.SayDialogue("DontNeedMoney");
					}
					else
					{
						agent.SayDialogue("Interact");
						// Beer is checked before Whiskey, so at most one drink bribe button
						// appears; either one consumes a single bottle through Bribe.
						if (interactingAgent.inventory.HasItem("Beer"))
						{
							this.AddButton("BribeBeer");
						}
						else if (interactingAgent.inventory.HasItem("Whiskey"))
						{
							this.AddButton("BribeWhiskey");
						}
						// Venue chunks label the payment PayEntranceFee. PressedButton routes
						// PayEntranceFee and Bribe to the same Bribe call, and both are priced by
						// determineMoneyCost("Bribe").
						if (agent.startingChunkRealDescription == "Bar" || agent.startingChunkRealDescription == "DanceClub" || agent.startingChunkRealDescription == "Arena" || agent.startingChunkRealDescription == "MusicHall")
						{
							this.AddButton("PayEntranceFee", agent.determineMoneyCost("Bribe"));
						}
						else
						{
							this.AddButton("Bribe", agent.determineMoneyCost("Bribe"));
						}
					}
					break;
				}
				case "ButlerBot":
				{
					agent.SayDialogue("Interact");
					agent.gc.audioHandler.Play(agent, "AgentTalk");
					break;
				}
				case "Celebrity":
				{
					agent.SayDialogue("Interact");
					agent.gc.audioHandler.Play(agent, "AgentTalk");
					if (agent.employer == null)
					{
						// An unemployed Celebrity is priced with determineMoneyCost(50, "Job");
						// once employed it offers SweetTalk and StandGuard instead.
						this.AddButton("Hire as Celebrity", agent.determineMoneyCost(50, "Job"));
					}
					else
					{
						this.AddButton("SweetTalk");
						this.AddButton("StandGuard");
					}
					break;
				}
				// The Clerk's buttons depend on the chunk it started in; a chunk not listed here
				// gives only the Interact line.
				case "Clerk":
				{
					agent.gc.audioHandler.Play(agent, "AgentTalk");
					string rel = agent.relationships.GetRel(interactingAgent);
					// In a DeportationCenter, UpperCrusty interactors are turned away,
					// friendly-side ones need no money, and others may bribe with money or an
					// item. BorrowMoney is checked separately, so a CanBorrowMoney interactor also
					// hears a second Interact line.
					if (agent.startingChunkRealDescription == "DeportationCenter")
					{
						if (interactingAgent.upperCrusty)
						{
							agent.SayDialogue("NoDeportationUpperCrusty");
						}
						else if (rel == "Friendly" || rel == "Aligned" || rel == "Loyal" || rel == "Submissive")
						{
							agent.SayDialogue("DontNeedMoney");
						}
						else
						{
							agent.SayDialogue("Interact");
							this.AddButton("BribeDeportation", agent.determineMoneyCost("BribeDeportation"));
							this.AddButton("BribeDeportationItem");
						}
						if (interactingAgent.statusEffects.hasTrait("CanBorrowMoney"))
						{
							agent.SayDialogue("Interact");
							this.AddButton("BorrowMoney");
						}
					}
					else if (agent.startingChunkRealDescription == "Bank")
					{
						// sessionData.investment is indexed by isPlayer directly, while the
						// BorrowMoney case indexes debtAmount by isPlayer - 1. A nonzero holding
						// replaces the greeting with the current stockPrice in two decimals, for
						// example " $12.50 ".
						if (agent.gc.sessionData.investment[interactingAgent.isPlayer] != 0)
						{
							agent.gc.spawnerMain.SpawnTalkText(agent, agent.gc.nameDB.GetName("NA_StockPrice", "Dialogue") + " $" + agent.gc.sessionData.stockPrice.ToString("F2") + " ", false);
						}
						else
						{
							agent.SayDialogue("Interact");
						}
						// At the Bank BorrowMoney is offered without the CanBorrowMoney trait, and
						// the 200 debt cap is checked only when it is pressed. PayBackDebt appears
						// at any of the three InDebt levels and is priced by CalculateDebt.
						this.AddButton("BorrowMoney");
						if (interactingAgent.statusEffects.hasStatusEffect("InDebt") || interactingAgent.statusEffects.hasStatusEffect("InDebt2") || interactingAgent.statusEffects.hasStatusEffect("InDebt3"))
						{
							this.AddButton("PayBackDebt", interactingAgent.CalculateDebt());
						}
						// Three fixed investment tiers, which PressedButton turns into 50, 100 and
						// 200 shares after payment. WithdrawInvestment shows the current value
						// from FindStockMoney in its label.
						this.AddButton("InvestMoney", agent.determineMoneyCost("Investment"));
						this.AddButton("InvestMoney2", agent.determineMoneyCost("Investment2"));
						this.AddButton("InvestMoney3", agent.determineMoneyCost("Investment3"));
						if (agent.gc.sessionData.investment[interactingAgent.isPlayer] != 0)
						{
							this.AddButton("WithdrawInvestment", " - $" + agent.gc.FindStockMoney(agent.gc.sessionData.investment[interactingAgent.isPlayer]));
						}
						if (interactingAgent.bigQuest == "Hobo")
						{
							this.AddButton("PutMoneyTowardHome", agent.determineMoneyCost("PutMoneyTowardHome"));
						}
					}
					else if (agent.startingChunkRealDescription == "Hospital")
					{
						agent.SayDialogue("Interact");
						// The label matches GiveBlood's constants: 20 health for 20 money.
						this.AddButton("GiveBlood", " - 20HP/$20");
					}
					else if (agent.startingChunkRealDescription == "MovieTheater")
					{
						agent.SayDialogue("Interact");
						if (agent.specialInvDatabase != null)
						{
							this.AddButton("Buy");
							if (interactingAgent.inventory.HasItem("FreeItemVoucher"))
							{
								this.AddButton("UseVoucher");
							}
						}
					}
					else if (agent.startingChunkRealDescription == "Hotel")
					{
						agent.SayDialogue("Interact");
						// flag2 was set before the switch from the clerk's own inventory (or
						// objectMult.hasKey on a client); the price is the plain BuyKey cost.
						if (flag2)
						{
							this.AddButton("BuyKeyHotel", agent.determineMoneyCost("BuyKey"));
						}
					}
					else if (agent.startingChunkRealDescription == "OfficeBuilding")
					{
						if (agent.gc.sessionData.investment[interactingAgent.isPlayer] != 0)
						{
							agent.gc.spawnerMain.SpawnTalkText(agent, agent.gc.nameDB.GetName("NA_StockPrice", "Dialogue") + " $" + agent.gc.sessionData.stockPrice.ToString("F2") + " ", false);
						}
						else
						{
							agent.SayDialogue("Interact");
						}
						this.AddButton("InvestMoney", agent.determineMoneyCost("Investment"));
						this.AddButton("InvestMoney2", agent.determineMoneyCost("Investment2"));
						this.AddButton("InvestMoney3", agent.determineMoneyCost("Investment3"));
						if (agent.gc.sessionData.investment[interactingAgent.isPlayer] != 0)
						{
							this.AddButton("WithdrawInvestment", " - $" + agent.gc.FindStockMoney(agent.gc.sessionData.investment[interactingAgent.isPlayer]));
						}
					}
					else if (agent.startingChunkRealDescription == "MayorOffice")
					{
						// RunForOffice is listed regardless of relationship. The badge buttons
						// need the clerk to hold a MayorBadge (a client may learn this from
						// objectMultExtraVars.hasMayorBadge) and the interactor not to hold one.
						agent.SayDialogue("Interact");
						if (!interactingAgent.statusEffects.hasTrait("UpperCrusty"))
						{
							this.AddButton("BecomeUpperCruster", agent.determineMoneyCost("BecomeUpperCruster"));
						}
						this.AddButton("RunForOffice");
						bool flag14 = false;
						if (agent.inventory.HasItem("MayorBadge"))
						{
							flag14 = true;
						}
						if (agent.gc.multiplayerMode && !agent.gc.serverPlayer && agent.objectMultExtraVars.hasMayorBadge)
						{
							flag14 = true;
						}
						if (!interactingAgent.inventory.HasItem("MayorBadge") && flag14)
						{
							if (agent.relationships.GetRel(interactingAgent) == "Aligned" || agent.relationships.GetRel(interactingAgent) == "Loyal" || agent.relationships.GetRel(interactingAgent) == "Submissive")
							{
								this.AddButton("GiveMeMayorBadge");
							}
							else
							{
								this.AddButton("BribeMayorBadge");
								this.AddButton("BribeMayorBadgeMoney", agent.determineMoneyCost("BribeMayorBadge"));
								this.AddButton("ThreatenMayorBadge", " (" + agent.relationships.FindThreat(interactingAgent, false) + "%)");
							}
						}
					}
					else
					{
						agent.SayDialogue("Interact");
					}
					break;
				}
				case "Cop":
				{
					agent.gc.audioHandler.Play(agent, "AgentTalk");
					// Enforcers get the alternate line and no bribe. For others, the AboveTheLaw
					// or UpperCrusty test is the same one the BribeCops case repeats at press
					// time.
					if (!interactingAgent.enforcer)
					{
						if (interactingAgent.aboveTheLaw || interactingAgent.upperCrusty)
						{
							agent.SayDialogue("DontNeedMoney");
						}
						else
						{
							agent.SayDialogue("Interact");
							this.AddButton("BribeCops", agent.determineMoneyCost("BribeCops"));
						}
					}
					else
					{
						agent.SayDialogue("InteractB");
					}
					break;
				}
				case "Cop2":
				{
					agent.gc.audioHandler.Play(agent, "AgentTalk");
					if (!interactingAgent.enforcer)
					{
						agent.SayDialogue("Interact");
					}
					else
					{
						agent.SayDialogue("InteractB");
					}
					// Promotion needs the Cop big quest on an agent that is not already Cop2, a
					// completed big quest run, and a late enough level: curLevel at least 13
					// without level6Ready, or levelTheme 5 with it.
					if (interactingAgent.bigQuest == "Cop" && interactingAgent.agentName != "Cop2" && ((!agent.gc.level6Ready && agent.gc.sessionDataBig.curLevel >= 13) || (agent.gc.level6Ready && agent.gc.levelTheme == 5)) && interactingAgent.gc.quests.CheckIfBigQuestCompleteRun(interactingAgent, true))
					{
						this.AddButton("PromoteMeToSupercop");
					}
					break;
				}
				case "CopBot":
				{
					agent.gc.audioHandler.Play(agent, "AgentTalk");
					// Only the CopBot currently accosting this interactor (copBotAccosting equal
					// to its agentID) offers a confiscation, chosen by its security type; the
					// three Mug methods reset copBotAccosting to -1.
					if (interactingAgent.copBotAccosting == agent.agentID)
					{
						if (agent.agentSecurityBeams.securityType == "Normal")
						{
							this.AddButton("MugDrugsAlcohol");
						}
						else if (agent.agentSecurityBeams.securityType == "Weapons")
						{
							this.AddButton("MugWeapons");
						}
						else if (agent.agentSecurityBeams.securityType == "ID")
						{
							this.AddButton("MugID");
						}
					}
					else
					{
						agent.SayDialogue("Interact");
					}
					break;
				}
				case "Cultist":
				{
					agent.SayDialogue("Interact");
					agent.gc.audioHandler.Play(agent, "AgentTalk");
					break;
				}
				case "Doctor":
				{
					agent.SayDialogue("Interact");
					agent.gc.audioHandler.Play(agent, "AgentTalk");
					this.AddButton("Heal", agent.determineMoneyCost("Heal"));
					break;
				}
				case "DrugDealer":
				{
					agent.SayDialogue("Interact");
					agent.gc.audioHandler.Play(agent, "AgentTalk");
					if (agent.specialInvDatabase != null)
					{
						this.AddButton("Buy");
						if (interactingAgent.inventory.HasItem("FreeItemVoucher"))
						{
							this.AddButton("UseVoucher");
						}
					}
					if (interactingAgent.statusEffects.hasTrait("CanBorrowMoney"))
					{
						this.AddButton("BorrowMoney");
					}
					break;
				}
				case "Firefighter":
				{
					agent.SayDialogue("Interact");
					agent.gc.audioHandler.Play(agent, "AgentTalk");
					break;
				}
				case "Gangbanger":
				{
					agent.SayDialogue("Interact");
					agent.gc.audioHandler.Play(agent, "AgentTalk");
					// An unemployed gang member can be hired. An interactor of the same agentName
					// gets JoinMe, which has price 0, and QualifyHireAsProtection skips payment
					// for a 0 price. A HiringVoucher adds a second HireAsProtection entry priced
					// 6666 ahead of the normal one.
					if (agent.employer == null)
					{
						if (interactingAgent.agentName != "Gangbanger")
						{
							if (interactingAgent.inventory.HasItem("HiringVoucher"))
							{
								this.AddButton("HireAsProtection", 6666);
							}
							this.AddButton("HireAsProtection", agent.determineMoneyCost("GangbangerHire"));
						}
						else
						{
							this.AddButton("JoinMe");
						}
					}
					break;
				}
				case "GangbangerB":
				{
					agent.SayDialogue("Interact");
					agent.gc.audioHandler.Play(agent, "AgentTalk");
					if (agent.employer == null)
					{
						if (interactingAgent.agentName != "GangbangerB")
						{
							if (interactingAgent.inventory.HasItem("HiringVoucher"))
							{
								this.AddButton("HireAsProtection", 6666);
							}
							this.AddButton("HireAsProtection", agent.determineMoneyCost("GangbangerHire"));
						}
						else
						{
							this.AddButton("JoinMe");
						}
					}
					break;
				}
				case "Ghost":
				{
					agent.SayDialogue("Interact");
					agent.gc.audioHandler.Play(agent, "AgentTalk");
					break;
				}
				case "Gorilla":
				{
					// A Gorilla is understood only by another Gorilla or when either side carries
					// a Translator; otherwise it only talks and turns. In a Mall with a nonzero
					// ownerID it offers Buy; an unemployed one can be hired at the fixed price
					// 6789 rather than a determineMoneyCost value.
					if (interactingAgent.agentName == "Gorilla" || interactingAgent.inventory.HasItem("Translator") || agent.inventory.HasItem("Translator"))
					{
						agent.SayDialogue("InteractB");
						agent.gc.audioHandler.Play(agent, "AgentTalk");
						if (agent.startingChunkRealDescription == "Mall" && agent.ownerID != 0)
						{
							if (agent.specialInvDatabase != null)
							{
								this.AddButton("Buy");
								if (interactingAgent.inventory.HasItem("FreeItemVoucher"))
								{
									this.AddButton("UseVoucher");
								}
							}
							if (interactingAgent.statusEffects.hasTrait("CanBorrowMoney"))
							{
								this.AddButton("BorrowMoney");
							}
						}
						else if (agent.employer == null)
						{
							if (interactingAgent.agentName != "Gorilla")
							{
								if (interactingAgent.inventory.HasItem("HiringVoucher"))
								{
									this.AddButton("HireAsProtection", 6666);
								}
								this.AddButton("HireAsProtection", 6789);
							}
							else
							{
								this.AddButton("JoinMe");
							}
						}
					}
					else
					{
						agent.SayDialogue("Interact");
						agent.gc.audioHandler.Play(agent, "AgentTalk");
						agent.movement.RotateToObject(interactingAgent.go);
					}
					break;
				}
				case "Guard":
				{
					agent.SayDialogue("Interact");
					agent.gc.audioHandler.Play(agent, "AgentTalk");
					break;
				}
				case "Hacker":
				{
					agent.SayDialogue("Interact");
					agent.gc.audioHandler.Play(agent, "AgentTalk");
					agent.movement.RotateToObject(interactingAgent.go);
					// Unemployed, the Hacker offers AssistMe (a HiringVoucher adds a 6666 entry,
					// as for hires). Employed, it offers HackSomething until
					// objectMultExtraVars.cantDoMoreTasks is set.
					if (agent.employer == null)
					{
						if (interactingAgent.inventory.HasItem("HiringVoucher"))
						{
							this.AddButton("AssistMe", 6666);
						}
						this.AddButton("AssistMe", agent.determineMoneyCost("HackerAssist"));
					}
					else if (!agent.objectMultExtraVars.cantDoMoreTasks)
					{
						this.AddButton("HackSomething");
					}
					break;
				}
				case "Hobo":
				{
					agent.SayDialogue("Interact");
					agent.gc.audioHandler.Play(agent, "AgentTalk");
					if (agent.employer == null)
					{
						if (interactingAgent.inventory.HasItem("HiringVoucher"))
						{
							this.AddButton("AssistMe", 6666);
						}
						this.AddButton("AssistMe", agent.determineMoneyCost("HoboAssist"));
					}
					else
					{
						// An employed Hobo offers CauseRuckus with no task limit check, unlike the
						// Hacker and the Thief.
						this.AddButton("CauseRuckus");
					}
					break;
				}
				case "Judge":
				{
					agent.SayDialogue("Interact");
					agent.gc.audioHandler.Play(agent, "AgentTalk");
					this.AddButton("IgnoreCrimesForLife", agent.determineMoneyCost(50));
					break;
				}
				case "Mafia":
				{
					agent.gc.audioHandler.Play(agent, "AgentTalk");
					// Mafia mug buttons need the NPC's nonzero gang to be the one mugging this
					// interactor and a Neutral or Annoyed relation.
					if (agent.gang == interactingAgent.gangMugging && agent.gang != 0 && (agent.relationships.GetRelCode(interactingAgent) == relStatus.Neutral || agent.relationships.GetRelCode(interactingAgent) == relStatus.Annoyed))
					{
						this.AddButton("MugMoney", agent.determineMoneyCost("Mug"));
						this.AddButton("MugItem");
						// The scan stops at the first agent that lists the interactor among its
						// slaveOwners, so MugSlave is added at most once.
						for (int num2 = 0; num2 < agent.gc.agentList.Count; num2++)
						{
							Agent agent3 = agent.gc.agentList[num2];

							if (agent3.slaveOwners.Contains(interactingAgent))
							{
								this.AddButton("MugSlave");
								break;
							}
						}
					}
					else
					{
						agent.SayDialogue("Interact");
					}
					break;
				}
				case "Mayor":
				{
					agent.SayDialogue("Interact");
					agent.gc.audioHandler.Play(agent, "AgentTalk");
					// The Wrestler big quest adds ChallengeToFight here once the run is complete;
					// the check at the end of DetermineButtons can add the same button for the
					// quest's target agent.
					if (interactingAgent.bigQuest == "Wrestler" && interactingAgent.gc.quests.CheckIfBigQuestCompleteRun(interactingAgent, true))
					{
						this.AddButton("ChallengeToFight");
					}
					this.AddButton("ThreatenMayor", " (" + agent.relationships.FindThreat(interactingAgent, false) + "%)");
					break;
				}
				case "Musician":
				{
					agent.SayDialogue("Interact");
					agent.gc.audioHandler.Play(agent, "AgentTalk");
					for (int m = 0; m < agent.gc.objectRealList.Count; m++)
					{
						ObjectReal objectReal3 = agent.gc.objectRealList[m];
						// Each undestroyed, functional Turntables in the same chunk within 1.28
						// units of the Musician adds a PlayBadMusic button when its speakers work
						// and bad music is not already playing.
						if (objectReal3.objectName == "Turntables" && objectReal3.startingChunk == agent.startingChunk && !objectReal3.destroyed && objectReal3.functional && Vector2.Distance(objectReal3.tr.position, agent.tr.position) < 1.28f)
						{
							Turntables turntables = (Turntables)objectReal3;
							if (turntables.SpeakersFunctional() && !turntables.badMusicPlaying)
							{
								this.AddButton("PlayBadMusic", agent.determineMoneyCost("PlayBadMusic"));
							}
						}
					}
					break;
				}
				case "OfficeDrone":
				{
					agent.gc.audioHandler.Play(agent, "AgentTalk");
					// The office drone takes one offering: OfferOfficeDrone sets
					// objectMultExtraVars.NetworkofferedOfficeDrone on both server and client,
					// which switches later talks to InteractB with no button.
					if (!agent.objectMultExtraVars.offeredOfficeDrone)
					{
						agent.SayDialogue("Interact");
						this.AddButton("OfferOfficeDrone");
					}
					else
					{
						agent.SayDialogue("InteractB");
					}
					break;
				}
				case "ResistanceLeader":
				{
					agent.SayDialogue("Interact");
					agent.gc.audioHandler.Play(agent, "AgentTalk");
					break;
				}
				case "Scientist":
				{
					agent.SayDialogue("Interact");
					agent.gc.audioHandler.Play(agent, "AgentTalk");
					// Identify opens a use-on prompt; UseItemOnObject charges the IdentifySyringe
					// price there, and only for an unidentified syringe.
					this.AddButton("Identify", agent.determineMoneyCost("IdentifySyringe"));
					break;
				}
				case "Shopkeeper":
				{
					agent.SayDialogue("Interact");
					agent.gc.audioHandler.Play(agent, "AgentTalk");
					if (agent.specialInvDatabase != null)
					{
						this.AddButton("Buy");
						if (interactingAgent.inventory.HasItem("FreeItemVoucher"))
						{
							this.AddButton("UseVoucher");
						}
					}
					if (interactingAgent.statusEffects.hasTrait("CanBorrowMoney"))
					{
						this.AddButton("BorrowMoney");
					}
					break;
				}
				case "Slave":
				{
					// Slave buttons depend on the interactor's link to the slave: its owner may
					// free it, a former owner hears InteractC, anyone else may try to remove the
					// helmet of an owned slave, and an unowned slave just talks.
					if (agent.slaveOwners.Contains(interactingAgent))
					{
						agent.SayDialogue("Interact");
						agent.gc.audioHandler.Play(agent, "AgentTalk");
						// Guarded because flag7 at the end of DetermineButtons can also add
						// YoureFree for an owned employee.
						if (!this.buttons.Contains("YoureFree"))
						{
							this.AddButton("YoureFree");
						}
					}
					else if (agent.formerSlaveOwner == interactingAgent)
					{
						// A former owner is only spoken to and faced; no freeing or helmet option
						// is offered.
						agent.SayDialogue("InteractC");
						agent.gc.audioHandler.Play(agent, "AgentTalk");
						agent.movement.RotateToObject(interactingAgent.go);
					}
					else if (agent.slaveOwners.Count > 0)
					{
						agent.SayDialogue("Interact");
						agent.gc.audioHandler.Play(agent, "AgentTalk");
						if (!agent.slaveOwners.Contains(interactingAgent))
						{
							// A SlaveHelmetRemover is preferred; only without one are Wrench and
							// Saw offered, each labelled with the tool's count.
							// FinishedRemovingSlaveHelmet later subtracts 30 from the Wrench
							// stack.
							bool flag15 = false;
							foreach (InvItem invItem2 in interactingAgent.inventory.InvItemList)
							{
								if (invItem2.invItemName == "SlaveHelmetRemover")
								{
									flag15 = true;
									this.AddButton("RemoveHelmetSlaveHelmetRemover");
									break;
								}
							}
							if (!flag15)
							{
								foreach (InvItem invItem3 in interactingAgent.inventory.InvItemList)
								{
									if (invItem3.invItemName == "Wrench")
									{
										this.AddButton("RemoveHelmetWrench", " (" + interactingAgent.inventory.FindItem("Wrench").invItemCount + ") -30");
										flag15 = true;
										break;
									}
								}
								foreach (InvItem invItem4 in interactingAgent.inventory.InvItemList)
								{
									if (invItem4.invItemName == "Saw")
									{
										this.AddButton("RemoveHelmetSaw", " (" + interactingAgent.inventory.FindItem("Saw").invItemCount + ") -30");
										flag15 = true;
										break;
									}
								}
							}
						}
					}
					else
					{
						agent.SayDialogue("InteractB");
						agent.gc.audioHandler.Play(agent, "AgentTalk");
					}
					break;
				}
				case "Slavemaster":
				{
					// When the interactor is itself this Slavemaster's slave, the only button buys
					// its own freedom; GiveSlave then frees it instead of handing over another
					// slave.
					if (interactingAgent.slaveOwners.Contains(agent))
					{
						agent.SayDialogue("InteractB");
						agent.gc.audioHandler.Play(agent, "AgentTalk");
						this.AddButton("SlaveBuyFreedom", agent.determineMoneyCost("SlavePurchase"));
					}
					else
					{
						agent.SayDialogue("Interact");
						agent.gc.audioHandler.Play(agent, "AgentTalk");
						if (agent.relationships.GetRel(interactingAgent) == "Aligned")
						{
							this.AddButton("GiveMeSlave");
						}
						else
						{
							// flag16 switches the price to QuestSlavePurchase when a slave this
							// master owns is a rescue quest target (on a client,
							// objectMult.rescuingForQuest); otherwise the regular SlavePurchase
							// price applies.
							bool flag16 = false;
							for (int n = 0; n < agent.gc.agentList.Count; n++)
							{
								Agent agent4 = agent.gc.agentList[n];
								if (agent4.agentName == "Slave" && agent4.slaveOwners.Contains(agent) && (agent4.rescueForQuest != null || (!agent4.gc.serverPlayer && agent4.objectMult.rescuingForQuest)))
								{
									flag16 = true;
									break;
								}
							}
							if (flag16)
							{
								this.AddButton("PurchaseSlave", agent.determineMoneyCost("QuestSlavePurchase"));
							}
							else
							{
								this.AddButton("PurchaseSlave", agent.determineMoneyCost("SlavePurchase"));
							}
						}
					}
					break;
				}
				case "Soldier":
				{
					agent.SayDialogue("Interact");
					agent.gc.audioHandler.Play(agent, "AgentTalk");
					// A Soldier in a Mall with a nonzero ownerID offers Buy; otherwise an
					// unemployed one can be hired.
					if (agent.startingChunkRealDescription == "Mall" && agent.ownerID != 0)
					{
						if (agent.specialInvDatabase != null)
						{
							this.AddButton("Buy");
							if (interactingAgent.inventory.HasItem("FreeItemVoucher"))
							{
								this.AddButton("UseVoucher");
							}
						}
						if (interactingAgent.statusEffects.hasTrait("CanBorrowMoney"))
						{
							this.AddButton("BorrowMoney");
						}
					}
					else if (agent.employer == null)
					{
						if (interactingAgent.inventory.HasItem("HiringVoucher"))
						{
							this.AddButton("HireAsProtection", 6666);
						}
						this.AddButton("HireAsProtection", agent.determineMoneyCost("SoldierHire"));
					}
					break;
				}
				case "Thief":
				{
					// HonorAmongThieves unlocks the Thief's Buy button and alternate line; hiring
					// and the LockpickDoor task are offered either way, gated on employment and
					// cantDoMoreTasks.
					if (interactingAgent.statusEffects.hasTrait("HonorAmongThieves"))
					{
						agent.SayDialogue("InteractB");
						agent.gc.audioHandler.Play(agent, "AgentTalk");
						if (agent.specialInvDatabase != null)
						{
							this.AddButton("Buy");
							if (interactingAgent.inventory.HasItem("FreeItemVoucher"))
							{
								this.AddButton("UseVoucher");
							}
						}
					}
					else
					{
						agent.SayDialogue("Interact");
						agent.gc.audioHandler.Play(agent, "AgentTalk");
						agent.movement.RotateToObject(interactingAgent.go);
					}
					if (agent.employer == null)
					{
						if (interactingAgent.inventory.HasItem("HiringVoucher"))
						{
							this.AddButton("AssistMe", 6666);
						}
						this.AddButton("AssistMe", agent.determineMoneyCost("ThiefAssist"));
					}
					else if (!agent.objectMultExtraVars.cantDoMoreTasks)
					{
						this.AddButton("LockpickDoor");
					}
					break;
				}
				case "UpperCruster":
				{
					agent.gc.audioHandler.Play(agent, "AgentTalk");
					// Becoming an UpperCruster through this NPC needs a Mall with a nonzero
					// ownerID and is unavailable when level6Ready is set; the MayorOffice clerk
					// offers the same button without that limit.
					if (agent.startingChunkRealDescription == "Mall" && agent.ownerID != 0 && !agent.gc.level6Ready)
					{
						if (interactingAgent.statusEffects.hasTrait("UpperCrusty"))
						{
							agent.SayDialogue("AlreadyUpperCruster");
						}
						else
						{
							agent.SayDialogue("Interact");
							this.AddButton("BecomeUpperCruster", agent.determineMoneyCost("BecomeUpperCruster"));
						}
					}
					else
					{
						agent.SayDialogue("Interact");
					}
					break;
				}
				case "Worker":
				{
					agent.SayDialogue("Interact");
					agent.gc.audioHandler.Play(agent, "AgentTalk");
					break;
				}
				case "Zombie":
				{
					// Zombies follow the Gorilla rule: another Zombie or a Translator on either
					// side gives InteractB, otherwise Interact and a turn toward the interactor.
					// No buttons are added.
					if (interactingAgent.agentName == "Zombie" || interactingAgent.inventory.HasItem("Translator") || agent.inventory.HasItem("Translator"))
					{
						agent.SayDialogue("InteractB");
						agent.gc.audioHandler.Play(agent, "AgentTalk");
					}
					else
					{
						agent.SayDialogue("Interact");
						agent.gc.audioHandler.Play(agent, "AgentTalk");
						agent.movement.RotateToObject(interactingAgent.go);
					}
					break;
				}
				default:
				{
					// Names without a case talk and turn toward the interactor; they can still
					// receive the quest, key and follower buttons added outside this switch.
					agent.SayDialogue("Interact");
					agent.gc.audioHandler.Play(agent, "AgentTalk");
					agent.movement.RotateToObject(interactingAgent.go);
					break;
				}
				}
			}
		}

		// Attack commands for the employer: AllAttack is listed ahead of Attack only when
		// FindNumFollowingCanAttack counts more than one follower, so a count of 2 gives both
		// buttons and a count of 1 gives Attack alone.
		if (flag6 && !this.buttons.Contains("Attack"))
		{
			int num3 = agent.FindNumFollowingCanAttack(interactingAgent);
			if (num3 > 1)
			{
				this.AddButton("AllAttack");
			}
			this.AddButton("Attack");
		}
		// The whole command block is skipped if any follow or guard button already exists. A
		// follower on a GoHere job gets FollowMe and any other job gets StandGuard, so exactly one
		// of the two appears; the All variants are added when more than one follower qualifies for
		// them.
		if (flag5 && !this.buttons.Contains("StandGuard") && !this.buttons.Contains("GoHere") && !this.buttons.Contains("AllGoHere") && !this.buttons.Contains("FollowMe") && !this.buttons.Contains("AllFollow"))
		{
			if (agent.FindNumFollowingCanFollow(interactingAgent) > 1)
			{
				this.AddButton("AllFollow");
			}
			if (agent.job == "GoHere")
			{
				this.AddButton("FollowMe");
			}
			if (agent.FindNumFollowingCanStandGuard(interactingAgent) > 1)
			{
				this.AddButton("AllStandGuard");
			}
			if (agent.job != "GoHere")
			{
				this.AddButton("StandGuard");
			}
		}
		// For non-player, non-butler NPCs: ArtOfTheDeal lets a living interactor open the NPC's
		// own inventory through BuyItem, and a ServeDrinks interactor carrying a Cocktail may
		// offer it to anyone but cop bots and ghosts.
		if (agent.isPlayer == 0 && !agent.butlerBot)
		{
			if (interactingAgent.statusEffects.hasTrait("ArtOfTheDeal"))
			{
				if (!interactingAgent.ghost)
				{
					this.AddButton("BuyItem");
				}
			}
			if (interactingAgent.statusEffects.hasTrait("ServeDrinks") && !agent.copBot && !agent.ghost && interactingAgent.inventory.HasItem("Cocktail"))
			{
				this.AddButton("OfferDrink");
			}
		}
		// The deferred employer buttons are added here, each skipped if a per-name case already
		// listed it.
		if (flag9 && !this.buttons.Contains("AdministerTreatment"))
		{
			this.AddButton("AdministerTreatment");
		}
		if (flag4 && !this.buttons.Contains("GiveItem"))
		{
			this.AddButton("GiveItem");
		}
		if (flag8 && !this.buttons.Contains("YouCanGo"))
		{
			this.AddButton("YouCanGo");
		}
		if (flag7 && !this.buttons.Contains("YoureFree"))
		{
			this.AddButton("YoureFree");
		}
		// The Wrestler's big quest target, matched by agentName against bigQuestTarget1, can be
		// challenged while bigQuestObjectCount is still 0.
		if (interactingAgent.bigQuest == "Wrestler" && agent.agentName == interactingAgent.objectMultExtraVars.bigQuestTarget1 && interactingAgent.objectMultExtraVars.bigQuestObjectCount == 0)
		{
			this.AddButton("ChallengeToFight");
		}
	}
	
	/// <summary>
	/// Shorthand overloads: a missing price is 0 and a missing label is an empty string, so every
	/// call ends in the three-argument form.
	/// </summary>
	public void AddButton(string buttonName)
	{
		this.AddButton(buttonName, 0, string.Empty);
	}

	public void AddButton(string buttonName, int moneyCost)
	{
		this.AddButton(buttonName, moneyCost, string.Empty);
	}

	public void AddButton(string buttonName, string extraCost)
	{
		this.AddButton(buttonName, 0, extraCost);
	}

	/// <summary>
	/// Appends to all three lists in one step. This is the only writer in this class, which keeps
	/// index i of buttons, buttonPrices and buttonsExtra describing the same button.
	/// </summary>
	public void AddButton(string buttonName, int moneyCost, string extraCost)
	{
		this.buttons.Add(buttonName);
		this.buttonPrices.Add(moneyCost);
		this.buttonsExtra.Add(extraCost);
	}

	/// <summary>
	/// Carries out the button whose text was chosen, with the price DetermineButtons stored for it.
	/// Actions that finish at once call StopInteraction; actions that open a follow-up prompt
	/// (ShowUseOn, ShowNPCChest, ShowTarget, the quest sheet) return without it so the interaction
	/// stays open for the second step. Text with no case, such as a player ID in Kick mode, reaches
	/// the code after the switch.
	/// </summary>
	public void PressedButton(Agent agent, Agent interactingAgent, string buttonText, int buttonPrice)
	{
		// num and flag are filled only by the AssistMe case; the slave cases pass their initial 0
		// and false to GiveSlave, which recomputes the follower count itself.
		int num = 0;
		bool flag = false;
		// The command fields describe only the current press, so they are reset before the switch.
		this.interactor = null;
		this.allAttack = false;
		this.allGoHere = false;
		switch (buttonText)
		{
		case "Done":
		{
			agent.StopInteraction();
			return;
		}
		case "AboutMe":
		{
			agent.gc.cinematics.AboutMeSoldier();
			return;
		}
		case "ContinueGame":
		{
			agent.gc.loadLevel.continueGame = true;
			agent.gc.loadLevel.NextLevel();
			return;
		}
		// Ending coop clears all three player-count flags and restarts with the scene change
		// forced; unlike the start cases it does not call saveGame.Invalidate first.
		case "EndCoop":
		{
			agent.gc.loadLevel.switchLevelMessage = "NoCoop";
			agent.gc.sessionDataBig.coopMode = false;
			agent.gc.sessionDataBig.fourPlayerMode = false;
			agent.gc.sessionDataBig.threePlayer = false;
			agent.gc.loadLevel.reallyMustDoSceneChange = true;
			agent.gc.loadLevel.RestartGame(0);
			return;
		}
		// The multiplayer starts invalidate the save, set the flag pair for the chosen mode (coop:
		// coopMode; three players: fourPlayerMode and threePlayer; four players: fourPlayerMode
		// alone), seed the four character slots and restart at 0.
		case "StartCoop":
		{
			agent.gc.saveGame.Invalidate(false);
			agent.gc.sessionDataBig.coopMode = true;
			agent.gc.sessionDataBig.fourPlayerMode = false;
			agent.gc.sessionDataBig.threePlayer = false;
			agent.gc.loadLevel.switchLevelMessage = "CoopMode";
			agent.gc.sessionDataBig.newCharacter = "Hobo";
			agent.gc.sessionDataBig.newCharacter2 = "Soldier";
			agent.gc.sessionDataBig.newCharacter3 = "Gangbanger";
			agent.gc.sessionDataBig.newCharacter4 = "Thief";
			agent.gc.loadLevel.reallyMustDoSceneChange = true;
			agent.gc.loadLevel.RestartGame(0);
			return;
		}
		case "Start3Player":
		{
			agent.gc.saveGame.Invalidate(false);
			agent.gc.sessionDataBig.coopMode = false;
			agent.gc.sessionDataBig.fourPlayerMode = true;
			agent.gc.sessionDataBig.threePlayer = true;
			agent.gc.loadLevel.switchLevelMessage = "CoopMode";
			agent.gc.sessionDataBig.newCharacter = "Hobo";
			agent.gc.sessionDataBig.newCharacter2 = "Soldier";
			agent.gc.sessionDataBig.newCharacter3 = "Gangbanger";
			agent.gc.sessionDataBig.newCharacter4 = "Thief";
			agent.gc.loadLevel.reallyMustDoSceneChange = true;
			agent.gc.loadLevel.RestartGame(0);
			return;
		}
		case "Start4Player":
		{
			agent.gc.saveGame.Invalidate(false);
			agent.gc.sessionDataBig.coopMode = false;
			agent.gc.sessionDataBig.fourPlayerMode = true;
			agent.gc.sessionDataBig.threePlayer = false;
			agent.gc.loadLevel.switchLevelMessage = "CoopMode";
			agent.gc.sessionDataBig.newCharacter = "Hobo";
			agent.gc.sessionDataBig.newCharacter2 = "Soldier";
			agent.gc.sessionDataBig.newCharacter3 = "Gangbanger";
			agent.gc.sessionDataBig.newCharacter4 = "Thief";
			agent.gc.loadLevel.reallyMustDoSceneChange = true;
			agent.gc.loadLevel.RestartGame(0);
			return;
		}
		case "StartOnline":
		{
			agent.gc.loadLevel.QuitToMainMenu("OpenOnline");
			return;
		}
		// The tutorial starts single player as Hobo, with challenges cleared and the daily run
		// text reset, restarting at 101 instead of 0.
		case "StartTutorial":
		{
			agent.gc.challenges.Clear();
			agent.gc.originalChallenges.Clear();
			agent.gc.SetDailyRunText();
			agent.gc.sessionDataBig.coopMode = false;
			agent.gc.sessionDataBig.fourPlayerMode = false;
			agent.gc.sessionDataBig.threePlayer = false;
			agent.gc.sessionDataBig.newCharacter = "Hobo";
			agent.gc.loadLevel.RestartGame(101);
			return;
		}
		// finishedTutorial is saved with the unlock data only the first time; later EndTutorial
		// presses just restart.
		case "EndTutorial":
		{
			if (!agent.gc.sessionDataBig.finishedTutorial)
			{
				agent.gc.sessionDataBig.finishedTutorial = true;
				agent.gc.unlocks.SaveUnlockData();
			}
			agent.gc.loadLevel.RestartGame(0);
			return;
		}
		// In coop or four-player mode the menu opens on the pressing player's own mainGUI;
		// otherwise the NPC's ShowScrollingMenu is used. Loadouts, Challenges, TraitUnlocks and
		// Achievements repeat this pattern.
		case "UnlockItems":
		{
			if (agent.gc.coopMode || agent.gc.fourPlayerMode)
			{
				interactingAgent.mainGUI.ShowScrollingMenuPersonal("Items", null);
			}
			else
			{
				agent.ShowScrollingMenu("Items");
			}
			agent.StopInteraction();
			return;
		}
		case "Loadouts":
		{
			if (agent.gc.coopMode || agent.gc.fourPlayerMode)
			{
				interactingAgent.mainGUI.ShowScrollingMenuPersonal("Loadouts", null);
			}
			else
			{
				agent.ShowScrollingMenu("Loadouts");
			}
			agent.StopInteraction();
			return;
		}
		case "Challenges":
		{
			if (agent.gc.coopMode || agent.gc.fourPlayerMode)
			{
				interactingAgent.mainGUI.ShowScrollingMenuPersonal("Challenges", null);
			}
			else
			{
				agent.ShowScrollingMenu("Challenges");
			}
			agent.StopInteraction();
			return;
		}
		case "UnlockTraits":
		{
			if (agent.gc.coopMode || agent.gc.fourPlayerMode)
			{
				interactingAgent.mainGUI.ShowScrollingMenuPersonal("TraitUnlocks", null);
			}
			else
			{
				agent.ShowScrollingMenu("TraitUnlocks");
			}
			agent.StopInteraction();
			return;
		}
		case "Achievements":
		{
			if (agent.gc.coopMode || agent.gc.fourPlayerMode)
			{
				interactingAgent.mainGUI.ShowScrollingMenuPersonal("Achievements", null);
			}
			else
			{
				agent.ShowScrollingMenu("Achievements");
			}
			agent.StopInteraction();
			return;
		}
		// The quest sheet is shown with this NPC as otherAgent; only the buttons are hidden, and
		// the interaction itself is not stopped.
		case "Quest":
		{
			Debug.Log("Getting Quest Info");
			agent.HideObjectButtons();
			interactingAgent.mainGUI.questSheetScript.otherAgent = agent;
			interactingAgent.mainGUI.ShowQuestSheet(interactingAgent);
			return;
		}
		case "Trade":
		{
			Debug.Log("Trading");
			agent.StopInteraction();
			return;
		}
		// The paid cases share one shape: the effect runs only when
		// agent.moneySuccess(buttonPrice) returns true, and the interaction stops either way.
		case "AlignWithMe":
		{
			if (!agent.moneySuccess(buttonPrice))
			{
				agent.StopInteraction();
				return;
			}
			this.AlignWithMe(agent, interactingAgent);
			agent.StopInteraction();
			return;
		}
		case "AlignWithMeAndFriends":
		{
			if (!agent.moneySuccess(buttonPrice))
			{
				agent.StopInteraction();
				return;
			}
			this.AlignWithMeAndFriends(agent, interactingAgent);
			agent.StopInteraction();
			return;
		}
		case "FollowMe":
		{
			this.FollowMe(agent, interactingAgent);
			agent.StopInteraction();
			return;
		}
		case "AllFollow":
		{
			this.AllFollow(agent, interactingAgent);
			agent.StopInteraction();
			return;
		}
		// Borrowing is refused at a recorded debt of 200 or more and otherwise gives 50 Money and
		// adds 50 debt, so from 0 a player can borrow four times (0, 50, 100 and 150 pass; 200 is
		// refused). debtAmount is indexed by isPlayer - 1.
		case "BorrowMoney":
		{
			if (agent.gc.sessionData.debtAmount[interactingAgent.isPlayer - 1] >= 200)
			{
				agent.SayDialogue("CantBorrowAnyMore");
				agent.gc.audioHandler.Play(interactingAgent, "CantDo");
				agent.StopInteraction();
				return;
			}
			// The Money stack is built before the space check so hasEmptySlotForItem tests this
			// exact stack of 50; because that check comes before the debt change, a full inventory
			// adds no debt.
			InvItem invItem = new InvItem();
			invItem.invItemName = "Money";
			invItem.ItemSetup(true);
			invItem.invItemCount = 50;
			if (!interactingAgent.inventory.hasEmptySlotForItem(invItem))
			{
				interactingAgent.inventory.PlayerFullResponse(interactingAgent);
				agent.StopInteraction();
				return;
			}
			interactingAgent.inventory.AddItem(invItem);
			agent.gc.sessionData.debtAmount[interactingAgent.isPlayer - 1] += 50;
			// InDebt is added only when no debt level is present, so an existing InDebt2 or
			// InDebt3 is left in place.
			if (!interactingAgent.statusEffects.hasStatusEffect("InDebt") && !interactingAgent.statusEffects.hasStatusEffect("InDebt2") && !interactingAgent.statusEffects.hasStatusEffect("InDebt3"))
			{
				interactingAgent.statusEffects.AddStatusEffect("InDebt");
			}
			this.BorrowMoney(agent, interactingAgent);
			interactingAgent.statusEffects.myStatusEffectDisplay.RefreshStatusEffectText();
			agent.StopInteraction();
			return;
		}
		// Paying back removes all three debt levels and zeroes the recorded debt; the PayBackDebt
		// method then deals with any gang stalking the interactor.
		case "PayBackDebt":
		{
			if (!agent.moneySuccess(buttonPrice))
			{
				agent.StopInteraction();
				return;
			}
			interactingAgent.statusEffects.RemoveStatusEffect("InDebt");
			interactingAgent.statusEffects.RemoveStatusEffect("InDebt2");
			interactingAgent.statusEffects.RemoveStatusEffect("InDebt3");
			agent.gc.sessionData.debtAmount[interactingAgent.isPlayer - 1] = 0;
			this.PayBackDebt(agent, interactingAgent);
			agent.StopInteraction();
			return;
		}
		// Investments use moneySuccess with a second false argument; the shares credited depend
		// only on the tier, 50, 100 or 200.
		case "InvestMoney":
		{
			if (!agent.moneySuccess(buttonPrice, false))
			{
				agent.StopInteraction();
				return;
			}
			this.InvestMoney(agent, interactingAgent, 50);
			agent.StopInteraction();
			return;
		}
		case "InvestMoney2":
		{
			if (!agent.moneySuccess(buttonPrice, false))
			{
				agent.StopInteraction();
				return;
			}
			this.InvestMoney(agent, interactingAgent, 100);
			agent.StopInteraction();
			return;
		}
		case "InvestMoney3":
		{
			if (!agent.moneySuccess(buttonPrice, false))
			{
				agent.StopInteraction();
				return;
			}
			this.InvestMoney(agent, interactingAgent, 200);
			agent.StopInteraction();
			return;
		}
		// Withdrawal has no payment step; WithdrawInvestment checks space itself and keeps the
		// shares if the Money does not fit.
		case "WithdrawInvestment":
		{
			this.WithdrawInvestment(agent, interactingAgent);
			agent.StopInteraction();
			return;
		}
		// Buy opens the NPC chest and leaves the interaction open; UseVoucher does the same and
		// also sets interactingAgent.usingVoucher.
		case "Buy":
		{
			agent.ShowNPCChest();
			return;
		}
		case "UseVoucher":
		{
			agent.ShowNPCChest();
			interactingAgent.usingVoucher = true;
			return;
		}
		// The give cases only check room, one free slot or two when key and combination come
		// together, because the items are moved with AddItemAtEmptySlot.
		case "GiveMeQuestItem":
		{
			if (!interactingAgent.inventory.hasEmptySlot())
			{
				interactingAgent.inventory.PlayerFullResponse(interactingAgent);
				agent.StopInteraction();
				return;
			}
			this.GiveMeQuestItem(agent, interactingAgent);
			agent.StopInteraction();
			return;
		}
		case "GiveMeKeyAndSafeCombination":
		{
			if (!interactingAgent.inventory.hasEmptySlots(2))
			{
				interactingAgent.inventory.PlayerFullResponse(interactingAgent);
				agent.StopInteraction();
				return;
			}
			this.GiveMeKeyAndSafeCombination(agent, interactingAgent);
			agent.StopInteraction();
			return;
		}
		case "GiveMeKey":
		{
			if (!interactingAgent.inventory.hasEmptySlot())
			{
				interactingAgent.inventory.PlayerFullResponse(interactingAgent);
				agent.StopInteraction();
				return;
			}
			this.GiveMeKey(agent, interactingAgent);
			agent.StopInteraction();
			return;
		}
		case "GiveMeSafeCombination":
		{
			if (!interactingAgent.inventory.hasEmptySlot())
			{
				interactingAgent.inventory.PlayerFullResponse(interactingAgent);
				agent.StopInteraction();
				return;
			}
			this.GiveMeSafeCombination(agent, interactingAgent);
			agent.StopInteraction();
			return;
		}
		case "GiveMeMayorBadge":
		{
			if (!interactingAgent.inventory.hasEmptySlot())
			{
				interactingAgent.inventory.PlayerFullResponse(interactingAgent);
				agent.StopInteraction();
				return;
			}
			this.GiveMeMayorBadge(agent, interactingAgent);
			agent.StopInteraction();
			return;
		}
		// Purchases check inventory space before money, so moneySuccess is never reached when the
		// items would not fit.
		case "BuyKeyAndSafeCombination":
		{
			if (!interactingAgent.inventory.hasEmptySlots(2))
			{
				interactingAgent.inventory.PlayerFullResponse(interactingAgent);
				agent.StopInteraction();
				return;
			}
			if (!agent.moneySuccess(buttonPrice))
			{
				agent.StopInteraction();
				return;
			}
			this.BuyKeyAndSafeCombination(agent, interactingAgent);
			agent.StopInteraction();
			return;
		}
		case "BuyKey":
		{
			if (!interactingAgent.inventory.hasEmptySlot())
			{
				interactingAgent.inventory.PlayerFullResponse(interactingAgent);
				agent.StopInteraction();
				return;
			}
			if (!agent.moneySuccess(buttonPrice))
			{
				agent.StopInteraction();
				return;
			}
			this.BuyKey(agent, interactingAgent);
			agent.StopInteraction();
			return;
		}
		// The Hotel purchase reuses BuyKey and then says BoughtHotelKey after BuyKey's own
		// ShopkeeperDeal line.
		case "BuyKeyHotel":
		{
			if (!interactingAgent.inventory.hasEmptySlot())
			{
				interactingAgent.inventory.PlayerFullResponse(interactingAgent);
				agent.StopInteraction();
				return;
			}
			if (!agent.moneySuccess(buttonPrice))
			{
				agent.StopInteraction();
				return;
			}
			this.BuyKey(agent, interactingAgent);
			agent.SayDialogue("BoughtHotelKey");
			agent.StopInteraction();
			return;
		}
		case "BuySafeCombination":
		{
			if (!interactingAgent.inventory.hasEmptySlot())
			{
				interactingAgent.inventory.PlayerFullResponse(interactingAgent);
				agent.StopInteraction();
				return;
			}
			if (!agent.moneySuccess(buttonPrice))
			{
				agent.StopInteraction();
				return;
			}
			this.BuySafeCombination(agent, interactingAgent);
			agent.StopInteraction();
			return;
		}
		case "BuyItem":
		{
			agent.ShowNPCChest(agent.inventory, false);
			return;
		}
		// PayEntranceFee is the venue label for the same money bribe.
		case "Bribe":
		case "PayEntranceFee":
		{
			this.Bribe(agent, interactingAgent, "Money", buttonPrice);
			return;
		}
		// Drink bribes carry no price; Bribe takes one bottle from the interactor instead of
		// calling moneySuccess.
		case "BribeBeer":
		{
			this.Bribe(agent, interactingAgent, "Beer", 0);
			return;
		}
		case "BribeWhiskey":
		{
			this.Bribe(agent, interactingAgent, "Whiskey", 0);
			return;
		}
		case "BribeDeportation":
		{
			this.Bribe(agent, interactingAgent, "Money", buttonPrice);
			return;
		}
		// Item bribes open a use-on prompt; UseItemOnObject accepts the chosen item only if its
		// value covers the matching money price.
		case "BribeDeportationItem":
		{
			agent.ShowUseOn("BribeDeportationItem");
			return;
		}
		case "BribeQuestMoney":
		{
			if (!interactingAgent.inventory.hasEmptySlot())
			{
				interactingAgent.inventory.PlayerFullResponse(interactingAgent);
				agent.StopInteraction();
				return;
			}
			if (!agent.moneySuccess(buttonPrice))
			{
				agent.StopInteraction();
				return;
			}
			this.BribeQuestMoney(agent, interactingAgent);
			agent.StopInteraction();
			return;
		}
		case "BribeMayorBadgeMoney":
		{
			if (!interactingAgent.inventory.hasEmptySlot())
			{
				interactingAgent.inventory.PlayerFullResponse(interactingAgent);
				agent.StopInteraction();
				return;
			}
			if (!agent.moneySuccess(buttonPrice))
			{
				agent.StopInteraction();
				return;
			}
			this.BribeMayorBadgeMoney(agent, interactingAgent);
			agent.StopInteraction();
			return;
		}
		case "BribeQuestItem":
		{
			agent.ShowUseOn("BribeQuestItem");
			agent.SayDialogue("BribeQuestItem");
			return;
		}
		case "BribeMayorBadge":
		{
			agent.ShowUseOn("BribeMayorBadge");
			agent.SayDialogue("BribeMayorBadge");
			return;
		}
		case "MugMoney":
		{
			if (!agent.moneySuccess(buttonPrice))
			{
				agent.StopInteraction();
				return;
			}
			this.MugMoney(agent, interactingAgent);
			agent.StopInteraction();
			return;
		}
		// Like the other use-on cases this leaves the interaction open; UseItemOnObject hands the
		// chosen item over and then calls the MugItem method.
		case "MugItem":
		{
			agent.ShowUseOn("MugItem");
			return;
		}
		case "MugSlave":
		{
			this.MugSlave(agent, interactingAgent);
			agent.StopInteraction();
			return;
		}
		case "MugDrugsAlcohol":
		{
			this.MugDrugsAlcohol(agent, interactingAgent);
			agent.StopInteraction();
			return;
		}
		case "MugWeapons":
		{
			this.MugWeapons(agent, interactingAgent);
			agent.StopInteraction();
			return;
		}
		case "MugID":
		{
			this.MugID(agent, interactingAgent);
			agent.StopInteraction();
			return;
		}
		// The AboveTheLaw and UpperCrusty test is repeated at press time, before payment, so such
		// an interactor is not asked to pay.
		case "BribeCops":
		{
			if (interactingAgent.aboveTheLaw || interactingAgent.upperCrusty)
			{
				agent.SayDialogue("DontNeedMoney");
				agent.StopInteraction();
				return;
			}
			if (!agent.moneySuccess(buttonPrice))
			{
				agent.StopInteraction();
				return;
			}
			this.BribeCops(agent, interactingAgent);
			agent.StopInteraction();
			return;
		}
		case "BecomeUpperCruster":
		{
			if (!agent.moneySuccess(buttonPrice))
			{
				agent.StopInteraction();
				return;
			}
			this.BecomeUpperCruster(agent, interactingAgent);
			agent.StopInteraction();
			return;
		}
		// A successful threat moves the quest item (or the Mayor's hat or badge) into the
		// interactor's inventory, hence the free slot check before the roll.
		case "Threaten":
		{
			if (!interactingAgent.inventory.hasEmptySlot())
			{
				interactingAgent.inventory.PlayerFullResponse(interactingAgent);
				agent.StopInteraction();
				return;
			}
			this.Threaten(agent, interactingAgent);
			agent.StopInteraction();
			return;
		}
		case "ThreatenMayor":
		{
			if (!interactingAgent.inventory.hasEmptySlot())
			{
				interactingAgent.inventory.PlayerFullResponse(interactingAgent);
				agent.StopInteraction();
				return;
			}
			this.ThreatenMayor(agent, interactingAgent);
			agent.StopInteraction();
			return;
		}
		case "ThreatenMayorBadge":
		{
			if (!interactingAgent.inventory.hasEmptySlot())
			{
				interactingAgent.inventory.PlayerFullResponse(interactingAgent);
				agent.StopInteraction();
				return;
			}
			this.ThreatenMayorBadge(agent, interactingAgent);
			agent.StopInteraction();
			return;
		}
		case "ThreatenLeaveTown":
		{
			this.ThreatenLeaveTown(agent, interactingAgent);
			agent.StopInteraction();
			return;
		}
		case "AskLeaveTown":
		{
			this.AskLeaveTown(agent, interactingAgent);
			agent.StopInteraction();
			return;
		}
		case "LeaveWeaponsBehind":
		{
			interactingAgent.inventory.DropWeapons();
			agent.StopInteraction();
			return;
		}
		// Healing is refused for BloodRestoresHealth interactors and at full health, both before
		// payment; a paid heal passes healthMax to ChangeHealth.
		case "Heal":
		{
			if (interactingAgent.statusEffects.hasTrait("BloodRestoresHealth"))
			{
				agent.SayDialogue("CantHealVampire");
				agent.StopInteraction();
				return;
			}
			// Compared for exact equality, so an agent any amount below healthMax can still buy a
			// heal.
			if (interactingAgent.health == interactingAgent.healthMax)
			{
				agent.SayDialogue("CantHeal");
				agent.StopInteraction();
				return;
			}
			if (!agent.moneySuccess(buttonPrice))
			{
				agent.StopInteraction();
				return;
			}
			agent.SayDialogue("Healed");
			interactingAgent.statusEffects.ChangeHealth(interactingAgent.healthMax);
			agent.gc.audioHandler.Play(agent, "Heal");
			agent.StopInteraction();
			return;
		}
		case "Donate":
		{
			if (!agent.moneySuccess(buttonPrice))
			{
				agent.StopInteraction();
				return;
			}
			// Besides the payment check, Donate only picks one of three Donated lines through
			// Choose.
			agent.SayDialogue(agent.gc.Choose<string>("Donated_1", "Donated_2", new string[]
			{
				"Donated_3"
			}));
			agent.StopInteraction();
			return;
		}
		// Follower rules: MoreFollowers allows up to two existing followers (num 0 to 2) and is
		// checked before the Unlikeable refusal; Unlikeable refuses unless Likeable or
		// NiceSmelling offsets it; NoFollowers refuses; otherwise only an interactor with no
		// followers succeeds. One follower without MoreFollowers, for example, hears WontJoinB.
		// Payment is checked only after the rules pass.
		case "AssistMe":
		{
			num = agent.FindNumFollowing(interactingAgent);
			if (interactingAgent.statusEffects.hasTrait("MoreFollowers") && num < 3)
			{
				flag = true;
			}
			else if (interactingAgent.statusEffects.hasTrait("Unlikeable") && !interactingAgent.statusEffects.hasTrait("Likeable") && !interactingAgent.statusEffects.hasTrait("NiceSmelling"))
			{
				agent.SayDialogue("WontJoinA");
				agent.StopInteraction();
			}
			else if (interactingAgent.statusEffects.hasTrait("NoFollowers"))
			{
				agent.SayDialogue("WontJoinA");
				agent.StopInteraction();
			}
			else if (num < 1)
			{
				flag = true;
			}
			else
			{
				agent.SayDialogue("WontJoinB");
				agent.StopInteraction();
			}
			if (flag)
			{
				if (!agent.moneySuccess(buttonPrice))
				{
					agent.StopInteraction();
				}
				else
				{
					this.AssistMe(agent, interactingAgent);
					agent.StopInteraction();
				}
			}
			return;
		}
		// JoinMe and HireAsProtection share QualifyHireAsProtection; JoinMe's stored price is 0,
		// which skips payment there.
		case "JoinMe":
		{
			this.QualifyHireAsProtection(agent, interactingAgent, buttonPrice);
			return;
		}
		case "HireAsProtection":
		{
			this.QualifyHireAsProtection(agent, interactingAgent, buttonPrice);
			return;
		}
		// The three slave cases differ only in mustPay: GiveMeSlave is free and limited per chunk,
		// PurchaseSlave and SlaveBuyFreedom are paid.
		case "GiveMeSlave":
		{
			this.GiveSlave(agent, interactingAgent, false, num, buttonPrice, flag);
			return;
		}
		case "PurchaseSlave":
		{
			this.GiveSlave(agent, interactingAgent, true, num, buttonPrice, flag);
			return;
		}
		case "SlaveBuyFreedom":
		{
			this.GiveSlave(agent, interactingAgent, true, num, buttonPrice, flag);
			return;
		}
		case "YoureFree":
		{
			this.YoureFree(agent, interactingAgent);
			agent.StopInteraction();
			return;
		}
		case "YouCanGo":
		{
			this.YouCanGo(agent, interactingAgent);
			agent.StopInteraction();
			return;
		}
		// Task commands record the interactor as commander and open a target prompt; the methods
		// of the same names below set the job from a chosen position or object.
		case "CauseRuckus":
		{
			agent.commander = interactingAgent;
			interactingAgent.mainGUI.invInterface.ShowTarget(agent, "CauseRuckus");
			return;
		}
		case "Attack":
		{
			this.interactor = interactingAgent;
			agent.commander = interactingAgent;
			interactingAgent.mainGUI.invInterface.ShowTarget(agent, "Attack");
			return;
		}
		case "AllAttack":
		{
			this.allAttack = true;
			this.interactor = interactingAgent;
			agent.commander = interactingAgent;
			interactingAgent.mainGUI.invInterface.ShowTarget(agent, "AllAttack");
			return;
		}
		case "GoHere":
		{
			agent.SayDialogue("WhereToStand");
			agent.commander = interactingAgent;
			interactingAgent.mainGUI.invInterface.ShowTarget(agent, "GoHere");
			return;
		}
		case "AllGoHere":
		{
			this.allGoHere = true;
			agent.SayDialogue("WhereToStand");
			agent.commander = interactingAgent;
			interactingAgent.mainGUI.invInterface.ShowTarget(agent, "AllGoHere");
			return;
		}
		case "StandGuard":
		{
			agent.SayDialogue("WhereToStand");
			agent.commander = interactingAgent;
			interactingAgent.mainGUI.invInterface.ShowTarget(agent, "StandGuard");
			return;
		}
		// AllStandGuard sets allGoHere and opens the "AllGoHere" prompt, exactly as the AllGoHere
		// case does.
		case "AllStandGuard":
		{
			this.allGoHere = true;
			agent.SayDialogue("WhereToStand");
			agent.commander = interactingAgent;
			interactingAgent.mainGUI.invInterface.ShowTarget(agent, "AllGoHere");
			return;
		}
		case "Identify":
		{
			agent.ShowUseOn("Identify");
			return;
		}
		case "GiveItem":
		{
			agent.ShowUseOn("GiveItem");
			return;
		}
		case "AdministerTreatment":
		{
			this.AdministerTreatment(agent, interactingAgent);
			agent.StopInteraction();
			return;
		}
		case "OfferDrink":
		{
			agent.ShowUseOn("OfferDrink");
			return;
		}
		case "OfferOfficeDrone":
		{
			agent.ShowUseOn("OfferOfficeDrone");
			return;
		}
		// RemoveHelmet opens a use-on prompt; the three tool-specific cases skip the prompt and
		// start the "Removing" operating bar with the named tool, which FinishedOperating later
		// routes to FinishedRemovingSlaveHelmet.
		case "RemoveHelmet":
		{
			agent.ShowUseOn("RemoveHelmet");
			return;
		}
		case "RemoveHelmetSlaveHelmetRemover":
		{
			agent.StartCoroutine(agent.Operating(interactingAgent, interactingAgent.inventory.FindItem("SlaveHelmetRemover"), 2f, true, "Removing"));
			return;
		}
		case "RemoveHelmetWrench":
		{
			agent.StartCoroutine(agent.Operating(interactingAgent, interactingAgent.inventory.FindItem("Wrench"), 2f, true, "Removing"));
			return;
		}
		case "RemoveHelmetSaw":
		{
			agent.StartCoroutine(agent.Operating(interactingAgent, interactingAgent.inventory.FindItem("Saw"), 2f, true, "Removing"));
			return;
		}
		// Reviving with health needs at least 10 health under the LowHealth challenge and 20
		// otherwise, plus free space around the ghost. Half the reviver's health, truncated, is
		// used: at 35 health ReturnFromGhost receives 17 and the reviver drops to 18.
		// ignoreInvincible is raised only around the reviver's ChangeHealth call and lowered right
		// after.
		case "ReviveTakeHealth":
		{
			if (agent.gc.challenges.Contains("LowHealth") && interactingAgent.health < 10f)
			{
				interactingAgent.SayDialogue("CantReviveWeak");
				agent.StopInteraction();
				return;
			}
			if (!agent.gc.challenges.Contains("LowHealth") && interactingAgent.health < 20f)
			{
				interactingAgent.SayDialogue("CantReviveWeak");
				agent.gc.audioHandler.Play(interactingAgent, "CantDo");
				agent.StopInteraction();
				return;
			}
			if (!this.HasSpaceToRevive(agent, interactingAgent))
			{
				agent.SayDialogue("CantReviveNoRoom");
				agent.gc.audioHandler.Play(interactingAgent, "CantDo");
				agent.StopInteraction();
				return;
			}
			int num3 = (int)(interactingAgent.health / 2f);
			if (agent.gc.multiplayerMode)
			{
				agent.objectMult.ReturnFromGhost(num3);
			}
			agent.statusEffects.ReturnFromGhost(num3);
			interactingAgent.deathMethod = "Revival";
			interactingAgent.statusEffects.ignoreInvincible = true;
			interactingAgent.statusEffects.ChangeHealth((float)(-num3));
			interactingAgent.statusEffects.ignoreInvincible = false;
			interactingAgent.statusEffects.StartCoroutine(interactingAgent.statusEffects.ReturnFromGhost2());
			interactingAgent.objectMult.SendChatAnnouncement("RevivedAgent", agent.playerUniqueID, agent.playerColor + string.Empty);
			agent.StopInteraction();
			return;
		}
		// A paid revive passes the ghost's full healthMax to ReturnFromGhost and costs the reviver
		// no health; the space check comes before payment.
		case "Revive":
		{
			if (!this.HasSpaceToRevive(agent, interactingAgent))
			{
				agent.SayDialogue("CantReviveNoRoom");
				agent.gc.audioHandler.Play(interactingAgent, "CantDo");
				agent.StopInteraction();
				return;
			}
			if (!agent.moneySuccess(buttonPrice))
			{
				agent.StopInteraction();
				return;
			}
			if (agent.gc.multiplayerMode)
			{
				agent.objectMult.ReturnFromGhost((int)agent.healthMax);
			}
			agent.statusEffects.ReturnFromGhost((int)agent.healthMax);
			interactingAgent.deathMethod = "Revival";
			interactingAgent.statusEffects.StartCoroutine(interactingAgent.statusEffects.ReturnFromGhost2());
			interactingAgent.objectMult.SendChatAnnouncement("RevivedAgent", agent.playerUniqueID, agent.playerColor + string.Empty);
			agent.StopInteraction();
			return;
		}
		case "SignUpToFight":
		{
			this.SignUpToFight(agent, interactingAgent);
			agent.StopInteraction();
			return;
		}
		case "PayOutFight":
		{
			this.PayOutFight(agent, interactingAgent);
			agent.StopInteraction();
			return;
		}
		case "PlayBadMusic":
		{
			if (!agent.moneySuccess(buttonPrice))
			{
				agent.StopInteraction();
				return;
			}
			this.PlayBadMusic(agent, interactingAgent);
			agent.StopInteraction();
			return;
		}
		// These cases return without calling StopInteraction themselves; RemoveSlaveHelmetHack,
		// TamperRobotAim and RobotEnrage call it inside.
		case "DeactivateHelmet":
		{
			this.RemoveSlaveHelmetHack(agent, interactingAgent);
			return;
		}
		case "BlowUpHelmet":
		{
			this.BlowUpHelmet(agent, interactingAgent);
			return;
		}
		case "TamperRobotAim":
		{
			this.TamperRobotAim(agent, interactingAgent);
			return;
		}
		case "RobotEnrage":
		{
			this.RobotEnrage(agent, interactingAgent);
			return;
		}
		case "FundResearch":
		{
			if (!agent.moneySuccess(buttonPrice))
			{
				agent.StopInteraction();
				return;
			}
			this.FundResearch(agent, interactingAgent);
			agent.StopInteraction();
			return;
		}
		// Home contributions stop once bigQuestObjectCount reaches 100; the cap is checked before
		// payment.
		case "PutMoneyTowardHome":
		{
			if (interactingAgent.objectMultExtraVars.bigQuestObjectCount >= 100)
			{
				interactingAgent.SayDialogue("CantPutMoreMoneyTowardHome");
				agent.StopInteraction();
				return;
			}
			if (!agent.moneySuccess(buttonPrice))
			{
				agent.StopInteraction();
				return;
			}
			this.PutMoneyTowardHome(agent, interactingAgent);
			agent.StopInteraction();
			return;
		}
		case "PromoteMeToSupercop":
		{
			this.PromoteMeToSupercop(agent, interactingAgent);
			agent.StopInteraction();
			return;
		}
		case "CureAddiction":
		{
			this.CureAddiction(agent, interactingAgent);
			agent.StopInteraction();
			return;
		}
		case "ChallengeToFight":
		{
			this.ChallengeToFight(agent, interactingAgent);
			agent.StopInteraction();
			return;
		}
		case "RunForOffice":
		{
			this.RunForOffice(agent, interactingAgent);
			agent.StopInteraction();
			return;
		}
		case "LockpickDoor":
		{
			this.interactor = interactingAgent;
			agent.commander = interactingAgent;
			interactingAgent.mainGUI.invInterface.ShowTarget(agent, "LockpickDoor");
			return;
		}
		case "HackSomething":
		{
			this.interactor = interactingAgent;
			agent.commander = interactingAgent;
			interactingAgent.mainGUI.invInterface.ShowTarget(agent, "HackSomething");
			return;
		}
		case "GiveBlood":
		{
			this.GiveBlood(agent, interactingAgent);
			agent.StopInteraction();
			return;
		}
		}
		// Unhandled text ends up here. In Kick mode the text is a playerUniqueID that
		// DetermineButtons listed, and it is passed to KickPlayer; in any case the interaction
		// stops.
		string personalObjectButtonsType = agent.personalObjectButtonsType;
		if (personalObjectButtonsType != null && personalObjectButtonsType == "Kick")
		{
			agent.objectMult.KickPlayer(buttonText, false);
		}
		agent.StopInteraction();
	}

	/// <summary>
	/// On the server the NPC becomes Aligned with the interactor and then with every player and
	/// employed agent it does not hate, with a pass line. A client sends "AlignWithMe" through
	/// objectMult.ObjectAction instead of changing relations itself.
	/// </summary>
	public void AlignWithMe(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			agent.relationships.SetRel(interactingAgent, "Aligned");
			this.BecomeAlignedWithAllies(agent, interactingAgent, true);
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "AlignWithMe");
	}

	/// <summary>
	/// As AlignWithMe, but agents in the same starting chunk sharing this NPC's ownerID are aligned
	/// too.
	/// </summary>
	public void AlignWithMeAndFriends(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			agent.relationships.SetRel(interactingAgent, "Aligned");
			this.BecomeAlignedWithAlliesAllInChunk(agent, interactingAgent, true);
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "AlignWithMeAndFriends");
	}

	/// <summary>
	/// Sets the Follow job, clears jobBig and its code, follows the interactor and answers with the
	/// OK sound.
	/// </summary>
	public void FollowMe(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			agent.job = "Follow";
			agent.jobCode = jobType.Follow;
			agent.jobBig = string.Empty;
			agent.jobBigCode = jobType.None;
			agent.SetFollowing(interactingAgent);
			agent.SayDialogue("FollowMeResponse");
			agent.gc.audioHandler.Play(agent, "AgentOK");
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "FollowMe");
	}

	/// <summary>
	/// Only the interactor's employees standing on a GoHere job are recalled; employees on other
	/// jobs keep them. The OK sound plays once on this agent, not per follower.
	/// </summary>
	public void AllFollow(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			for (int i = 0; i < agent.gc.agentList.Count; i++)
			{
				Agent agent2 = agent.gc.agentList[i];

				string rel = agent2.relationships.GetRel(interactingAgent);
				if (agent2.employer == interactingAgent && agent2.job == "GoHere")
				{
					agent2.job = "Follow";
					agent2.jobCode = jobType.Follow;
					agent2.jobBig = string.Empty;
					agent2.jobBigCode = jobType.None;
					agent2.SetFollowing(interactingAgent);
					agent2.SayDialogue("FollowMeResponse");
				}
			}
			agent.gc.audioHandler.Play(agent, "AgentOK");
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "AllFollow");
	}

	/// <summary>
	/// GoHere is written to both job and jobBig, with assignedPos as the spot. Clients send the
	/// position through CallCmdAgentGoHere, which CauseRuckus shares with the tag "Ruckus".
	/// </summary>
	public void GoHere(Agent agent, Agent interactingAgent, Vector3 goPos)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			agent.job = "GoHere";
			agent.jobCode = jobType.GoHere;
			agent.jobBig = "GoHere";
			agent.jobBigCode = jobType.GoHere;
			agent.assignedPos = goPos;
			return;
		}
		interactingAgent.objectMult.CallCmdAgentGoHere(agent.objectNetID, goPos, "GoHere");
	}

	/// <summary>
	/// Unlike GoHere, the Ruckus job leaves jobBig as it was.
	/// </summary>
	public void CauseRuckus(Agent agent, Agent interactingAgent, Vector3 goPos)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			agent.job = "Ruckus";
			agent.jobCode = jobType.Ruckus;
			agent.assignedPos = goPos;
			return;
		}
		interactingAgent.objectMult.CallCmdAgentGoHere(agent.objectNetID, goPos, "Ruckus");
	}

	/// <summary>
	/// The follower is sent to the position FindDoorObjectAgentPos gives for the door and records
	/// it as assignedObject; jobBig is cleared through the ChangeJobBig coroutine. Clients send the
	/// door's objectNetID.
	/// </summary>
	public void LockpickDoor(Agent agent, Agent interactingAgent, PlayfieldObject myDoor)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			agent.job = "LockpickDoor";
			agent.jobCode = jobType.LockpickDoor;
			agent.StartCoroutine(agent.ChangeJobBig(string.Empty));
			agent.assignedPos = myDoor.GetComponent<ObjectReal>().FindDoorObjectAgentPos();
			agent.assignedObject = myDoor.playfieldObjectReal;
			agent.assignedAgent = null;
			agent.gc.audioHandler.Play(agent, "AgentOK");
			return;
		}
		interactingAgent.objectMult.CallCmdObjectActionExtraObjectID(agent.objectNetID, "LockpickDoor", myDoor.objectNetID);
	}

	/// <summary>
	/// The target can be an object or an agent. A cop bot target is made to follow agent, the
	/// hacking follower, not the interactor who gave the command; its StopFollowing("Hack")
	/// coroutine starts, it says GettingHacked, and it shows a Search indicator unless its first
	/// goal is Battle or Flee, so brain.Goals must hold at least one goal.
	/// </summary>
	public void HackSomething(Agent agent, Agent interactingAgent, PlayfieldObject myObject)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			agent.job = "HackSomething";
			agent.jobCode = jobType.HackSomething;
			agent.StartCoroutine(agent.ChangeJobBig(string.Empty));
			if (myObject.isObjectReal)
			{
				agent.assignedObject = myObject.playfieldObjectReal;
				agent.assignedAgent = null;
			}
			else
			{
				agent.assignedAgent = myObject.playfieldObjectAgent;
				agent.assignedObject = null;
				if (agent.assignedAgent.copBot)
				{
					Agent assignedAgent = agent.assignedAgent;
					assignedAgent.job = "Follow";
					assignedAgent.jobCode = jobType.Follow;
					assignedAgent.SetFollowing(agent);
					assignedAgent.relationships.StartCoroutine(assignedAgent.relationships.StopFollowing("Hack"));
					if (assignedAgent.brain.Goals[0].goalCode != goalType.Battle && assignedAgent.brain.Goals[0].goalCode != goalType.Flee)
					{
						agent.gc.spawnerMain.SpawnStateIndicator(assignedAgent, "Search");
					}
					assignedAgent.SayDialogue("GettingHacked");
				}
			}
			agent.gc.audioHandler.Play(agent, "AgentOK");
			return;
		}
		interactingAgent.objectMult.CallCmdObjectActionExtraObjectID(agent.objectNetID, "HackSomething", myObject.objectNetID);
	}

	/// <summary>
	/// An agent target is cast directly; an object target is attacked through its objectAgent and
	/// marked beingAttacked. When the target stands on arena floor and a floor in its chunk is
	/// FightSignedUp, the attacker drops its weapons. Clients send both net IDs through
	/// CallCmdAgentAttack.
	/// </summary>
	public void Attack(Agent agent, Agent interactingAgent, PlayfieldObject enemy)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			Agent agent2 = null;
			if (enemy.playfieldObjectType == "Agent")
			{
				agent2 = (Agent)enemy;
			}
			else
			{
				ObjectReal objectReal = (ObjectReal)enemy;
				agent2 = objectReal.objectAgent;
				objectReal.beingAttacked = true;
			}
			agent.job = "Attack";
			agent.jobCode = jobType.Attack;
			agent.StartCoroutine(agent.ChangeJobBig(string.Empty));
			agent.assignedPos = agent2.tr.position;
			agent.assignedAgent = agent2;
			agent.assignedObject = null;
			agent.gc.audioHandler.Play(agent, "AgentOK");
			if (agent2.curTileData.arenaFloor)
			{
				for (int i = 0; i < agent.gc.objectRealList.Count; i++)
				{
					ObjectReal objectReal2 = agent.gc.objectRealList[i];
					if (objectReal2.startingChunk == agent2.startingChunk && objectReal2.objectName == "EventTriggerFloor")
					{
						EventTriggerFloor eventTriggerFloor = (EventTriggerFloor)objectReal2;
						if (eventTriggerFloor.triggerState == "FightSignedUp")
						{
							agent.inventory.DropWeapons();
						}
					}
				}
				return;
			}
		}
		else
		{
			interactingAgent.objectMult.CallCmdAgentAttack(agent.objectNetID, enemy.objectNetID);
		}
	}

	/// <summary>
	/// Only feedback: the Money and the debt were already handled in the BorrowMoney case of
	/// PressedButton.
	/// </summary>
	public void BorrowMoney(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			agent.gc.audioHandler.Play(interactingAgent, "BuyItem");
			agent.SayDialogue("GaveBorrowMoney");
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "BorrowMoney");
	}

	/// <summary>
	/// Repaying the debt makes every agent of the gang stalking the interactor (gangStalking above
	/// 0) vanish before the PaidDebt line.
	/// </summary>
	public void PayBackDebt(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			if (interactingAgent.gangStalking > 0)
			{
				for (int i = 0; i < agent.gc.agentList.Count; i++)
				{
					if (agent.gc.agentList[i].gang == interactingAgent.gangStalking)
					{
						agent.gc.agentList[i].statusEffects.Vanish();
					}
				}
			}
			agent.SayDialogue("PaidDebt");
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "PayBackDebt");
	}

	/// <summary>
	/// Adds the shares with no serverPlayer split; payment was checked by the caller.
	/// </summary>
	public void InvestMoney(Agent agent, Agent interactingAgent, int shares)
	{
		agent.gc.sessionData.investment[interactingAgent.isPlayer] += shares;
	}

	/// <summary>
	/// The payout is FindStockMoney of the current shares. Shares are reset to 0 only after the
	/// space check, so a full inventory keeps the investment.
	/// </summary>
	public void WithdrawInvestment(Agent agent, Agent interactingAgent)
	{
		InvItem invItem = new InvItem();
		invItem.invItemName = "Money";
		invItem.ItemSetup(true);
		invItem.invItemCount = agent.gc.FindStockMoney(agent.gc.sessionData.investment[interactingAgent.isPlayer]);
		if (!interactingAgent.inventory.hasEmptySlotForItem(invItem))
		{
			interactingAgent.inventory.PlayerFullResponse(interactingAgent);
			return;
		}
		agent.gc.sessionData.investment[interactingAgent.isPlayer] = 0;
		interactingAgent.inventory.AddItem(invItem);
	}

	/// <summary>
	/// Moves every questItem the NPC carries into the interactor's inventory and marks
	/// killForQuest.boughtItem, so it relies on killForQuest being set whenever the NPC holds a
	/// quest item.
	/// </summary>
	public void GiveMeQuestItem(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			foreach (InvItem invItem in agent.inventory.InvItemList)
			{
				if (invItem.questItem)
				{
					agent.inventory.DestroyItem(invItem);
					interactingAgent.inventory.AddItemAtEmptySlot(invItem, false, false);
					if (agent.relationships.GetRel(interactingAgent) == "Submissive")
					{
						agent.SayDialogue("GivingQuestItemSlave");
					}
					else
					{
						agent.SayDialogue("GivingQuestItem");
					}
					agent.killForQuest.boughtItem = true;
					agent.gc.audioHandler.Play(interactingAgent, "SelectItem");
				}
			}
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "GiveMeQuestItem");
	}

	/// <summary>
	/// Hands over both items, then opens the NPC's property in its chunk: owned Doors get
	/// boughtKeyInChunk and owned chests allowedToSteal. A Submissive giver says the slave line and
	/// changes no relations; others turn Friendly (Aligned and Loyal kept) together with their
	/// chunk allies.
	/// </summary>
	public void GiveMeKeyAndSafeCombination(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			foreach (InvItem invItem in agent.inventory.InvItemList)
			{
				if (invItem.invItemName == "Key" || invItem.invItemName == "SafeCombination")
				{
					agent.inventory.DestroyItem(invItem);
					interactingAgent.inventory.AddItemAtEmptySlot(invItem, false, false);
				}
			}
			for (int i = 0; i < agent.gc.objectRealList.Count; i++)
			{
				// Property matching uses startingChunk and owner equal to this NPC's ownerID, so
				// doors and chests of other owners in the same chunk are not affected.
				if (agent.gc.objectRealList[i].objectName == "Door" && agent.gc.objectRealList[i].startingChunk == agent.startingChunk && agent.gc.objectRealList[i].owner == agent.ownerID)
				{
					Door door = (Door)agent.gc.objectRealList[i];
					door.boughtKeyInChunk = true;
				}
				if (agent.gc.objectRealList[i].chestReal && agent.gc.objectRealList[i].startingChunk == agent.startingChunk && agent.gc.objectRealList[i].owner == agent.ownerID)
				{
					agent.gc.objectRealList[i].allowedToSteal = true;
				}
			}
			if (agent.relationships.GetRel(interactingAgent) == "Submissive")
			{
				agent.SayDialogue("GivingQuestItemSlave");
			}
			else
			{
				agent.SayDialogue("GivingQuestItem");
				if (agent.relationships.GetRel(interactingAgent) != "Aligned" && agent.relationships.GetRel(interactingAgent) != "Loyal")
				{
					agent.relationships.SetRel(interactingAgent, "Friendly");
				}
				this.BecomeFriendlyWithAlliesAllInChunk(agent, interactingAgent);
			}
			agent.gc.audioHandler.Play(interactingAgent, "SelectItem");
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "GiveMeKeyAndSafeCombination");
	}

	/// <summary>
	/// The Key alone, as in the combined version; the door marking, dialogue and relation change
	/// run once per Key found.
	/// </summary>
	public void GiveMeKey(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			foreach (InvItem invItem in agent.inventory.InvItemList)
			{
				if (invItem.invItemName == "Key")
				{
					agent.inventory.DestroyItem(invItem);
					interactingAgent.inventory.AddItemAtEmptySlot(invItem, false, false);
					for (int i = 0; i < agent.gc.objectRealList.Count; i++)
					{
						if (agent.gc.objectRealList[i].objectName == "Door" && agent.gc.objectRealList[i].startingChunk == agent.startingChunk && agent.gc.objectRealList[i].owner == agent.ownerID)
						{
							Door door = (Door)agent.gc.objectRealList[i];
							door.boughtKeyInChunk = true;
						}
					}
					if (agent.relationships.GetRel(interactingAgent) == "Submissive")
					{
						agent.SayDialogue("GivingQuestItemSlave");
					}
					else
					{
						agent.SayDialogue("GivingQuestItem");
						if (agent.relationships.GetRel(interactingAgent) != "Aligned" && agent.relationships.GetRel(interactingAgent) != "Loyal")
						{
							agent.relationships.SetRel(interactingAgent, "Friendly");
						}
						this.BecomeFriendlyWithAlliesAllInChunk(agent, interactingAgent);
					}
					agent.gc.audioHandler.Play(interactingAgent, "SelectItem");
				}
			}
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "GiveMeKey");
	}

	/// <summary>
	/// The SafeCombination alone: owned chests in the chunk get allowedToSteal, with the same
	/// relation rule as the key.
	/// </summary>
	public void GiveMeSafeCombination(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			foreach (InvItem invItem in agent.inventory.InvItemList)
			{
				if (invItem.invItemName == "SafeCombination")
				{
					agent.inventory.DestroyItem(invItem);
					interactingAgent.inventory.AddItemAtEmptySlot(invItem, false, false);
					for (int i = 0; i < agent.gc.objectRealList.Count; i++)
					{
						if (agent.gc.objectRealList[i].chestReal && agent.gc.objectRealList[i].startingChunk == agent.startingChunk && agent.gc.objectRealList[i].owner == agent.ownerID)
						{
							agent.gc.objectRealList[i].allowedToSteal = true;
						}
					}
					if (agent.relationships.GetRel(interactingAgent) == "Submissive")
					{
						agent.SayDialogue("GivingQuestItemSlave");
					}
					else
					{
						agent.SayDialogue("GivingQuestItem");
						if (agent.relationships.GetRel(interactingAgent) != "Aligned" && agent.relationships.GetRel(interactingAgent) != "Loyal")
						{
							agent.relationships.SetRel(interactingAgent, "Friendly");
						}
						this.BecomeFriendlyWithAlliesAllInChunk(agent, interactingAgent);
					}
					agent.gc.audioHandler.Play(interactingAgent, "SelectItem");
				}
			}
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "GiveMeSafeCombination");
	}

	/// <summary>
	/// The badge is handed over without any relation change or property marking.
	/// </summary>
	public void GiveMeMayorBadge(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			foreach (InvItem invItem in agent.inventory.InvItemList)
			{
				if (invItem.invItemName == "MayorBadge")
				{
					agent.inventory.DestroyItem(invItem);
					interactingAgent.inventory.AddItemAtEmptySlot(invItem, false, false);
					if (agent.relationships.GetRel(interactingAgent) == "Submissive")
					{
						agent.SayDialogue("GivingQuestItemSlave");
					}
					else
					{
						agent.SayDialogue("GivingQuestItem");
					}
					agent.gc.audioHandler.Play(interactingAgent, "SelectItem");
				}
			}
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "GiveMeMayorBadge");
	}

	/// <summary>
	/// Buying differs from receiving: relations turn Friendly unless already Aligned or Loyal, even
	/// for a Submissive NPC, and the ShopkeeperDeal line is spoken.
	/// </summary>
	public void BuyKeyAndSafeCombination(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			foreach (InvItem invItem in agent.inventory.InvItemList)
			{
				if (invItem.invItemName == "Key" || invItem.invItemName == "SafeCombination")
				{
					agent.inventory.DestroyItem(invItem);
					interactingAgent.inventory.AddItemAtEmptySlot(invItem, false, false);
				}
			}
			for (int i = 0; i < agent.gc.objectRealList.Count; i++)
			{
				if (agent.gc.objectRealList[i].objectName == "Door" && agent.gc.objectRealList[i].startingChunk == agent.startingChunk && agent.gc.objectRealList[i].owner == agent.ownerID)
				{
					Door door = (Door)agent.gc.objectRealList[i];
					door.boughtKeyInChunk = true;
				}
				if (agent.gc.objectRealList[i].chestReal && agent.gc.objectRealList[i].startingChunk == agent.startingChunk && agent.gc.objectRealList[i].owner == agent.ownerID)
				{
					agent.gc.objectRealList[i].allowedToSteal = true;
				}
			}
			if (agent.relationships.GetRel(interactingAgent) != "Aligned" && agent.relationships.GetRel(interactingAgent) != "Loyal")
			{
				agent.relationships.SetRel(interactingAgent, "Friendly");
			}
			this.BecomeFriendlyWithAlliesAllInChunk(agent, interactingAgent);
			agent.SayDialogue("ShopkeeperDeal");
			agent.gc.audioHandler.Play(interactingAgent, "SelectItem");
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "BuyKeyAndSafeCombination");
	}

	public void BuyKey(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			foreach (InvItem invItem in agent.inventory.InvItemList)
			{
				if (invItem.invItemName == "Key")
				{
					agent.inventory.DestroyItem(invItem);
					interactingAgent.inventory.AddItemAtEmptySlot(invItem, false, false);
					for (int i = 0; i < agent.gc.objectRealList.Count; i++)
					{
						if (agent.gc.objectRealList[i].objectName == "Door" && agent.gc.objectRealList[i].startingChunk == agent.startingChunk && agent.gc.objectRealList[i].owner == agent.ownerID)
						{
							Door door = (Door)agent.gc.objectRealList[i];
							door.boughtKeyInChunk = true;
						}
					}
					if (agent.relationships.GetRel(interactingAgent) != "Aligned" && agent.relationships.GetRel(interactingAgent) != "Loyal")
					{
						agent.relationships.SetRel(interactingAgent, "Friendly");
					}
					this.BecomeFriendlyWithAlliesAllInChunk(agent, interactingAgent);
					agent.SayDialogue("ShopkeeperDeal");
					agent.gc.audioHandler.Play(interactingAgent, "SelectItem");
				}
			}
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "BuyKey");
	}

	public void BuySafeCombination(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			foreach (InvItem invItem in agent.inventory.InvItemList)
			{
				if (invItem.invItemName == "SafeCombination")
				{
					agent.inventory.DestroyItem(invItem);
					interactingAgent.inventory.AddItemAtEmptySlot(invItem, false, false);
					for (int i = 0; i < agent.gc.objectRealList.Count; i++)
					{
						if (agent.gc.objectRealList[i].chestReal && agent.gc.objectRealList[i].startingChunk == agent.startingChunk && agent.gc.objectRealList[i].owner == agent.ownerID)
						{
							agent.gc.objectRealList[i].allowedToSteal = true;
						}
					}
					if (agent.relationships.GetRel(interactingAgent) != "Aligned" && agent.relationships.GetRel(interactingAgent) != "Loyal")
					{
						agent.relationships.SetRel(interactingAgent, "Friendly");
					}
					this.BecomeFriendlyWithAlliesAllInChunk(agent, interactingAgent);
					agent.SayDialogue("ShopkeeperDeal");
					agent.gc.audioHandler.Play(interactingAgent, "SelectItem");
				}
			}
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "BuySafeCombination");
	}

	/// <summary>
	/// Pays for the quest item: each questItem moves over with a Bought line and
	/// killForQuest.boughtItem is set.
	/// </summary>
	public void BribeQuestMoney(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			foreach (InvItem invItem in agent.inventory.InvItemList)
			{
				if (invItem.questItem)
				{
					agent.inventory.DestroyItem(invItem);
					interactingAgent.inventory.AddItemAtEmptySlot(invItem, false, false);
					agent.SayDialogue("Bought");
					agent.killForQuest.boughtItem = true;
				}
			}
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "BribeQuestMoney");
	}

	public void BribeMayorBadgeMoney(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			foreach (InvItem invItem in agent.inventory.InvItemList)
			{
				if (invItem.invItemName == "MayorBadge")
				{
					agent.inventory.DestroyItem(invItem);
					interactingAgent.inventory.AddItemAtEmptySlot(invItem, false, false);
					agent.SayDialogue("Bought");
				}
			}
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "BribeMayorBadgeMoney");
	}

	/// <summary>
	/// Once paid, the whole mugging ends: every gang member is marked hasMugged, every player's
	/// gangMugging returns to 0, SetGangMuggingOff runs and doingMugging becomes -1. The Mafia NPC
	/// then receives Money equal to determineMoneyCost("Mug").
	/// </summary>
	public void MugMoney(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			for (int i = 0; i < agent.gangMembers.Count; i++)
			{
				agent.gangMembers[i].hasMugged = true;
			}
			for (int i = 0; i < agent.gc.playerAgentList.Count; i++)
			{
				agent.gc.playerAgentList[i].gangMugging = 0;
			}
			agent.objectMult.SetGangMuggingOff();
			agent.doingMugging = -1;
			agent.SayDialogue("Bought");
			InvItem invItem = new InvItem();
			invItem.invItemName = "Money";
			invItem.invItemCount = agent.determineMoneyCost("Mug");
			invItem.ItemSetup(true);
			agent.inventory.AddItem(invItem);
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "MugMoney");
	}

	/// <summary>
	/// Same ending as MugMoney without the Money; the item was moved by UseItemOnObject before this
	/// call.
	/// </summary>
	public void MugItem(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			for (int i = 0; i < agent.gangMembers.Count; i++)
			{
				agent.gangMembers[i].hasMugged = true;
			}
			for (int i = 0; i < agent.gc.playerAgentList.Count; i++)
			{
				agent.gc.playerAgentList[i].gangMugging = 0;
			}
			agent.objectMult.SetGangMuggingOff();
			agent.doingMugging = -1;
			agent.SayDialogue("Bought");
			agent.gc.audioHandler.Play(interactingAgent, "SelectItem");
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "MugItem");
	}

	/// <summary>
	/// Takes the first live slave owned by the interactor and moves it into this mugger's gang. Old
	/// owners and the slave become mutually Neutral, the helmet is destroyed through its
	/// tiedToItemCode, jobs and employer are cleared, and the slave turns Neutral to every player.
	/// </summary>
	public void MugSlave(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			for (int i = 0; i < agent.gc.agentList.Count; i++)
			{
				Agent agent2 = agent.gc.agentList[i];
				if (agent2.slaveOwners.Contains(interactingAgent) && !agent2.dead)
				{
					agent2.gc.audioHandler.Play(agent, "AgentJoin");
					foreach (Agent agent3 in agent2.slaveOwners)
					{
						agent2.relationships.SetRel(agent3, "Neutral");
						agent3.relationships.SetRel(agent2, "Neutral");
					}
					InvItem invItem = agent2.inventory.FindItem("SlaveHelmet");
					if (invItem != null)
					{
						interactingAgent.DestroySlaveHelmetRemote(invItem.tiedToItemCode);
					}
					agent2.job = string.Empty;
					agent2.jobCode = jobType.None;
					agent2.jobBig = string.Empty;
					agent2.jobBigCode = jobType.None;
					agent2.SetFollowing(null);
					agent2.SetEmployer(null);
					agent2.formerEmployer = null;
					agent2.SetTraversable(string.Empty);
					List<Agent> playerAgentList = agent.gc.playerAgentList;
					for (int j = 0; j < playerAgentList.Count; j++)
					{
						Agent agent4 = playerAgentList[j];
						if (agent4 != agent2)
						{
							agent2.relationships.SetRel(agent4, "Neutral");
						}
					}
					agent2.slaveOwners.Clear();
					// The new owners are every agent whose gang equals the mugger's, the mugger
					// included; each is added to the slave's slaveOwners and gangMembers and gets
					// the slave in its own gangMembers. The slave is Submissive to them unless
					// already Aligned, and they are Aligned to it.
					for (int k = 0; k < agent2.gc.agentList.Count; k++)
					{
						Agent agent5 = agent2.gc.agentList[k];
						if (agent5.gang == agent.gang)
						{
							agent2.slaveOwners.Add(agent5);
							agent2.gangMembers.Add(agent5);
							agent5.gangMembers.Add(agent2);
							if (agent2.relationships.GetRel(agent5) != "Aligned")
							{
								agent2.relationships.SetRel(agent5, "Submissive");
							}
							agent5.relationships.SetRel(agent2, "Aligned");
						}
					}
					// The slave takes on the gang's wandering: WanderFar goal, the mugger's
					// wanderFarDest, walking at the mugger's speedMax, with no leash.
					agent2.SetDefaultGoal("WanderFar");
					agent2.gang = agent.gang;
					agent2.modLeashes = 0;
					agent2.wanderFarDest = agent.wanderFarDest;
					agent2.specialWalkSpeed = agent.speedMax;
					agent2.gc.playerAgent.objectMult.ChangeSlaveOwners(agent2);
					break;
				}
			}
			// The mugging then ends the same way as in MugMoney.
			for (int l = 0; l < agent.gangMembers.Count; l++)
			{
				agent.gangMembers[l].hasMugged = true;
			}
			for (int l = 0; l < agent.gc.playerAgentList.Count; l++)
			{
				agent.gc.playerAgentList[l].gangMugging = 0;
			}
			agent.objectMult.SetGangMuggingOff();
			agent.doingMugging = -1;
			agent.SayDialogue("Bought");
			return;
		}
		// Client path: the helmet of every live slave the interactor owns is destroyed remotely
		// before the action is sent.
		for (int i = 0; i < agent.gc.agentList.Count; i++)
		{
			Agent agent4 = agent.gc.agentList[i];
			if (agent4.slaveOwners.Contains(interactingAgent) && !agent4.dead)
			{
				InvItem invItem2 = agent4.inventory.FindItem("SlaveHelmet");
				if (invItem2 != null)
				{
					interactingAgent.DestroySlaveHelmetRemote(invItem2.tiedToItemCode);
				}
			}
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "MugSlave");
	}

	/// <summary>
	/// The local player's own drugs and alcohol are teleported on whichever side runs this. The
	/// server clears the accosting, sets annoyedCountdown to 10 on this bot's RelList2 entry for
	/// the interactor's agentID, and also teleports items from the interactor's employees not on a
	/// GoHere job.
	/// </summary>
	public void MugDrugsAlcohol(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.localPlayer)
		{
			interactingAgent.inventory.TeleportDrugsAlcohol();
		}
		agent.gc.audioHandler.Play(agent, "Spawn");
		if (interactingAgent.gc.serverPlayer)
		{
			agent.objectMult.SetCopBotAccostingOff();
			interactingAgent.copBotAccosting = -1;
			Relationship relationship = agent.relationships.RelList2[interactingAgent.agentID];
			relationship.annoyedCountdown = 10f;
			agent.doingMugging = -1;
			agent.SayDialogue("TeleportedItems");
			for (int i = 0; i < agent.gc.agentList.Count; i++)
			{
				Agent agent2 = agent.gc.agentList[i];
				if (agent2.employer == interactingAgent && agent2.jobCode != jobType.GoHere)
				{
					agent2.inventory.TeleportDrugsAlcohol();
				}
			}
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "MugDrugsAlcohol");
	}

	public void MugWeapons(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.localPlayer)
		{
			interactingAgent.inventory.TeleportNonStandardWeapons();
		}
		agent.gc.audioHandler.Play(agent, "Spawn");
		if (interactingAgent.gc.serverPlayer)
		{
			agent.objectMult.SetCopBotAccostingOff();
			interactingAgent.copBotAccosting = -1;
			Relationship relationship = agent.relationships.RelList2[interactingAgent.agentID];
			relationship.annoyedCountdown = 10f;
			agent.doingMugging = -1;
			agent.SayDialogue("TeleportedItems");
			for (int i = 0; i < agent.gc.agentList.Count; i++)
			{
				Agent agent2 = agent.gc.agentList[i];
				if (agent2.employer == interactingAgent && agent2.jobCode != jobType.GoHere)
				{
					agent2.inventory.TeleportNonStandardWeapons();
				}
			}
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "MugWeapons");
	}

	/// <summary>
	/// The destination is the last DeportationCenter EventTriggerFloor in objectRealList;
	/// Vector3.zero stands for none found, so without such a floor nobody is teleported. Employees
	/// not on a GoHere job are teleported with the interactor.
	/// </summary>
	public void MugID(Agent agent, Agent interactingAgent)
	{
		Vector3 position = Vector3.zero;
		for (int i = 0; i < agent.gc.objectRealList.Count; i++)
		{
			if (agent.gc.objectRealList[i].objectName == "EventTriggerFloor")
			{
				EventTriggerFloor eventTriggerFloor = (EventTriggerFloor)agent.gc.objectRealList[i];
				if (eventTriggerFloor.triggerType == "DeportationCenter")
				{
					position = eventTriggerFloor.tr.position;
				}
			}
		}
		if (interactingAgent.localPlayer && position != Vector3.zero)
		{
			interactingAgent.Teleport(position);
		}
		if (interactingAgent.gc.serverPlayer)
		{
			agent.objectMult.SetCopBotAccostingOff();
			interactingAgent.copBotAccosting = -1;
			Relationship relationship = agent.relationships.RelList2[interactingAgent.agentID];
			relationship.annoyedCountdown = 10f;
			agent.doingMugging = -1;
			for (int j = 0; j < agent.gc.agentList.Count; j++)
			{
				Agent agent2 = agent.gc.agentList[j];
				if (agent2.employer == interactingAgent && position != Vector3.zero && agent2.jobCode != jobType.GoHere)
				{
					agent2.Teleport(position);
				}
			}
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "MugID");
	}

	/// <summary>
	/// Grants AboveTheLaw to every player and employed agent (not employed by gc.dummyAgent) that
	/// this cop does not hate; the group line is used when anyone besides the interactor got it.
	/// Unlock progress is recorded on both server and client paths.
	/// </summary>
	public void BribeCops(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			bool flag = false;
			for (int i = 0; i < agent.gc.agentList.Count; i++)
			{
				Agent agent2 = agent.gc.agentList[i];
				if ((agent2.isPlayer > 0 || (agent2.employer != null && agent2.employer != agent.gc.dummyAgent)) && agent.relationships.GetRel(agent2) != "Hateful")
				{
					agent2.statusEffects.AddStatusEffect("AboveTheLaw");
					if (agent2 != interactingAgent)
					{
						flag = true;
					}
				}
			}
			if (flag)
			{
				agent.SayDialogue("IgnoreCrimesGroupFloor");
			}
			else
			{
				agent.SayDialogue("IgnoreCrimesFloor");
			}
			agent.gc.unlocks.DoUnlockProgress("Cop", "Agent", 1);
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "BribeCops");
		agent.gc.unlocks.DoUnlockProgress("Cop", "Agent", 1);
	}

	/// <summary>
	/// The trait is added on both sides; a client also sends the action.
	/// </summary>
	public void BecomeUpperCruster(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			interactingAgent.statusEffects.AddTrait("UpperCrusty");
			agent.SayDialogue("BecameUpperCruster");
			return;
		}
		interactingAgent.statusEffects.AddTrait("UpperCrusty");
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "BecomeUpperCruster");
	}

	/// <summary>
	/// The roll uses FindThreat with true. Success moves every questItem over and marks the NPC
	/// cantSleep and didAsk; failure stops the interaction, makes the NPC Hateful with hate 5 and
	/// starts a melee attack, also marking didAsk.
	/// </summary>
	public void Threaten(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			int num = agent.relationships.FindThreat(interactingAgent, true);
			if (agent.gc.percentChance(num))
			{
				foreach (InvItem invItem in agent.inventory.InvItemList)
				{
					if (invItem.questItem)
					{
						agent.inventory.DestroyItem(invItem);
						interactingAgent.inventory.AddItemAtEmptySlot(invItem, false, false);
						agent.SayDialogue("ThreatenedScared");
						agent.killForQuest.boughtItem = true;
						agent.cantSleep = true;
						agent.objectMultExtra.NetworkdidAsk = true;
						agent.gc.audioHandler.Play(interactingAgent, "SelectItem");
					}
				}
				return;
			}
			agent.StopInteraction();
			agent.SayDialogue("ThreatenedAngry", true);
			agent.relationships.SetRel(interactingAgent, "Hateful");
			agent.relationships.SetRelHate(interactingAgent, 5);
			agent.melee.Attack(interactingAgent);
			agent.objectMultExtra.NetworkdidAsk = true;
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "Threaten");
	}

	/// <summary>
	/// Same roll as Threaten; success takes the Mayor's MayorHat, and failure turns the Mayor
	/// hostile.
	/// </summary>
	public void ThreatenMayor(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			int num = agent.relationships.FindThreat(interactingAgent, true);
			if (agent.gc.percentChance(num))
			{
				foreach (InvItem invItem in agent.inventory.InvItemList)
				{
					if (invItem.invItemName == "MayorHat")
					{
						agent.inventory.DestroyItem(invItem);
						interactingAgent.inventory.AddItemAtEmptySlot(invItem, false, false);
						agent.SayDialogue("ThreatenedScared");
						agent.gc.audioHandler.Play(interactingAgent, "SelectItem");
					}
				}
				return;
			}
			agent.StopInteraction();
			agent.SayDialogue("ThreatenedAngry", true);
			agent.relationships.SetRel(interactingAgent, "Hateful");
			agent.relationships.SetRelHate(interactingAgent, 5);
			agent.melee.Attack(interactingAgent);
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "ThreatenMayor");
	}

	/// <summary>
	/// Same roll; success takes the MayorBadge.
	/// </summary>
	public void ThreatenMayorBadge(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			int num = agent.relationships.FindThreat(interactingAgent, true);
			if (agent.gc.percentChance(num))
			{
				foreach (InvItem invItem in agent.inventory.InvItemList)
				{
					if (invItem.invItemName == "MayorBadge")
					{
						agent.inventory.DestroyItem(invItem);
						interactingAgent.inventory.AddItemAtEmptySlot(invItem, false, false);
						agent.SayDialogue("ThreatenedScared");
						agent.gc.audioHandler.Play(interactingAgent, "SelectItem");
					}
				}
				return;
			}
			agent.StopInteraction();
			agent.SayDialogue("ThreatenedAngry", true);
			agent.relationships.SetRel(interactingAgent, "Hateful");
			agent.relationships.SetRelHate(interactingAgent, 5);
			agent.melee.Attack(interactingAgent);
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "ThreatenMayorBadge");
	}

	/// <summary>
	/// An owned slave refuses with AskLeaveTownSlave before the roll. Success sets wantsToExit;
	/// failure turns hostile as in Threaten. didAsk is set on both outcomes, which leaves only the
	/// threat option in later DetermineButtons calls.
	/// </summary>
	public void ThreatenLeaveTown(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			int num = agent.relationships.FindThreat(interactingAgent, true);
			if (agent.slaveOwners.Count > 0)
			{
				agent.SayDialogue("AskLeaveTownSlave");
				return;
			}
			if (agent.gc.percentChance(num))
			{
				agent.SayDialogue("ThreatenedScaredLeaveTown");
				agent.wantsToExit = true;
				agent.objectMultExtra.NetworkdidAsk = true;
				return;
			}
			agent.StopInteraction();
			agent.SayDialogue("ThreatenedAngry", true);
			agent.relationships.SetRel(interactingAgent, "Hateful");
			agent.relationships.SetRelHate(interactingAgent, 5);
			agent.melee.Attack(interactingAgent);
			agent.objectMultExtra.NetworkdidAsk = true;
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "ThreatenLeaveTown");
	}

	/// <summary>
	/// The polite roll uses FindAskPercentage with true. Both outcomes set didAsk and release the
	/// NPC through LetGo; only success sets wantsToExit, and failure also stops the interaction.
	/// </summary>
	public void AskLeaveTown(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			int num = agent.relationships.FindAskPercentage(interactingAgent, true);
			if (agent.slaveOwners.Count > 0)
			{
				agent.SayDialogue("AskLeaveTownSlave");
				return;
			}
			if (agent.gc.percentChance(num))
			{
				agent.SayDialogue("AskLeaveTownSucceeded");
				agent.wantsToExit = true;
				agent.objectMultExtra.NetworkdidAsk = true;
				this.LetGo(agent, interactingAgent);
				return;
			}
			agent.StopInteraction();
			agent.SayDialogue("AskLeaveTownFailed", true);
			agent.objectMultExtra.NetworkdidAsk = true;
			this.LetGo(agent, interactingAgent);
			return;
		}
		else
		{
			interactingAgent.objectMult.ObjectAction(agent.objectNetID, "AskLeaveTown");
		}
	}

	/// <summary>
	/// Each EventTriggerFloor in the chunk still in Initial moves to FightSignedUp with the
	/// interactor as triggerAgent, which is who PayOutFight later pays.
	/// </summary>
	public void SignUpToFight(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			for (int i = 0; i < agent.gc.objectRealList.Count; i++)
			{
				ObjectReal objectReal = agent.gc.objectRealList[i];
				if (objectReal.startingChunk == agent.startingChunk && objectReal.objectName == "EventTriggerFloor")
				{
					EventTriggerFloor eventTriggerFloor = (EventTriggerFloor)objectReal;
					if (eventTriggerFloor.triggerState == "Initial")
					{
						eventTriggerFloor.NetworktriggerState = "FightSignedUp";
						eventTriggerFloor.triggerAgent = interactingAgent;
						agent.SayDialogue("CanStartArenaFight");
					}
				}
			}
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "SignUpToFight");
	}

	/// <summary>
	/// Pays the floor's triggerAgent 100 Money per triggerCount, so 300 for a count of 3, and any
	/// other interactor hears CantHavePayout. On the server the full-inventory refusal applies only
	/// to a local interactor; a remote one is sent PayOutFightClient instead of receiving the Money
	/// here.
	/// </summary>
	public void PayOutFight(Agent agent, Agent interactingAgent)
	{
		InvItem invItem = new InvItem();
		invItem.invItemName = "Money";
		invItem.ItemSetup(true);
		if (interactingAgent.gc.serverPlayer)
		{
			bool flag = true;
			if (!interactingAgent.inventory.hasEmptySlotForItem(invItem) && interactingAgent.localPlayer)
			{
				interactingAgent.inventory.PlayerFullResponse(interactingAgent);
				flag = false;
			}
			if (flag)
			{
				for (int i = 0; i < agent.gc.objectRealList.Count; i++)
				{
					ObjectReal objectReal = agent.gc.objectRealList[i];
					if (objectReal.startingChunk == agent.startingChunk && objectReal.objectName == "EventTriggerFloor")
					{
						EventTriggerFloor eventTriggerFloor = (EventTriggerFloor)objectReal;
						// After paying, the floor moves to FightsOver, so DetermineButtons, which
						// lists PayOutFight only in NeedToPayOut, stops offering it.
						if (interactingAgent == eventTriggerFloor.triggerAgent)
						{
							if (interactingAgent.localPlayer)
							{
								InvItem invItem2 = new InvItem();
								invItem2.invItemName = "Money";
								invItem2.ItemSetup(true);
								invItem2.invItemCount = 100 * eventTriggerFloor.triggerCount;
								invItem2.ShowPickingUpText(interactingAgent);
								interactingAgent.inventory.AddItem(invItem2);
							}
							else
							{
								interactingAgent.objectMult.ObjectAction(agent.objectNetID, "PayOutFightClient");
							}
							agent.SayDialogue("GivePayout");
							agent.gc.audioHandler.Play(interactingAgent, "BuyItem");
							eventTriggerFloor.NetworktriggerState = "FightsOver";
						}
						else
						{
							agent.SayDialogue("CantHavePayout");
						}
					}
				}
				return;
			}
		}
		else
		{
			if (!interactingAgent.inventory.hasEmptySlotForItem(invItem))
			{
				interactingAgent.inventory.PlayerFullResponse(interactingAgent);
				return;
			}
			interactingAgent.objectMult.ObjectAction(agent.objectNetID, "PayOutFight");
		}
	}

	/// <summary>
	/// Runs only for the local receiving player and adds a fixed 100 Money.
	/// </summary>
	public void PayOutFightClient(Agent agent, Agent interactingAgent)
	{
		if (!interactingAgent.localPlayer)
		{
			return;
		}
		InvItem invItem = new InvItem();
		invItem.invItemName = "Money";
		invItem.ItemSetup(true);
		invItem.invItemCount = 100;
		interactingAgent.inventory.AddItem(invItem);
	}

	/// <summary>
	/// Starts bad music on every undestroyed, functional turntable in the chunk whose speakers
	/// work.
	/// </summary>
	public void PlayBadMusic(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			for (int i = 0; i < agent.gc.objectRealList.Count; i++)
			{
				ObjectReal objectReal = agent.gc.objectRealList[i];
				if (objectReal.objectName == "Turntables" && objectReal.startingChunk == agent.startingChunk && !objectReal.destroyed && objectReal.functional)
				{
					Turntables turntables = (Turntables)objectReal;
					if (turntables.SpeakersFunctional())
					{
						turntables.PlayBadMusic();
					}
				}
			}
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "PlayBadMusic");
	}

	/// <summary>
	/// Joining goes through joinPartyDelay with an empty type; the hire, unofficial hire and slave
	/// paths pass their own type names.
	/// </summary>
	public void AssistMe(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			agent.SayDialogue("Joined");
			agent.gc.audioHandler.Play(agent, "AgentJoin");
			agent.relationships.StartCoroutine(agent.relationships.joinPartyDelay(interactingAgent, string.Empty));
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "AssistMe");
	}

	/// <summary>
	/// The freed agent says LetGoSlave. Toward the freer it becomes Neutral if a player enslaved it
	/// and Friendly otherwise, keeping Aligned either way; every other player becomes Neutral
	/// unless Aligned. FreeSlave then releases it and the first SlaveHelmet is destroyed.
	/// </summary>
	public void YoureFree(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			agent.SayDialogue("LetGoSlave");
			if (agent.enslavedByPlayer)
			{
				if (agent.relationships.GetRel(interactingAgent) != "Aligned")
				{
					agent.relationships.SetRel(interactingAgent, "Neutral");
				}
			}
			else if (agent.relationships.GetRel(interactingAgent) != "Aligned")
			{
				agent.relationships.SetRel(interactingAgent, "Friendly");
			}
			for (int i = 0; i < agent.gc.playerAgentList.Count; i++)
			{
				Agent agent2 = agent.gc.playerAgentList[i];
				if (agent2 != interactingAgent && agent.relationships.GetRel(agent2) != "Aligned")
				{
					agent.relationships.SetRel(agent2, "Neutral");
				}
			}
			this.FreeSlave(agent);
			foreach (InvItem invItem in agent.inventory.InvItemList)
			{
				if (invItem.invItemName == "SlaveHelmet")
				{
					agent.inventory.DestroyItem(invItem);
					break;
				}
			}
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "YoureFree");
	}

	/// <summary>
	/// dismissed is set on the local side; QualifyHireAsProtection refuses later hires of a
	/// dismissed agent with WontJoinE.
	/// </summary>
	public void YouCanGo(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.localPlayer)
		{
			agent.dismissed = true;
		}
		if (interactingAgent.gc.serverPlayer)
		{
			agent.SayDialogue("LetGo");
			this.LetGo(agent, interactingAgent);
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "YouCanGo");
	}

	/// <summary>
	/// For every player or employed agent this NPC neither hates nor holds as Aligned or Loyal, it
	/// becomes Friendly, and so does every agent in the same starting chunk sharing its ownerID
	/// (the NPC included) unless that agent already hates or holds it as Aligned or Loyal. The work
	/// grows with the square of agentList's size.
	/// </summary>
	public void BecomeFriendlyWithAlliesAllInChunk(Agent agent, Agent interactingAgent)
	{
		for (int i = 0; i < agent.gc.agentList.Count; i++)
		{
			Agent agent2 = agent.gc.agentList[i];
			bool flag = false;
			bool flag2 = false;
			if ((agent2.isPlayer > 0 || agent2.employer != null) && agent.relationships.GetRel(agent2) != "Hateful" && agent.relationships.GetRel(agent2) != "Aligned" && agent.relationships.GetRel(agent2) != "Loyal")
			{
				agent.relationships.SetRel(agent2, "Friendly");
				if (agent2 != interactingAgent)
				{
					flag = true;
				}
				for (int j = 0; j < agent.gc.agentList.Count; j++)
				{
					Agent agent3 = agent.gc.agentList[j];
					if (agent3.startingChunk == agent.startingChunk && agent3.ownerID == agent.ownerID && agent3.relationships.GetRel(agent2) != "Hateful" && agent3.relationships.GetRel(agent2) != "Aligned" && agent3.relationships.GetRel(agent2) != "Loyal")
					{
						agent3.relationships.SetRel(agent2, "Friendly");
						flag2 = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// Aligns with every player and employed agent not hated; sayDialog false suppresses the
	/// CanPass lines.
	/// </summary>
	public void BecomeAlignedWithAllies(Agent agent, Agent interactingAgent, bool sayDialog)
	{
		bool flag = false;
		bool flag2 = false;
		for (int i = 0; i < agent.gc.agentList.Count; i++)
		{
			Agent agent2 = agent.gc.agentList[i];
			if ((agent2.isPlayer > 0 || agent2.employer != null) && agent.relationships.GetRel(agent2) != "Hateful")
			{
				agent.relationships.SetRel(agent2, "Aligned");
				if (agent2 != interactingAgent)
				{
					flag = true;
				}
			}
		}
		if (!sayDialog)
		{
			return;
		}
		if (flag)
		{
			agent.SayDialogue("CanPassGroup");
			return;
		}
		agent.SayDialogue("CanPass");
	}

	/// <summary>
	/// Also aligns same-chunk agents sharing this NPC's ownerID with each such agent; the Protector
	/// lines are used when any of them was changed.
	/// </summary>
	public void BecomeAlignedWithAlliesAllInChunk(Agent agent, Agent interactingAgent, bool sayDialog)
	{
		bool flag = false;
		bool flag2 = false;
		for (int i = 0; i < agent.gc.agentList.Count; i++)
		{
			Agent agent2 = agent.gc.agentList[i];
			if ((agent2.isPlayer > 0 || agent2.employer != null) && agent.relationships.GetRel(agent2) != "Hateful")
			{
				agent.relationships.SetRel(agent2, "Aligned");
				if (agent2 != interactingAgent)
				{
					flag = true;
				}
				for (int j = 0; j < agent.gc.agentList.Count; j++)
				{
					Agent agent3 = agent.gc.agentList[j];
					if (agent3.startingChunk == agent.startingChunk && agent3.ownerID == agent.ownerID && agent3.relationships.GetRel(agent2) != "Hateful")
					{
						agent3.relationships.SetRel(agent2, "Aligned");
						flag2 = true;
					}
				}
			}
		}
		if (!sayDialog)
		{
			return;
		}
		if (flag)
		{
			if (flag2)
			{
				agent.SayDialogue("CanPassGroupProtector");
				return;
			}
			agent.SayDialogue("CanPassGroup");
			return;
		}
		else
		{
			if (flag2)
			{
				agent.SayDialogue("CanPassProtector");
				return;
			}
			agent.SayDialogue("CanPass");
			return;
		}
	}

	/// <summary>
	/// Release rule: Aligned is kept; Loyal or Friendly becomes mutual Friendly; anything else
	/// becomes mutual Neutral. The agent then leaves the party and loses its jobs, follow target
	/// and employer, and killsForEmployer restarts at 0.
	/// </summary>
	public void LetGo(Agent agent, Agent otherAgent)
	{
		if (agent.relationships.GetRel(otherAgent) != "Aligned")
		{
			if (agent.relationships.GetRel(otherAgent) == "Loyal" || agent.relationships.GetRel(otherAgent) == "Friendly")
			{
				agent.relationships.SetRel(otherAgent, "Friendly");
				otherAgent.relationships.SetRel(agent, "Friendly");
			}
			else
			{
				agent.relationships.SetRel(otherAgent, "Neutral");
				otherAgent.relationships.SetRel(agent, "Neutral");
			}
		}
		agent.relationships.LeaveParty(otherAgent);
		agent.job = string.Empty;
		agent.jobCode = jobType.None;
		agent.jobBig = string.Empty;
		agent.jobBigCode = jobType.None;
		agent.SetFollowing(null);
		agent.SetEmployer(null);
		agent.SetTraversable(string.Empty);
		agent.killsForEmployer = 0;
	}

	/// <summary>
	/// Refusals come in a fixed order: dismissed (WontJoinE), prisoner (WontJoinD), health at or
	/// below healthMax / 2.6 (WontJoinC), then the same follower rules as AssistMe. With healthMax
	/// 100 the limit is about 38.5, so 38 health refuses and 39 passes this check.
	/// </summary>
	public void QualifyHireAsProtection(Agent agent, Agent interactingAgent, int buttonPrice)
	{
		int num = agent.FindNumFollowing(interactingAgent);
		bool flag = false;
		if (agent.dismissed)
		{
			agent.SayDialogue("WontJoinE");
			agent.StopInteraction();
		}
		else if (agent.prisoner > 0)
		{
			agent.SayDialogue("WontJoinD");
			agent.StopInteraction();
		}
		else if (agent.health <= agent.healthMax / 2.6f)
		{
			agent.SayDialogue("WontJoinC");
			agent.StopInteraction();
		}
		else if (interactingAgent.statusEffects.hasTrait("MoreFollowers") && num < 3)
		{
			flag = true;
		}
		else if (interactingAgent.statusEffects.hasTrait("Unlikeable") && !interactingAgent.statusEffects.hasTrait("Likeable") && !interactingAgent.statusEffects.hasTrait("NiceSmelling"))
		{
			agent.SayDialogue("WontJoinA");
			agent.StopInteraction();
		}
		else if (interactingAgent.statusEffects.hasTrait("NoFollowers"))
		{
			agent.SayDialogue("WontJoinA");
			agent.StopInteraction();
		}
		else if (num < 1)
		{
			flag = true;
		}
		else
		{
			agent.SayDialogue("WontJoinB");
			agent.StopInteraction();
		}
		if (!flag)
		{
			return;
		}
		bool flag2 = true;
		// A price of 0 (the JoinMe case) counts as paid without calling moneySuccess; any other
		// price must pass it.
		if (buttonPrice == 0)
		{
			flag2 = true;
		}
		else if (!agent.moneySuccess(buttonPrice))
		{
			agent.StopInteraction();
			flag2 = false;
		}
		if (!flag2)
		{
			return;
		}
		agent.SayDialogue("Joined");
		agent.gc.audioHandler.Play(agent, "AgentJoin");
		this.HireAsProtection(agent, interactingAgent);
		agent.StopInteraction();
	}

	public void HireAsProtection(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			agent.relationships.StartCoroutine(agent.relationships.joinPartyDelay(interactingAgent, "HireAsProtection"));
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "HireAsProtection");
	}

	/// <summary>
	/// Argument order is reversed here: otherAgent is the recruit and agent the hirer, and the
	/// recruit's Relationships component is fetched with GetComponent.
	/// </summary>
	public void HireUnofficially(Agent otherAgent, Agent agent)
	{
		if (agent.gc.serverPlayer)
		{
			Relationships component = otherAgent.GetComponent<Relationships>();
			component.StartCoroutine(component.joinPartyDelay(agent, "HireUnofficially"));
			return;
		}
		agent.objectMult.ObjectAction(otherAgent.objectNetID, "HireUnofficially");
	}

	/// <summary>
	/// agent is the new slave and interactingAgent its owner; joinPartyDelay runs with the GetSlave
	/// type.
	/// </summary>
	public void GetSlave(Agent agent, Agent interactingAgent)
	{
		if (agent.gc.serverPlayer)
		{
			agent.relationships.StartCoroutine(agent.relationships.joinPartyDelay(interactingAgent, "GetSlave"));
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "GetSlave");
	}

	/// <summary>
	/// Picks a Slave owned by this master, then checks follower rules, then takes the free gift or
	/// payment. An interactor owned by this master is freed instead; anyone else receives a
	/// SlaveHelmetRemote tied to the slave's helmet, and the slave joins them. No owned Slave ends
	/// with OutOfSlaves.
	/// </summary>
	public void GiveSlave(Agent agent, Agent interactingAgent, bool mustPay, int numFollowing, int buttonPrice, bool canFollow)
	{
		Agent agent2 = null;
		for (int i = 0; i < agent.gc.agentList.Count; i++)
		{
			Agent agent3 = agent.gc.agentList[i];
			if (agent3.agentName == "Slave" && agent3.slaveOwners.Contains(agent))
			{
				agent2 = agent3;
				// A quest-tied slave is preferred by breaking out; without one the loop keeps
				// overwriting agent2 and ends on the last owned Slave in agentList.
				if (agent3.rescueForQuest != null || agent3.killForQuest != null || (!agent3.gc.serverPlayer && agent3.objectMult.rescuingForQuest))
				{
					break;
				}
			}
		}
		if (agent2 == null)
		{
			agent.SayDialogue("OutOfSlaves");
			agent.StopInteraction();
			return;
		}
		// numFollowing and canFollow from PressedButton are replaced here; the interactor's own
		// slave status is tested first, so buying freedom ignores follower limits.
		numFollowing = agent.FindNumFollowing(interactingAgent);
		if (interactingAgent.slaveOwners.Contains(agent))
		{
			canFollow = true;
		}
		else if (interactingAgent.statusEffects.hasTrait("MoreFollowers") && numFollowing < 3)
		{
			canFollow = true;
		}
		else if (mustPay && interactingAgent.statusEffects.hasTrait("Unlikeable") && !interactingAgent.statusEffects.hasTrait("Likeable") && !interactingAgent.statusEffects.hasTrait("NiceSmelling"))
		{
			agent.SayDialogue("WontJoinA");
			agent.StopInteraction();
		}
		else if (interactingAgent.statusEffects.hasTrait("NoFollowers"))
		{
			agent.SayDialogue("WontJoinA");
			agent.StopInteraction();
		}
		else if (numFollowing < 1)
		{
			canFollow = true;
		}
		else
		{
			canFollow = true;
		}
		if (!canFollow)
		{
			return;
		}
		// An existing SlaveHelmetRemote is reused, so only a new remote needs a free slot, and
		// freeing oneself needs none.
		InvItem invItem = interactingAgent.inventory.FindItem("SlaveHelmetRemote");
		bool flag = false;
		if (invItem == null)
		{
			invItem = new InvItem();
			invItem.invItemName = "SlaveHelmetRemote";
			invItem.invItemCount = 1;
			invItem.SetupDetails(false);
		}
		else
		{
			flag = true;
		}
		bool flag2 = true;
		if (!interactingAgent.inventory.hasEmptySlotForItem(invItem) && !interactingAgent.slaveOwners.Contains(agent) && !flag)
		{
			interactingAgent.inventory.PlayerFullResponse(interactingAgent);
			flag2 = false;
			agent.StopInteraction();
		}
		else if (!mustPay)
		{
			// A free slave is limited per chunk: every agent there with the Enslave ability is
			// marked gaveFreeSlave, and a master already marked answers GaveSlaveAlready.
			if (agent.gaveFreeSlave)
			{
				agent.SayDialogue("GaveSlaveAlready");
				flag2 = false;
				agent.StopInteraction();
			}
			else
			{
				for (int j = 0; j < agent.gc.agentList.Count; j++)
				{
					Agent agent4 = agent.gc.agentList[j];
					if (agent4.statusEffects.hasSpecialAbility("Enslave") && agent4.startingChunk == agent.startingChunk)
					{
						agent4.gaveFreeSlave = true;
					}
				}
			}
		}
		else if (!agent.moneySuccess(buttonPrice))
		{
			flag2 = false;
			agent.StopInteraction();
		}
		if (!flag2)
		{
			return;
		}
		if (interactingAgent.slaveOwners.Contains(agent))
		{
			agent.SayDialogue("Joined");
			foreach (Agent agent5 in interactingAgent.slaveOwners)
			{
				interactingAgent.relationships.SetRel(agent5, "Neutral");
				agent5.relationships.SetRel(interactingAgent, "Neutral");
			}
			this.FreeSlave(interactingAgent);
			foreach (InvItem invItem2 in interactingAgent.inventory.InvItemList)
			{
				if (invItem2.invItemName == "SlaveHelmet")
				{
					interactingAgent.inventory.DestroyItem(invItem2);
					break;
				}
			}
			interactingAgent.slaveOwners.Clear();
			agent.StopInteraction();
			return;
		}
		if (!flag)
		{
			interactingAgent.inventory.AddItem(invItem);
		}
		foreach (InvItem invItem3 in agent2.inventory.InvItemList)
		{
			// Pairs the slave's untied helmet (code 0) with the interactor's untied remotes using
			// a random code from 1 to 999,999,999. The code is held as a float for the client
			// message, and both items store the same int cast of it. A client also sends the code
			// as a "TieSlaveHelmetToRemote" action.
			if (invItem3.invItemName == "SlaveHelmet" && invItem3.tiedToItemCode == 0)
			{
				float num2 = (float)UnityEngine.Random.Range(1, 1000000000);
				invItem3.tiedToItemCode = (int)num2;
				foreach (InvItem invItem4 in interactingAgent.inventory.InvItemList)
				{
					if (invItem4.invItemName == "SlaveHelmetRemote" && invItem4.tiedToItemCode == 0)
					{
						invItem4.tiedToItemCode = (int)num2;
					}
				}
				if (!agent.gc.serverPlayer)
				{
					interactingAgent.objectMult.ObjectAction(agent2.objectNetID, "TieSlaveHelmetToRemote", num2);
				}
				break;
			}
		}
		agent.SayDialogue("Joined");
		agent.gc.audioHandler.Play(agent, "AgentJoin");
		agent.gotSlaveLegit = true;
		// Old owners and the slave turn Neutral before GetSlave attaches it to the interactor; a
		// rescue quest on the slave is marked boughtItem.
		foreach (Agent agent6 in agent2.slaveOwners)
		{
			agent2.relationships.SetRel(agent6, "Neutral");
			agent6.relationships.SetRel(agent2, "Neutral");
		}
		this.GetSlave(agent2, interactingAgent);
		if (agent2.rescueForQuest != null)
		{
			agent2.rescueForQuest.boughtItem = true;
		}
		agent.gc.unlocks.DoUnlockProgress("Slavemaster", "Agent", 1);
		agent.StopInteraction();
	}

	/// <summary>
	/// Applies a received code to the first untied helmet on agent and every untied remote on
	/// interactingAgent, as GiveSlave does locally.
	/// </summary>
	public void TieSlaveHelmetToRemote(Agent agent, Agent interactingAgent, float myCode)
	{
		foreach (InvItem invItem in agent.inventory.InvItemList)
		{
			if (invItem.invItemName == "SlaveHelmet" && invItem.tiedToItemCode == 0)
			{
				invItem.tiedToItemCode = (int)myCode;
				foreach (InvItem invItem2 in interactingAgent.inventory.InvItemList)
				{
					if (invItem2.invItemName == "SlaveHelmetRemote" && invItem2.tiedToItemCode == 0)
					{
						invItem2.tiedToItemCode = (int)myCode;
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// Releases an owned agent: jobs, follow target and employer are cleared, its first owner is
	/// recorded, and the owner list is emptied. A Slave is renamed FormerSlave and wanders freely;
	/// a player former owner gains FreedSlave points unless a player enslaved it.
	/// </summary>
	public void FreeSlave(Agent agent)
	{
		agent.job = string.Empty;
		agent.jobCode = jobType.None;
		agent.jobBig = string.Empty;
		agent.jobBigCode = jobType.None;
		agent.SetFollowing(null);
		agent.SetEmployer(null);
		agent.SetTraversable(string.Empty);
		// Reading slaveOwners[0] throws on an empty list, so this method must run while the agent
		// is still owned; the helmet-removal methods call it after their owner loops.
		agent.formerSlaveOwner = agent.slaveOwners[0];
		if (!agent.formerSlaveOwners.Contains(agent.slaveOwners[0]))
		{
			agent.formerSlaveOwners.Add(agent.slaveOwners[0]);
		}
		agent.slaveOwners.Clear();
		agent.mutinous = false;
		agent.gc.playerAgent.objectMult.ChangeSlaveOwners(agent);
		agent.canGoBetweenLevels = false;
		// The head armour is unequipped here; YoureFree and the helmet-removal methods destroy the
		// SlaveHelmet item afterward.
		agent.inventory.UnequipArmorHead();
		if (agent.agentName == "Slave")
		{
			agent.agentRealName = agent.gc.nameDB.GetName("FormerSlave", "Agent");
			agent.SetDefaultGoal("WanderFar");
			agent.modLeashes = 0;
		}
		if (agent.formerSlaveOwner.isPlayer > 0 && !agent.enslavedByPlayer)
		{
			agent.formerSlaveOwner.skillPoints.AddPoints("FreedSlave", 1);
		}
	}

	/// <summary>
	/// An employee quits at a quarter of its health or less, 20 of 80 for example, unless it is a
	/// rescue target, mid health change, owned as a slave, able to travel between levels, or
	/// zombified.
	/// </summary>
	public void QuitEmploymentCheck(Agent agent)
	{
		if (agent.employer != null && agent.health <= agent.healthMax / 4f && agent.rescueForQuest == null && !agent.settingNewHealth && agent.slaveOwners.Count == 0 && !agent.canGoBetweenLevels && !agent.zombified)
		{
			agent.SayDialogue("LetGoLowHealth");
			agent.agentInteractions.LetGo(agent, agent.employer);
		}
	}

	/// <summary>
	/// Returns whether item can be used on this NPC in the current useOnType mode; the effect runs
	/// only when combineType is "Combine", so other combineType values just test the item. The
	/// first matching branch decides the result.
	/// </summary>
	public bool UseItemOnObject(Agent agent, Agent interactingAgent, InvItem item, int slotNum, string combineType, string useOnType)
	{
		if (useOnType == "Identify" && agent.agentName == "Scientist")
		{
			if (item.invItemName == "Syringe")
			{
				if (combineType == "Combine")
				{
					// A syringe is identified for the IdentifySyringe price unless its contents
					// are already known or the interactor has IdentifyScience; a Flask is accepted
					// with no effect.
					if (!agent.gc.syringesIdentified.Contains(item.contents[0]) && !interactingAgent.statusEffects.hasTrait("IdentifyScience"))
					{
						if (!agent.moneySuccess(agent.determineMoneyCost("IdentifySyringe")))
						{
							return true;
						}
						agent.SayDialogue("Bought2");
						interactingAgent.statusEffects.IdentifySyringe(item.contents[0]);
					}
					else
					{
						interactingAgent.SayDialogue("AlreadyIdentified");
					}
				}
				return true;
			}
			if (item.invItemName == "Flask")
			{
				return true;
			}
			return false;
		}
		else if (useOnType == "GiveItem")
		{
			// Giving needs the interactor to be the current or former employer and the item to be
			// a named weapon, armour, consumable or food that is not character exclusive and can
			// be dropped. Healing items are refused while a non-player NPC is at full health.
			if (!(agent.employer == interactingAgent) && !(agent.formerEmployer == interactingAgent))
			{
				return false;
			}
			if (!(item.invItemName != string.Empty) || !(item.isWeapon || item.isArmor || item.isArmorHead || item.itemType == "Consumable" || item.itemType == "Food"))
			{
				return false;
			}
			if (item.CharacterExclusiveSpecificCharacter(interactingAgent))
			{
				return false;
			}
			if (item.CantDrop(interactingAgent) || (item.healthChange != 0 && agent.health == agent.healthMax && agent.isPlayer == 0))
			{
				return false;
			}
			if (combineType == "Combine")
			{
				if (!agent.inventory.hasEmptySlotForItem(item))
				{
					agent.inventory.PlayerFullResponse(agent);
				}
				else
				{
					item.database.GiveItem(item, agent);
				}
			}
			return true;
		}
		else if (useOnType == "OfferDrink" && agent.interactingAgent != null)
		{
			// A Cocktail is checked against the NPC's inventory space, one is taken from the stack
			// through item.database, and its first contents entry becomes the drink's effect.
			if (item.invItemName == "Cocktail")
			{
				if (combineType == "Combine")
				{
					if (!agent.inventory.hasEmptySlotForItem(item))
					{
						agent.inventory.PlayerFullResponse(agent);
					}
					else
					{
						item.database.SubtractFromItemCount(item, 1);
						this.OfferDrink(agent, item.contents[0], interactingAgent);
						agent.StopInteraction();
					}
				}
				return true;
			}
			return false;
		}
		else if (useOnType == "OfferOfficeDrone" && agent.interactingAgent != null)
		{
			// The office drone takes food or Cigarettes through GiveItem.
			if (item.itemType == "Food" || item.invItemName == "Cigarettes")
			{
				if (combineType == "Combine")
				{
					if (!agent.inventory.hasEmptySlotForItem(item))
					{
						agent.inventory.PlayerFullResponse(agent);
					}
					else
					{
						item.database.GiveItem(item, agent);
						this.OfferOfficeDrone(agent, interactingAgent);
						agent.StopInteraction();
					}
				}
				return true;
			}
			return false;
		}
		else if (useOnType == "RemoveHelmet" && agent.agentName == "Slave")
		{
			if (item.invItemName == "SlaveHelmetRemover" || item.invItemName == "Wrench" || item.invItemName == "Saw")
			{
				if (combineType == "Combine")
				{
					agent.StartCoroutine(agent.Operating(interactingAgent, item, 2f, true, "Removing"));
				}
				return true;
			}
			return false;
		}
		else
		{
			// An item bribe is accepted when its value, as determineMoneyCost rates it for
			// BribeItem, is at least the money price; quest items are excluded. Stackable items
			// that are not weapons or armour lose one from the stack, and anything else is
			// destroyed.
			if (useOnType == "BribeQuestItem" && agent.interactingAgent != null && item.invItemName != string.Empty && !item.questItem && agent.determineMoneyCost("BribeQuest") <= agent.determineMoneyCost(item, item.itemValue, "BribeItem"))
			{
				if (combineType == "Combine")
				{
					if (!interactingAgent.inventory.hasEmptySlot())
					{
						interactingAgent.inventory.PlayerFullResponse(interactingAgent);
						agent.StopInteraction();
					}
					else
					{
						if (item.stackable && item.itemType != "WeaponProjectile" && item.itemType != "WeaponMelee" && !item.isArmor && !item.isArmorHead)
						{
							interactingAgent.inventory.SubtractFromItemCount(item, 1);
						}
						else
						{
							interactingAgent.inventory.DestroyItem(item);
						}
						this.BribeQuestItem(agent, interactingAgent);
						agent.StopInteraction();
					}
				}
				return true;
			}
			if (useOnType == "BribeMayorBadge" && agent.interactingAgent != null && item.invItemName != string.Empty && !item.questItem && agent.determineMoneyCost("BribeMayorBadge") <= agent.determineMoneyCost(item, item.itemValue, "BribeItem"))
			{
				if (combineType == "Combine")
				{
					if (!interactingAgent.inventory.hasEmptySlot())
					{
						interactingAgent.inventory.PlayerFullResponse(interactingAgent);
						agent.StopInteraction();
					}
					else
					{
						if (item.stackable && item.itemType != "WeaponProjectile" && item.itemType != "WeaponMelee" && !item.isArmor && !item.isArmorHead)
						{
							interactingAgent.inventory.SubtractFromItemCount(item, 1);
						}
						else
						{
							interactingAgent.inventory.DestroyItem(item);
						}
						this.BribeMayorBadge(agent, interactingAgent);
						agent.StopInteraction();
					}
				}
				return true;
			}
			// Mug and deportation items pass the same kind of value test and are given to the NPC
			// whole through GiveItem.
			if (useOnType == "MugItem" && agent.interactingAgent != null && item.invItemName != string.Empty && !item.questItem && agent.determineMoneyCost("Mug") <= agent.determineMoneyCost(item, item.itemValue, "MugItem"))
			{
				if (combineType == "Combine")
				{
					interactingAgent.inventory.GiveItem(item, agent);
					this.MugItem(agent, interactingAgent);
					agent.StopInteraction();
				}
				return true;
			}
			if (useOnType == "BribeDeportationItem" && agent.interactingAgent != null && item.invItemName != string.Empty && !item.questItem && agent.determineMoneyCost("BribeDeportation") <= agent.determineMoneyCost(item, item.itemValue, "BribeDeportationItem"))
			{
				if (combineType == "Combine")
				{
					interactingAgent.inventory.GiveItem(item, agent);
					this.BribeDeportationItem(agent, interactingAgent);
					agent.StopInteraction();
				}
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// The drink's effect is queued with AddStatusEffectDelayed, and the interactor earns
	/// ServeDrink big quest points.
	/// </summary>
	public void OfferDrink(Agent agent, string drinkContents, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			agent.statusEffects.StartCoroutine(agent.statusEffects.AddStatusEffectDelayed(drinkContents, interactingAgent));
			agent.gc.audioHandler.Play(agent, "UseDrink");
			agent.SayDialogue("DrankDrink");
			agent.gc.quests.AddBigQuestPoints(interactingAgent, "ServeDrink");
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "OfferDrink", drinkContents);
	}

	public void OfferOfficeDrone(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			agent.SayDialogue("OfferedOfficeDrone");
			agent.objectMultExtraVars.NetworkofferedOfficeDrone = true;
			agent.gc.ChangeStockPrice("Positive");
			if (agent.relationships.GetRel(interactingAgent) != "Hateful" && agent.relationships.GetRel(interactingAgent) != "Aligned" && agent.relationships.GetRel(interactingAgent) != "Loyal")
			{
				agent.relationships.SetRel(interactingAgent, "Friendly");
			}
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "OfferOfficeDrone");
		agent.objectMultExtraVars.NetworkofferedOfficeDrone = true;
	}

	public void FundResearch(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			agent.gc.quests.AddBigQuestPoints(interactingAgent, "FundResearch");
			agent.SayDialogue("FundedResearch");
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "FundResearch");
	}

	public void PutMoneyTowardHome(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			agent.gc.quests.AddBigQuestPoints(interactingAgent, "PutMoneyTowardHome");
			agent.SayDialogue("PutMoneyTowardHome");
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "PutMoneyTowardHome");
	}

	/// <summary>
	/// The server starts the transformation and announces it through
	/// SpecialAbility("SupercopTransform"); a client sends "SupercopTransformStart" instead.
	/// </summary>
	public void PromoteMeToSupercop(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			interactingAgent.statusEffects.SupercopTransformStart();
			interactingAgent.objectMult.SpecialAbility("SupercopTransform", null);
			agent.SayDialogue("PromotedToSupercop");
			return;
		}
		interactingAgent.objectMult.SpecialAbility("SupercopTransformStart", null);
	}

	/// <summary>
	/// The Addict trait is removed on the interactor's own side; the server plays the cure line and
	/// heal sound.
	/// </summary>
	public void CureAddiction(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.localPlayer)
		{
			interactingAgent.statusEffects.RemoveTrait("Addict");
		}
		if (interactingAgent.gc.serverPlayer)
		{
			agent.SayDialogue("CuredAddiction");
			agent.gc.audioHandler.Play(interactingAgent, "Heal");
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "CureAddiction");
	}

	/// <summary>
	/// Scans objectRealListWithDestroyed, so destroyed emitters count. A LaserEmitter in the NPC's
	/// chunk owned by its ownerID (or any, when ownerID is 99) counts only if its securityType is
	/// MetalDetector; the extraVar test cannot change the result on its own.
	/// </summary>
	public bool HasMetalDetector(Agent agent, Agent interactingAgent)
	{
		for (int i = 0; i < agent.gc.objectRealListWithDestroyed.Count; i++)
		{
			if (agent.gc.objectRealListWithDestroyed[i].objectName == "LaserEmitter" && agent.gc.objectRealListWithDestroyed[i].startingChunk == agent.startingChunk && (agent.gc.objectRealListWithDestroyed[i].owner == agent.ownerID || agent.ownerID == 99))
			{
				LaserEmitter laserEmitter = (LaserEmitter)agent.gc.objectRealListWithDestroyed[i];
				if (agent.gc.objectRealListWithDestroyed[i].extraVar == 1 || laserEmitter.securityType == "MetalDetector")
				{
					if (laserEmitter.securityType == "MetalDetector")
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Matches the bribe buttons: a Bouncer without a metal detector outside a DeportationCenter,
	/// or a DeportationCenter Clerk facing a non-UpperCrusty interactor, can be bribed unless
	/// already Friendly, Aligned, Loyal or Submissive.
	/// </summary>
	public bool CanBribeEntrance(Agent agent, Agent interactingAgent)
	{
		string rel = agent.relationships.GetRel(interactingAgent);
		if (rel != "Friendly" && rel != "Aligned" && rel != "Loyal" && rel != "Submissive")
		{
			if (agent.agentName == "Bouncer")
			{
				if (!this.HasMetalDetector(agent, interactingAgent) && agent.startingChunkRealDescription != "DeportationCenter")
				{
					return true;
				}
			}
			else if (agent.agentName == "Clerk" && agent.startingChunkRealDescription == "DeportationCenter" && !interactingAgent.upperCrusty)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Runs after UseItemOnObject took the bribe item; moves the quest items over and marks
	/// killForQuest.boughtItem.
	/// </summary>
	public void BribeQuestItem(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			foreach (InvItem invItem in agent.inventory.InvItemList)
			{
				if (invItem.questItem)
				{
					agent.inventory.DestroyItem(invItem);
					interactingAgent.inventory.AddItemAtEmptySlot(invItem, false, false);
				}
			}
			agent.SayDialogue("Bought");
			agent.killForQuest.boughtItem = true;
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "BribeQuestItem");
	}

	public void BribeMayorBadge(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			foreach (InvItem invItem in agent.inventory.InvItemList)
			{
				if (invItem.invItemName == "MayorBadge")
				{
					agent.inventory.DestroyItem(invItem);
					interactingAgent.inventory.AddItemAtEmptySlot(invItem, false, false);
				}
			}
			agent.SayDialogue("Bought");
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "BribeMayorBadge");
	}

	public void BribeDeportationItem(Agent agent, Agent interactingAgent)
	{
		this.SuccessfulBribe(agent, interactingAgent);
		agent.StopInteraction();
	}

	/// <summary>
	/// Friendly-side NPCs refuse payment. Money bribes go through moneySuccess; drink bribes take
	/// one Beer or Whiskey, which DetermineButtons listed only when the interactor had one. Only a
	/// successful payment reaches SuccessfulBribe.
	/// </summary>
	public void Bribe(Agent agent, Agent interactingAgent, string bribeType, int buttonPrice)
	{
		string rel = agent.relationships.GetRel(interactingAgent);
		if (rel == "Friendly" || rel == "Aligned" || rel == "Loyal" || rel == "Submissive")
		{
			agent.SayDialogue("DontNeedMoney");
			agent.StopInteraction();
		}
		else
		{
			bool flag = true;
			if (bribeType == "Money")
			{
				if (!agent.moneySuccess(buttonPrice))
				{
					flag = false;
					agent.StopInteraction();
				}
			}
			else if (bribeType == "Beer")
			{
				InvItem invItem = interactingAgent.inventory.FindItem("Beer");
				interactingAgent.inventory.SubtractFromItemCount(invItem, 1);
				agent.gc.audioHandler.Play(interactingAgent, "SelectItem");
			}
			else if (bribeType == "Whiskey")
			{
				InvItem invItem2 = interactingAgent.inventory.FindItem("Whiskey");
				interactingAgent.inventory.SubtractFromItemCount(invItem2, 1);
				agent.gc.audioHandler.Play(interactingAgent, "SelectItem");
			}
			if (flag)
			{
				this.SuccessfulBribe(agent, interactingAgent);
				agent.StopInteraction();
			}
		}
	}

	/// <summary>
	/// The bribed NPC turns Friendly to the interactor and to every player and employed agent it
	/// does not hate or hold as Aligned or Loyal; same-chunk protectors (modProtectsProperty above
	/// 0) sharing its ownerID follow. Chunk Doors with extraVar 2 not on a prison tile get
	/// canComeIn.
	/// </summary>
	public void SuccessfulBribe(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			agent.relationships.SetRel(interactingAgent, "Friendly");
			bool flag = false;
			bool flag2 = false;
			for (int i = 0; i < agent.gc.agentList.Count; i++)
			{
				Agent agent2 = agent.gc.agentList[i];
				if ((agent2.isPlayer > 0 || agent2.employer != null) && agent.relationships.GetRel(agent2) != "Hateful" && agent.relationships.GetRel(agent2) != "Aligned" && agent.relationships.GetRel(agent2) != "Loyal")
				{
					agent.relationships.SetRel(agent2, "Friendly");
					if (agent2 != interactingAgent)
					{
						flag = true;
					}
					for (int j = 0; j < agent.gc.agentList.Count; j++)
					{
						Agent agent3 = agent.gc.agentList[j];
						if (agent3.startingChunk == agent.startingChunk && agent3.ownerID == agent.ownerID && agent3.objectMult.modProtectsProperty > 0 && agent3.relationships.GetRel(agent2) != "Hateful" && agent3.relationships.GetRel(agent2) != "Aligned" && agent3.relationships.GetRel(agent2) != "Loyal")
						{
							agent3.relationships.SetRel(agent2, "Friendly");
							flag2 = true;
						}
					}
				}
			}
			for (int j = 0; j < agent.gc.objectRealList.Count; j++)
			{
				ObjectReal objectReal = agent.gc.objectRealList[j];
				if (objectReal.startingChunk == agent.startingChunk && objectReal.objectName == "Door")
				{
					Door door = (Door)objectReal;
					if (door.extraVar == 2 && door.curTileData.prison == 0)
					{
						door.canComeIn = true;
					}
				}
			}
			bool flag3 = false;
			bool flag4 = false;
			// Line choice: a DeportationCenter uses its own line; venue chunks skip the Protector
			// lines; elsewhere Protector lines appear when a protector changed, and Group lines
			// when someone besides the interactor did.
			if (agent.startingChunkRealDescription == "Bar" || agent.startingChunkRealDescription == "DanceClub" || agent.startingChunkRealDescription == "Arena" || agent.startingChunkRealDescription == "MusicHall")
			{
				flag3 = true;
			}
			else if (agent.startingChunkRealDescription == "DeportationCenter")
			{
				flag4 = true;
			}
			if (flag4)
			{
				agent.SayDialogue("CanPassDeportationCenter");
				return;
			}
			if (flag)
			{
				if (flag3)
				{
					agent.SayDialogue("CanPassGroup");
					return;
				}
				if (flag2)
				{
					agent.SayDialogue("CanPassGroupProtector");
					return;
				}
				agent.SayDialogue("CanPassGroup");
				return;
			}
			else
			{
				if (flag3)
				{
					agent.SayDialogue("CanPass");
					return;
				}
				if (flag2)
				{
					agent.SayDialogue("CanPassProtector");
					return;
				}
				agent.SayDialogue("CanPass");
				return;
			}
		}
		else
		{
			interactingAgent.objectMult.ObjectAction(agent.objectNetID, "SuccessfulBribe");
		}
	}

	/// <summary>
	/// Dispatches a completed operating bar by operatingBarType: Arresting and Enslaving go to
	/// their methods, Hacking is resolved by what the NPC is, and Removing matters only for a
	/// Slave.
	/// </summary>
	public void FinishedOperating(Agent agent)
	{
		if (agent.operatingBarType == "Arresting")
		{
			this.ArrestAgent(agent);
			return;
		}
		if (agent.operatingBarType == "Enslaving")
		{
			this.EnslaveAgent(agent);
			return;
		}
		if (agent.operatingBarType == "Hacking")
		{
			// Slave ownership is tested first, so an owned agent that is also a robot takes the
			// slave path.
			if (agent.slaveOwners.Count > 0)
			{
				this.FinishedHackingSlave(agent, agent.operatingAgent);
				return;
			}
			if (agent.killerRobot)
			{
				this.FinishedHackingKillerRobot(agent, agent.operatingAgent);
				return;
			}
			if (agent.copBot)
			{
				this.FinishedHackingCopBot(agent, agent.operatingAgent);
				return;
			}
		}
		else if (agent.operatingBarType == "Removing")
		{
			string agentName = agent.agentName;
			if (agentName != null && agentName == "Slave")
			{
				this.FinishedRemovingSlaveHelmet(agent, agent.operatingAgent);
			}
			return;
		}
	}

	/// <summary>
	/// After 0.1 seconds, non-player owners of agent that can see otherAgent turn Hateful to it
	/// with hate 5, unless Aligned.
	/// </summary>
	public IEnumerator OwnCheckSlaveOwners(Agent agent, Agent otherAgent)
	{
		yield return new WaitForSeconds(0.1f);
		foreach (Agent agent2 in agent.slaveOwners)
		{
			if (agent2.movement.HasLOSObjectNormal(otherAgent) && agent2.isPlayer == 0 && agent2.relationships.GetRel(otherAgent) != "Aligned")
			{
				agent2.relationships.SetRel(otherAgent, "Hateful");
				agent2.relationships.SetRelHate(otherAgent, 5);
			}
		}
		yield break;
	}

	/// <summary>
	/// The helmet's tiedToItemCode picks the remote to destroy; destroySlaveHelmetNoCauser is set
	/// first, and the agent must still carry a SlaveHelmet.
	/// </summary>
	public void BlowUpHelmet(Agent agent, Agent causerAgent)
	{
		if (agent.gc.serverPlayer)
		{
			agent.destroySlaveHelmetNoCauser = true;
			agent.DestroySlaveHelmetRemote(agent.inventory.FindItem("SlaveHelmet").tiedToItemCode);
			agent.inventory.DestroyItem(agent.inventory.FindItem("SlaveHelmet"));
			return;
		}
		agent.StopInteraction();
		agent.gc.playerAgent.objectMult.ObjectAction(agent.objectNetID, "BlowUpHelmet");
	}

	/// <summary>
	/// Owners that can see the hacker turn Hateful to them; every owner flags the slave as a huge
	/// target and hates it, and the slave turns Neutral to them. FreeSlave runs after this loop
	/// because it clears slaveOwners, which the loop needs.
	/// </summary>
	public void RemoveSlaveHelmetHack(Agent agent, Agent causerAgent)
	{
		if (causerAgent.localPlayer)
		{
			causerAgent.skillPoints.AddPoints("RemoveSlaveHelmetPoints");
		}
		if (agent.gc.serverPlayer)
		{
			if (agent.relationships.GetRel(causerAgent) != "Aligned" && agent.relationships.GetRel(causerAgent) != "Loyal")
			{
				agent.relationships.SetRel(causerAgent, "Friendly");
			}
			foreach (Agent agent2 in agent.slaveOwners)
			{
				if (agent2.movement.HasLOSObjectNormal(causerAgent))
				{
					agent2.relationships.SetRel(causerAgent, "Hateful");
					agent2.relationships.SetRelHate(causerAgent, 5);
				}
				agent2.gc.spawnerMain.SpawnDanger(agent2, "Targeted", "Huge", agent);
				agent2.relationships.SetRel(agent, "Hateful");
				agent2.relationships.SetRelHate(agent, 5);
				agent.relationships.SetRel(agent2, "Neutral");
			}
			this.FreeSlave(agent);
			foreach (InvItem invItem in agent.inventory.InvItemList)
			{
				if (invItem.invItemName == "SlaveHelmet")
				{
					agent.inventory.DestroyItem(invItem);
					break;
				}
			}
			agent.StopInteraction();
			return;
		}
		agent.StopInteraction();
		agent.gc.playerAgent.objectMult.ObjectAction(agent.objectNetID, "RemoveSlaveHelmetHack");
	}

	/// <summary>
	/// The causer pays for the tool locally (30 from a Wrench, 1 from a Saw) and earns skill
	/// points; the freed slave becomes Loyal to its rescuer unless already Aligned, and owners
	/// react as in RemoveSlaveHelmetHack.
	/// </summary>
	public void FinishedRemovingSlaveHelmet(Agent agent, Agent causerAgent)
	{
		if (causerAgent.localPlayer)
		{
			if (agent.operatingItem.invItemName == "Saw")
			{
				causerAgent.inventory.SubtractFromItemCount(agent.operatingItem, 1);
			}
			else if (agent.operatingItem.invItemName == "Wrench")
			{
				causerAgent.inventory.SubtractFromItemCount(agent.operatingItem, 30);
			}
			causerAgent.skillPoints.AddPoints("RemoveSlaveHelmetPoints");
		}
		if (agent.gc.serverPlayer)
		{
			agent.SayDialogue("LetGoSlave");
			if (agent.relationships.GetRel(causerAgent) != "Aligned")
			{
				agent.relationships.SetRel(causerAgent, "Loyal");
			}
			foreach (Agent agent2 in agent.slaveOwners)
			{
				if (agent2.movement.HasLOSObjectNormal(causerAgent))
				{
					agent2.relationships.SetRel(causerAgent, "Hateful");
					agent2.relationships.SetRelHate(causerAgent, 5);
				}
				agent2.gc.spawnerMain.SpawnDanger(agent2, "Targeted", "Huge", agent);
				agent2.relationships.SetRel(agent, "Hateful");
				agent2.relationships.SetRelHate(agent, 5);
				agent.relationships.SetRel(agent2, "Neutral");
			}
			this.FreeSlave(agent);
			foreach (InvItem invItem in agent.inventory.InvItemList)
			{
				if (invItem.invItemName == "SlaveHelmet")
				{
					agent.inventory.DestroyItem(invItem);
					break;
				}
			}
			agent.StopInteraction();
			return;
		}
		agent.StopInteraction();
		agent.gc.playerAgent.objectMult.ObjectAction(agent.objectNetID, "FinishedRemovingSlaveHelmet");
	}

	/// <summary>
	/// The robot cannot be hacked again and its accuracyStatMod drops to -90.
	/// </summary>
	public void TamperRobotAim(Agent agent, Agent causerAgent)
	{
		if (agent.gc.serverPlayer)
		{
			agent.Networkhackable = false;
			agent.accuracyStatMod = -90;
			agent.StopInteraction();
			return;
		}
		agent.StopInteraction();
		agent.gc.playerAgent.objectMult.ObjectAction(agent.objectNetID, "TamperRobotAim");
	}

	/// <summary>
	/// The robot cannot be hacked again and gains Enraged.
	/// </summary>
	public void RobotEnrage(Agent agent, Agent causerAgent)
	{
		if (agent.gc.serverPlayer)
		{
			agent.Networkhackable = false;
			agent.statusEffects.AddStatusEffect("Enraged", true, true);
			agent.StopInteraction();
			return;
		}
		agent.StopInteraction();
		agent.gc.playerAgent.objectMult.ObjectAction(agent.objectNetID, "RobotEnrage");
	}

	/// <summary>
	/// After a far hack the buttons are determined again and shown, which lets the hacked-state
	/// options in DetermineButtons appear.
	/// </summary>
	public void FinishedHackingSlave(Agent agent, Agent causerAgent)
	{
		if (causerAgent.interactionHelper.interactingFar)
		{
			agent.DetermineButtons();
			agent.ShowObjectButtons();
		}
	}

	public void FinishedHackingKillerRobot(Agent agent, Agent causerAgent)
	{
		if (causerAgent.interactionHelper.interactingFar)
		{
			agent.DetermineButtons();
			agent.ShowObjectButtons();
		}
	}

	public void FinishedHackingCopBot(Agent agent, Agent causerAgent)
	{
		if (causerAgent.interactionHelper.interactingFar)
		{
			agent.DetermineButtons();
			agent.ShowObjectButtons();
		}
	}

	/// <summary>
	/// Screen shake, vibration and sound happen on every side unless the target is Invincible. The
	/// server knocks the target out, marks it arrested, records the arrester as last hitter and
	/// killer name, saves healthBeforeKnockout and applies -200 health. Every path clears both
	/// arrest links.
	/// </summary>
	public void ArrestAgent(Agent agent)
	{
		if (!agent.statusEffects.hasStatusEffect("Invincible"))
		{
			agent.gc.ScreenShake(0.25f, 160f, Vector2.zero, agent.gettingArrestedByAgent);
			agent.gc.playerControl.Vibrate(agent.gettingArrestedByAgent.isPlayer, 0.15f, 0.2f);
			agent.gc.playerControl.Vibrate(agent.isPlayer, 0.15f, 0.2f);
			if (agent.gettingArrestedByAgent.isPlayer <= 0 || agent.gettingArrestedByAgent.localPlayer)
			{
				agent.gc.audioHandler.Play(agent.gettingArrestedByAgent, "AgentArrest");
			}
		}
		if (agent.gc.serverPlayer)
		{
			if (!agent.statusEffects.hasStatusEffect("Invincible"))
			{
				agent.NetworkknockedOut = true;
				agent.Networkarrested = true;
				agent.gc.tileInfo.DirtyWalls();
				agent.lastHitByAgent = agent.gettingArrestedByAgent;
				agent.justHitByAgent2 = agent.gettingArrestedByAgent;
				agent.healthBeforeKnockout = agent.health;
				agent.deathMethod = "Arrested";
				agent.deathKiller = agent.gettingArrestedByAgent.agentName;
				// healthBeforeKnockout is saved before the -200 change, so the health the agent
				// had at arrest is kept.
				agent.statusEffects.ChangeHealth(-200f);
				agent.gettingArrestedByAgent.SetArrestingAgent(null);
				agent.SetGettingArrestedByAgent(null);
				agent.agentHitboxScript.SetWBSprites();
				agent.StopInteraction();
				return;
			}
			agent.gettingArrestedByAgent.SetArrestingAgent(null);
			agent.SetGettingArrestedByAgent(null);
			agent.StopInteraction();
			return;
		}
		else
		{
			agent.gettingArrestedByAgent.SetArrestingAgent(null);
			agent.SetGettingArrestedByAgent(null);
			agent.StopInteraction();
			agent.gc.playerAgent.objectMult.ObjectAction(agent.objectNetID, "ArrestAgent");
		}
	}

	/// <summary>
	/// Each step that touches gettingArrestedByAgent is wrapped so a failure is only logged,
	/// letting SetGettingArrestedByAgent(null) at the end still run.
	/// </summary>
	public void CancelArrest(Agent agent)
	{
		if (!agent.gc.serverPlayer && agent.gettingArrestedByAgent.localPlayer)
		{
			try
			{
				agent.gc.playerAgent.objectMult.ObjectAction(agent.objectNetID, "CancelArrest");
			}
			catch
			{
				Debug.LogError("Arrest Error 1");
			}
		}
		agent.SetJustHitByAgent(agent.gettingArrestedByAgent);
		try
		{
			agent.gettingArrestedByAgent.SetArrestingAgent(null);
		}
		catch
		{
			Debug.LogError("Arrest Error 2");
		}
		agent.SetGettingArrestedByAgent(null);
	}

	/// <summary>
	/// The enslaver gains points only the first time they enslave this agent, and there is a 25%
	/// chance of turning mutinous, which starts the timer. The server makes the new owner GetSlave,
	/// then creates and equips a SlaveHelmet; a client clears the links and sends the action.
	/// </summary>
	public void EnslaveAgent(Agent agent)
	{
		agent.gc.ScreenShake(0.25f, 160f, Vector2.zero, agent.gettingArrestedByAgent);
		agent.gc.playerControl.Vibrate(agent.gettingArrestedByAgent.isPlayer, 0.15f, 0.2f);
		agent.gc.playerControl.Vibrate(agent.isPlayer, 0.15f, 0.2f);
		agent.enslavedByPlayer = true;
		if (!agent.formerSlaveOwners.Contains(agent.gettingArrestedByAgent))
		{
			agent.gettingArrestedByAgent.skillPoints.AddPoints("Enslaved");
		}
		if (!agent.mutinous && agent.gc.percentChance(25) && !agent.zombified)
		{
			agent.mutinous = true;
			this.MutinousTimer(agent);
		}
		if (agent.agentName == "Slave")
		{
			agent.agentRealName = agent.gc.nameDB.GetName("Slave", "Agent");
		}
		// A nonzero investigation value is set to 3; zero is left alone.
		if (agent.investigation != 0)
		{
			agent.investigation = 3;
		}
		if (agent.gettingArrestedByAgent.isPlayer <= 0 || agent.gettingArrestedByAgent.localPlayer)
		{
			agent.gc.audioHandler.Play(agent.gettingArrestedByAgent, "AgentEnslave");
		}
		if (agent.gc.serverPlayer)
		{
			agent.gettingArrestedByAgent.agentInteractions.GetSlave(agent, agent.gettingArrestedByAgent);
			InvItem invItem = new InvItem();
			invItem.invItemName = "SlaveHelmet";
			invItem.invItemCount = 1;
			invItem.ItemSetup(true);
			agent.inventory.AddItem(invItem);
			agent.inventory.EquipArmorHead(invItem, false);
			agent.gettingArrestedByAgent.SetArrestingAgent(null);
			agent.StopInteraction();
			return;
		}
		agent.gettingArrestedByAgent.SetArrestingAgent(null);
		agent.SetGettingArrestedByAgent(null);
		agent.StopInteraction();
		agent.gc.playerAgent.objectMult.ObjectAction(agent.objectNetID, "EnslaveAgent");
	}

	public void CancelEnslave(Agent agent)
	{
		if (!agent.gc.serverPlayer && agent.gettingArrestedByAgent.localPlayer)
		{
			try
			{
				agent.gc.playerAgent.objectMult.ObjectAction(agent.objectNetID, "CancelEnslave");
			}
			catch
			{
				Debug.LogError("Enslave Error 1");
			}
		}
		agent.SetJustHitByAgent(agent.gettingArrestedByAgent);
		try
		{
			agent.gettingArrestedByAgent.SetArrestingAgent(null);
		}
		catch
		{
			Debug.LogError("Enslave Error 2");
		}
		agent.SetGettingArrestedByAgent(null);
	}

	public void MutinousTimer(Agent agent)
	{
		agent.StartCoroutine(agent.agentInteractions.MutinousTimer2(agent));
	}

	/// <summary>
	/// If the agent is still employed and mutinous after the wait, it checks every frame until the
	/// employer is in 360-degree sight and then mutinies once. employer is not re-read inside the
	/// loop; Mutiny checks it again.
	/// </summary>
	public IEnumerator MutinousTimer2(Agent agent)
	{
		// Random.Range with ints excludes the upper bound, so the wait is 20 to 89 seconds.
		int mutinousTime = UnityEngine.Random.Range(20, 90);
		yield return new WaitForSeconds((float)mutinousTime);
		if (agent.employer != null && agent.mutinous)
		{
			bool didMutiny = false;
			do
			{
				if (agent.movement.HasLOSObject360(agent.employer))
				{
					this.Mutiny(agent);
					didMutiny = true;
				}
				yield return null;
			}
			while (!didMutiny);
		}
		yield break;
	}

	/// <summary>
	/// With a 30% chance every other slave of the same employer joins, otherwise only those already
	/// mutinous. Joiners and this agent turn Hateful to the employer with 5 hate added. Then every
	/// other slave of that employer, joined or not, becomes Loyal to each mutineer.
	/// </summary>
	public void Mutiny(Agent agent)
	{
		if (agent.employer != null)
		{
			Agent employer = agent.employer;
			bool flag = false;
			if (agent.gc.percentChance(30))
			{
				flag = true;
			}
			List<Agent> list = new List<Agent>();
			for (int i = 0; i < agent.gc.agentList.Count; i++)
			{
				Agent agent2 = agent.gc.agentList[i];
				if (agent2.slaveOwners.Contains(employer) && agent2 != agent && (flag || agent2.mutinous))
				{
					agent2.relationships.SetRel(employer, "Hateful");
					agent2.relationships.AddRelHate(employer, 5);
					agent2.SayDialogue("Mutiny", true);
					agent.wontFlee = false;
					agent2.mutinous = false;
					list.Add(agent2);
				}
			}
			agent.relationships.SetRel(employer, "Hateful");
			agent.relationships.AddRelHate(employer, 5);
			agent.SayDialogue("Mutiny", true);
			agent.wontFlee = true;
			agent.mutinous = false;
			list.Add(agent);
			for (int j = 0; j < agent.gc.agentList.Count; j++)
			{
				Agent agent3 = agent.gc.agentList[j];
				if (agent3.slaveOwners.Contains(employer) && agent3 != agent)
				{
					for (int k = 0; k < list.Count; k++)
					{
						Agent agent4 = list[k];
						agent3.relationships.SetRel(agent4, "Loyal");
					}
				}
			}
		}
	}

	/// <summary>
	/// Treatment heals to full once per agent (gotAdministerTreatment); a full-health agent is
	/// turned away without using it up. A remote interactor's refusal line is also sent through
	/// CallRpcSayDialogue.
	/// </summary>
	public void AdministerTreatment(Agent agent, Agent interactingAgent)
	{
		if (agent.gc.serverPlayer)
		{
			if (agent.gotAdministerTreatment)
			{
				if (!interactingAgent.localPlayer)
				{
					interactingAgent.SayDialogue("WontAdministerTreatment");
					interactingAgent.objectMult.CallRpcSayDialogue("WontAdministerTreatment", false);
				}
				else
				{
					interactingAgent.SayDialogue("WontAdministerTreatment");
				}
			}
			else if (agent.health == agent.healthMax)
			{
				agent.SayDialogue("HealthFullCantUseItem");
			}
			else
			{
				agent.statusEffects.ChangeHealth(agent.healthMax);
				agent.gotAdministerTreatment = true;
			}
		}
		else
		{
			interactingAgent.objectMult.ObjectAction(agent.objectNetID, "AdministerTreatment");
		}
	}

	/// <summary>
	/// Stage 1 sets challengedToFight to 1, says FightChallenge, follows the challenger and picks a
	/// weapon before the delayed check.
	/// </summary>
	public void ChallengeToFight(Agent agent, Agent interactingAgent)
	{
		if (agent.gc.serverPlayer)
		{
			agent.challengedToFight = 1;
			agent.SayDialogue("FightChallenge");
			agent.SetFollowing(interactingAgent);
			agent.StartCoroutine(agent.agentInteractions.ChallengeToFight2(agent, interactingAgent));
			agent.inventory.ChooseWeapon();
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "ChallengeToFight");
	}

	private IEnumerator ChallengeToFight2(Agent agent, Agent interactingAgent)
	{
		// Random.Range with ints excludes the upper bound, so the wait is 3 or 4 seconds. The duel
		// starts only if the NPC is not in Battle or Flee and sees the challenger: stage 2, no
		// fleeing or leash, full health and 500 hate toward the challenger; otherwise it resets to
		// 0.
		float waitTime = (float)UnityEngine.Random.Range(3, 5);
		yield return new WaitForSeconds(waitTime);
		if (agent.mostRecentGoalCode != goalType.Battle && agent.mostRecentGoalCode != goalType.Flee && agent.movement.HasLOSAgent360(interactingAgent))
		{
			agent.challengedToFight = 2;
			agent.challengedToFightAgentID = interactingAgent.UID;
			agent.challengedToFightAgent = interactingAgent;
			agent.wontFlee = true;
			agent.modLeashes = 0;
			agent.normalEndurance = true;
			agent.SetEndurance(agent.enduranceStatMod);
			agent.statusEffects.ChangeHealth(agent.healthMax);
			agent.relationships.SetRel(interactingAgent, "Hateful");
			agent.relationships.AddRelHate(interactingAgent, 500);
			agent.SayDialogue("FightChallenge2", true);
		}
		else
		{
			agent.challengedToFight = 0;
		}
		yield break;
	}

	/// <summary>
	/// Blood costs 20 health for 20 Money, at most three times per interactor. Refusals come in
	/// order: shape shifter, three donations, health at or below 20, no space. At 25 health a
	/// donation leaves 5; at exactly 20 it is refused. Runs without a serverPlayer split.
	/// </summary>
	public void GiveBlood(Agent agent, Agent interactingAgent)
	{
		int num = 20;
		int num2 = 20;
		InvItem invItem = new InvItem();
		invItem.invItemName = "Money";
		invItem.ItemSetup(true);
		invItem.invItemCount = num2;
		if (interactingAgent.shapeShifter)
		{
			agent.SayDialogue("CantGiveBloodPossessing");
			return;
		}
		if (interactingAgent.gaveBlood >= 3)
		{
			agent.SayDialogue("GaveEnoughBlood");
			return;
		}
		if (interactingAgent.health <= (float)num)
		{
			agent.SayDialogue("CantGiveBlood");
			return;
		}
		if (!interactingAgent.inventory.hasEmptySlotForItem(invItem))
		{
			interactingAgent.inventory.PlayerFullResponse(interactingAgent);
			return;
		}
		interactingAgent.statusEffects.ChangeHealth((float)(-num));
		interactingAgent.gaveBlood++;
		interactingAgent.inventory.AddItem(invItem);
		agent.SayDialogue("GaveBlood");
		agent.gc.audioHandler.Play(agent, "UseSyringe");
	}

	/// <summary>
	/// Only a client acts here, by sending the action; on the server this method does nothing.
	/// </summary>
	public void RunForOffice(Agent agent, Agent interactingAgent)
	{
		if (!agent.gc.serverPlayer)
		{
			interactingAgent.objectMult.ObjectAction(agent.objectNetID, "RunForOffice");
		}
	}

	/// <summary>
	/// The success chance is DetermineLuck(50, "Hack", true); a success makes noise, sound,
	/// particles and a HighVolume indicator. OwnCheck runs whether or not it succeeded.
	/// </summary>
	public void LaptopHack(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			int num = agent.DetermineLuck(50, "Hack", true);
			if (agent.gc.percentChance(num))
			{
				agent.gc.spawnerMain.SpawnNoise(agent.tr.position, 1f, agent, "Normal", agent);
				agent.gc.audioHandler.Play(agent, "Hack");
				agent.SpawnParticleEffect("Hack", agent.tr.position);
				agent.gc.spawnerMain.SpawnStateIndicator(agent, "HighVolume");
			}
			agent.gc.OwnCheck(interactingAgent, agent.go, "Agent", 0);
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "LaptopHack");
	}

	/// <summary>
	/// Only the OwnCheck is applied; the server test here uses agent.gc.
	/// </summary>
	public void HackingToolHack(Agent agent, Agent interactingAgent)
	{
		if (agent.gc.serverPlayer)
		{
			agent.gc.OwnCheck(interactingAgent, agent.go, "Agent", 0);
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "HackingToolHack");
	}

	/// <summary>
	/// Every player and employed agent and the target become mutually Friendly, with strikes and
	/// hate reset to 0 on both sides.
	/// </summary>
	public void UseHypnotizer(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			agent.gc.audioHandler.Play(agent, "Hypnotize");
			agent.SpawnParticleEffect("Hack2", agent.tr.position);
			agent.gc.spawnerMain.SpawnStatusText(agent, "Buff", agent.gc.nameDB.GetName("Hypnotized", "StatusEffect"));
			for (int i = 0; i < agent.gc.agentList.Count; i++)
			{
				Agent agent2 = agent.gc.agentList[i];
				if (agent2.isPlayer > 0 || agent2.employer != null)
				{
					agent.relationships.SetStrikes(agent2, 0);
					agent.relationships.SetRelHate(agent2, 0);
					agent.relationships.SetRel(agent2, "Friendly");
					agent2.relationships.SetStrikes(agent, 0);
					agent2.relationships.SetRelHate(agent, 0);
					agent2.relationships.SetRel(agent, "Friendly");
				}
			}
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "UseHypnotizer");
	}

	/// <summary>
	/// This variant makes them mutually Aligned and clears hate, leaving strikes as they were.
	/// </summary>
	public void UseHypnotizer2(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			agent.gc.audioHandler.Play(agent, "Hypnotize");
			agent.SpawnParticleEffect("Hack2", agent.tr.position);
			agent.gc.spawnerMain.SpawnStatusText(agent, "Buff", agent.gc.nameDB.GetName("Hypnotized", "StatusEffect"));
			for (int i = 0; i < agent.gc.agentList.Count; i++)
			{
				Agent agent2 = agent.gc.agentList[i];
				if (agent2.isPlayer > 0 || agent2.employer != null)
				{
					agent.relationships.SetRel(agent2, "Aligned");
					agent.relationships.SetRelHate(agent2, 0);
					agent2.relationships.SetRel(agent, "Aligned");
					agent2.relationships.SetRelHate(agent, 0);
				}
			}
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "UseHypnotizer2");
	}

	public void UseHaterator(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			agent.haterated = true;
			agent.gc.audioHandler.Play(agent, "Hypnotize");
			agent.SpawnParticleEffect("Hack2", agent.tr.position);
			agent.gc.spawnerMain.SpawnStatusText(agent, "Buff", agent.gc.nameDB.GetName("Haterated", "StatusEffect"));
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "UseHaterator");
	}

	/// <summary>
	/// The victim's equipped weapon is emptied and its fill ratio is count / maxAmmo. A local thief
	/// receives UseAmmoStealer2 at once, with agent and interactingAgent swapped; a remote one is
	/// sent the action name without the ratio.
	/// </summary>
	public void UseAmmoStealer(Agent agent, Agent interactingAgent)
	{
		if (interactingAgent.gc.serverPlayer)
		{
			InvItem equippedWeapon = agent.inventory.equippedWeapon;
			float num = (float)equippedWeapon.invItemCount / (float)equippedWeapon.maxAmmo;
			agent.inventory.SubtractFromItemCount(equippedWeapon, equippedWeapon.invItemCount);
			if (interactingAgent.localPlayer)
			{
				this.UseAmmoStealer2(interactingAgent, agent, num);
			}
			else
			{
				interactingAgent.objectMult.ObjectAction(agent.objectNetID, "UseAmmoStealer2");
			}
			agent.gc.audioHandler.Play(agent, "Hack");
			agent.SpawnParticleEffect("Hack", agent.tr.position);
			return;
		}
		interactingAgent.objectMult.ObjectAction(agent.objectNetID, "UseAmmoStealer");
	}

	/// <summary>
	/// Here agent is the thief. Each projectile weapon gains maxAmmo times a quarter of the ratio,
	/// capped at maxAmmo: a victim at 30/60 gives 0.5, so a 40-round weapon gains 5.
	/// </summary>
	public void UseAmmoStealer2(Agent agent, Agent interactingAgent, float percentToGive)
	{
		foreach (InvItem invItem in agent.agentInvDatabase.InvItemList)
		{
			if (invItem.itemType == "WeaponProjectile")
			{
				int num = (int)((float)invItem.maxAmmo * (percentToGive / 4f));
				agent.gc.mainGUI.invInterface.DirtySlots();
				invItem.invItemCount += num;
				if (invItem.invItemCount > invItem.maxAmmo)
				{
					invItem.invItemCount = invItem.maxAmmo;
				}
			}
		}
	}

	/// <summary>
	/// Samples the ghost's position and four points 0.16 units left, right, above and below; a
	/// collider tagged ObjectReal or Wall at any of them blocks the revive. A hit ends only that
	/// point's scan, so later points are still tested but cannot restore true.
	/// </summary>
	public bool HasSpaceToRevive(Agent agent, Agent interactingAgent)
	{
		bool result = true;
		Collider2D[] array = Physics2D.OverlapPointAll(agent.tr.position);
		foreach (Collider2D collider2D in array)
		{
			if (collider2D.CompareTag("ObjectReal") || collider2D.CompareTag("Wall"))
			{
				result = false;
				break;
			}
		}
		Collider2D[] array2 = Physics2D.OverlapPointAll(new Vector2(agent.tr.position.x + 0.16f, agent.tr.position.y));
		foreach (Collider2D collider2D2 in array2)
		{
			if (collider2D2.CompareTag("ObjectReal") || collider2D2.CompareTag("Wall"))
			{
				result = false;
				break;
			}
		}
		Collider2D[] array3 = Physics2D.OverlapPointAll(new Vector2(agent.tr.position.x - 0.16f, agent.tr.position.y));
		foreach (Collider2D collider2D3 in array3)
		{
			if (collider2D3.CompareTag("ObjectReal") || collider2D3.CompareTag("Wall"))
			{
				result = false;
				break;
			}
		}
		Collider2D[] array4 = Physics2D.OverlapPointAll(new Vector2(agent.tr.position.x, agent.tr.position.y + 0.16f));
		foreach (Collider2D collider2D4 in array4)
		{
			if (collider2D4.CompareTag("ObjectReal") || collider2D4.CompareTag("Wall"))
			{
				result = false;
				break;
			}
		}
		Collider2D[] array5 = Physics2D.OverlapPointAll(new Vector2(agent.tr.position.x, agent.tr.position.y - 0.16f));
		foreach (Collider2D collider2D5 in array5)
		{
			if (collider2D5.CompareTag("ObjectReal") || collider2D5.CompareTag("Wall"))
			{
				result = false;
				break;
			}
		}
		return result;
	}
}
