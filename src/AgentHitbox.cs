using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The agent's sprite body: it holds the agent's looks (skin, hair and facial hair, body, legs and
/// eye colours, hair and head piece types), rolls them for an agent type, and keeps the part
/// sprites (names by facing direction, colours, what is shown) up to date in UpdateAnim. It also
/// switches to the whole-body sprite for a fallen agent, dips the agent into water, and bumps other
/// agents its knocked-back body flies into.
/// Sits on the agent's sprite object (the agent's first child's first child) and finds its parts by
/// name: Shadow, Body, Legs/Leg1, Legs/Leg2, Arms/Arm1, Arms/Arm2, Head/Head, Head/Eyes, Head/Hair,
/// Head/FacialHair, Head/HeadPiece, HeldItem, HeldItem2, and WholeBody with
/// WholeBodyContainer/BodyWB, HeadWB, EyesWB, HairWB, FacialHairWB, HeldItemWB. Body, Legs, Arms,
/// Head and WholeBody carry the animators.
/// </summary>
public class AgentHitbox : MonoBehaviour
{
	GameController gc;
	public Agent agent;

	// Hair colours, by the names the hair colour lists use.
	public static Color32 white = new Color32(255, 255, 255, 255);
	public static Color32 black = new Color32(45, 45, 45, 255);
	public static Color32 grey = new Color32(150, 150, 150, 255);
	public static Color32 brown = new Color32(112, 72, 41, 255);
	public static Color32 blonde = new Color32(242, 211, 104, 255);
	public static Color32 orange = new Color32(224, 118, 44, 255);
	public static Color32 red = new Color32(184, 38, 31, 255);
	public static Color32 green = new Color32(72, 168, 60, 255);
	public static Color32 blue = new Color32(58, 98, 200, 255);
	public static Color32 purple = new Color32(128, 60, 170, 255);
	public static Color32 pink = new Color32(240, 122, 180, 255);
	// Skin colours.
	public static Color32 skinWhite = new Color32(238, 196, 156, 255);
	public static Color32 skinPink = new Color32(241, 180, 168, 255);
	public static Color32 skinPale = new Color32(250, 216, 186, 255);
	public static Color32 skinSuperPale = new Color32(255, 234, 218, 255);
	public static Color32 skinMixed = new Color32(199, 148, 108, 255);
	public static Color32 skinGold = new Color32(224, 180, 116, 255);
	public static Color32 skinLightBlack = new Color32(150, 101, 70, 255);
	public static Color32 skinBlack = new Color32(99, 64, 44, 255);
	public static Color32 skinGorilla = new Color32(70, 60, 62, 255);
	public static Color32 skinWerewolf = new Color32(112, 82, 60, 255);
	public static Color32 skinZombie1 = new Color32(130, 170, 108, 255);
	public static Color32 skinZombie2 = new Color32(150, 180, 122, 255);
	public static Color32 skinZombie3 = new Color32(108, 150, 110, 255);
	public static Color32 skinZombie4 = new Color32(160, 170, 138, 255);
	public static Color32 skinClear = new Color32(255, 255, 255, 0);
	/// <summary>
	/// Eye colour of some agent types.
	/// </summary>
	static Color32 yellow = new Color32(250, 220, 40, 255);

	public Color32 skinColor = skinWhite;
	public Color32 hairColor = brown;
	public Color32 facialHairColor = brown;
	public Color32 bodyColor = white;
	public Color32 legsColor = new Color32(64, 64, 64, 255);
	public Color32 eyesColor = white;
	public string skinColorName = "WhiteSkin";
	public string hairColorName = "Brown";
	public string facialHairColorName = "Brown";
	public string hairType = string.Empty;
	public string facialHairType = "None";
	public string headPieceType = "None";
	public bool canHaveFacialHair = true;
	/// <summary>
	/// The hair style is too big to show in full under a head piece; its "_U" sprite is used then.
	/// </summary>
	public bool cantShowHairUnderHeadPiece;

	/// <summary>
	/// Set once Start2 has run for this body.
	/// </summary>
	public bool didSetup;
	/// <summary>
	/// The looks are set (rolled, restored or copied); StartSetup2 rolls them only while false.
	/// </summary>
	public bool hasSetup;
	/// <summary>
	/// The sprites are redone on the next UpdateAnim even if the facing has not changed.
	/// </summary>
	public bool mustRefresh;
	/// <summary>
	/// The facing the sprites were last laid out for; empty (or anything that is not a direction)
	/// forces a new layout.
	/// </summary>
	public string prevDir = string.Empty;
	/// <summary>
	/// How the whole-body sprite is used: 0 never by UpdateAnim (the parts are shown), 1 for an
	/// agent that is down (dead or knocked out), 2 for a trip, shown while the agent is tripped.
	/// </summary>
	public int wholeBodyMode;
	/// <summary>
	/// A dead body thrown across the floor ignores items until it slows down.
	/// </summary>
	public bool dontHitItems;
	/// <summary>
	/// What the flying body has already hit on this flight.
	/// </summary>
	public List<GameObject> objectList = new List<GameObject>();

	public tk2dSprite shadow;
	public GameObject shadowGO;
	public Transform shadowTr;
	public tk2dSprite arm1;
	public tk2dSprite arm2;
	public tk2dSprite facialHair;
	public tk2dSprite facialHairWB;
	public GameObject eyesWBGO;
	public tk2dSprite heldItem;
	public tk2dSprite heldItem2;
	public tk2dSprite heldItemWB;
	public Renderer heldItemRenderer;
	public Renderer heldItem2Renderer;
	public Renderer heldItemWBRenderer;
	public Transform heldItemTR;
	public Transform heldItem2TR;
	public Animator headAnim;
	public Animator bodyAnim;
	public Animator armsAnim;
	public Animator legsAnim;
	public Animator wholeBodyAnim;
	public GameObject wholeBodyGo;

	tk2dSprite body;
	tk2dSprite leg1;
	tk2dSprite leg2;
	tk2dSprite head;
	tk2dSprite eyes;
	tk2dSprite hair;
	tk2dSprite headPiece;
	tk2dSprite bodyWB;
	tk2dSprite headWB;
	tk2dSprite eyesWB;
	tk2dSprite hairWB;
	GameObject partsBody;
	GameObject partsLegs;
	GameObject partsArms;
	GameObject partsHead;
	/// <summary>
	/// Sprite name of the agent's body (its type, or a custom character's body type).
	/// </summary>
	string bodyString = string.Empty;
	/// <summary>
	/// The hair type is a head covering (a mask, a robot head): drawn white, and the face under it
	/// hidden unless it is a hood or an assassin's mask.
	/// </summary>
	bool usesNewHead;
	bool hideFace;
	bool wasDown;

	void Awake()
	{
		gc = GameController.gameController;
		agent = GetComponentInParent<Agent>();
		Transform tr = transform;
		shadowTr = tr.Find("Shadow");
		shadowGO = shadowTr.gameObject;
		shadow = shadowTr.GetComponent<tk2dSprite>();
		body = tr.Find("Body").GetComponent<tk2dSprite>();
		bodyAnim = body.GetComponent<Animator>();
		Transform legs = tr.Find("Legs");
		legsAnim = legs.GetComponent<Animator>();
		leg1 = legs.Find("Leg1").GetComponent<tk2dSprite>();
		leg2 = legs.Find("Leg2").GetComponent<tk2dSprite>();
		Transform arms = tr.Find("Arms");
		armsAnim = arms.GetComponent<Animator>();
		arm1 = arms.Find("Arm1").GetComponent<tk2dSprite>();
		arm2 = arms.Find("Arm2").GetComponent<tk2dSprite>();
		Transform headTr = tr.Find("Head");
		headAnim = headTr.GetComponent<Animator>();
		head = headTr.Find("Head").GetComponent<tk2dSprite>();
		eyes = headTr.Find("Eyes").GetComponent<tk2dSprite>();
		hair = headTr.Find("Hair").GetComponent<tk2dSprite>();
		facialHair = headTr.Find("FacialHair").GetComponent<tk2dSprite>();
		headPiece = headTr.Find("HeadPiece").GetComponent<tk2dSprite>();
		heldItemTR = tr.Find("HeldItem");
		heldItem = heldItemTR.GetComponent<tk2dSprite>();
		heldItemRenderer = heldItemTR.GetComponent<Renderer>();
		heldItem2TR = tr.Find("HeldItem2");
		heldItem2 = heldItem2TR.GetComponent<tk2dSprite>();
		heldItem2Renderer = heldItem2TR.GetComponent<Renderer>();
		Transform wholeBodyTr = tr.Find("WholeBody");
		wholeBodyGo = wholeBodyTr.gameObject;
		wholeBodyAnim = wholeBodyTr.GetComponent<Animator>();
		Transform container = wholeBodyTr.Find("WholeBodyContainer");
		bodyWB = container.Find("BodyWB").GetComponent<tk2dSprite>();
		headWB = container.Find("HeadWB").GetComponent<tk2dSprite>();
		eyesWB = container.Find("EyesWB").GetComponent<tk2dSprite>();
		eyesWBGO = eyesWB.gameObject;
		hairWB = container.Find("HairWB").GetComponent<tk2dSprite>();
		facialHairWB = container.Find("FacialHairWB").GetComponent<tk2dSprite>();
		heldItemWB = container.Find("HeldItemWB").GetComponent<tk2dSprite>();
		heldItemWBRenderer = heldItemWB.GetComponent<Renderer>();
		partsBody = body.gameObject;
		partsLegs = legs.gameObject;
		partsArms = arms.gameObject;
		partsHead = headTr.gameObject;
	}

	/// <summary>
	/// Readies a recycled body for a new agent: its looks are rolled again at Start2.
	/// </summary>
	public void RevertAllVars()
	{
		didSetup = false;
		hasSetup = false;
		mustRefresh = true;
		prevDir = string.Empty;
		wholeBodyMode = 0;
		dontHitItems = false;
		objectList.Clear();
		canHaveFacialHair = true;
		cantShowHairUnderHeadPiece = false;
		hairType = string.Empty;
		facialHairType = "None";
		headPieceType = "None";
		bodyColor = white;
		legsColor = new Color32(64, 64, 64, 255);
		eyesColor = white;
		usesNewHead = false;
		hideFace = false;
		wasDown = false;
		wholeBodyGo.SetActive(false);
	}

	/// <summary>
	/// First setup of the body, run before the agent's stats are set.
	/// </summary>
	public void Start2()
	{
		StartSetup2();
		didSetup = true;
	}

	/// <summary>
	/// Rolls the looks for the agent's type unless they are already set, then lays the sprites out
	/// anew.
	/// </summary>
	public void StartSetup2()
	{
		if (!hasSetup)
		{
			SetupFeatures();
			hasSetup = true;
		}
		else
		{
			SetupBodyStrings();
		}
		MustRefresh();
	}

	/// <summary>
	/// Rolls skin, hair style and colour and facial hair for the agent's type. A custom character
	/// keeps the looks its data gave it.
	/// </summary>
	public void SetupFeatures()
	{
		if (agent.agentName != "Custom")
		{
			chooseSkinColor(agent.agentName);
			chooseHairType(agent.agentName);
			chooseHairColor(agent.agentName, true);
			chooseFacialHairType(agent.agentName);
		}
		SetUsesNewHead();
		SetCantShowHairUnderHeadPiece();
		SetupBodyStrings();
		MustRefresh();
	}

	public void chooseSkinColor(string agentName)
	{
		switch (agentName)
		{
			case "Gorilla":
				skinColorName = "GorillaSkin";
				break;
			case "WerewolfB":
				skinColorName = "WerewolfSkin";
				break;
			case "Zombie":
				skinColorName = "ZombieSkin" + Random.Range(1, 5);
				break;
			case "Vampire":
				skinColorName = "SuperPaleSkin";
				break;
			default:
				skinColorName = gc.rnd.RandomSelect("SkinColors", "HairTypes");
				break;
		}
		GetColorFromString(skinColorName, "Skin");
	}

	/// <summary>
	/// Agent types with a head of their own get it as their hair type; the rest roll a style.
	/// </summary>
	public string chooseHairType(string agentName)
	{
		switch (agentName)
		{
			case "Gorilla":
				hairType = "GorillaHead";
				break;
			case "WerewolfB":
				hairType = "WerewolfHead";
				break;
			case "Robot":
			case "KillerRobot":
				hairType = "RobotHead";
				break;
			case "CopBot":
				hairType = "CopBotHead";
				break;
			case "ButlerBot":
				hairType = "ButlerBotHead";
				break;
			case "Alien":
				hairType = "AlienHead";
				break;
			case "Slavemaster":
				hairType = "SlavemasterMask";
				break;
			case "Assassin":
				hairType = "AssassinMask";
				break;
			case "Soldier":
			case "Cop":
			case "Cop2":
			case "SuperCop":
				hairType = "Military";
				break;
			default:
				hairType = gc.rnd.RandomSelect("AllStyles", "HairTypes");
				break;
		}
		SetUsesNewHead();
		SetCantShowHairUnderHeadPiece();
		MustRefresh();
		return hairType;
	}

	/// <summary>
	/// Rolls a hair colour (head coverings are white) and applies it; with matchFacialHair the
	/// facial hair takes the same colour. Returns the colour.
	/// </summary>
	public Color32 chooseHairColor(string agentName, bool matchFacialHair)
	{
		if (IsInList("NotHairStyles", hairType))
		{
			hairColorName = "White";
		}
		else if (agentName == "Hobo" || agentName == "Scientist")
		{
			hairColorName = gc.rnd.RandomSelect("NormalColors", "HairTypes");
		}
		else
		{
			hairColorName = gc.rnd.RandomSelect("NormalColorsNoGrey", "HairTypes");
		}
		GetColorFromString(hairColorName, "Hair");
		if (matchFacialHair)
		{
			facialHairColorName = hairColorName;
			facialHairColor = hairColor;
		}
		MustRefresh();
		return hairColor;
	}

	public string chooseFacialHairType(string agentName)
	{
		if (!canHaveFacialHair || usesNewHead)
		{
			facialHairType = "None";
		}
		else if (agentName == "Hobo")
		{
			facialHairType = "HoboBeard";
		}
		else
		{
			facialHairType = gc.rnd.RandomSelect("FacialHairTypes", "HairTypes");
		}
		facialHair.gameObject.SetActive(facialHairType != "None" && facialHairType != string.Empty);
		facialHairWB.gameObject.SetActive(facialHair.gameObject.activeSelf);
		MustRefresh();
		return facialHairType;
	}

	bool IsInList(string listName, string elementName)
	{
		RandomList list = gc.rnd.randomListTableStatic[listName];
		for (int i = 0; i < list.elementList.Count; i++)
		{
			if (list.elementList[i].rName == elementName)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A hair type that is a head covering (NotHairStyles) is drawn white over a hidden face.
	/// </summary>
	public void SetUsesNewHead()
	{
		usesNewHead = IsInList("NotHairStyles", hairType);
		hideFace = usesNewHead && hairType != "Hoodie" && hairType != "AssassinMask";
		if (usesNewHead)
		{
			hairColor = white;
			hairColorName = "White";
		}
		MustRefresh();
	}

	public void SetCantShowHairUnderHeadPiece()
	{
		cantShowHairUnderHeadPiece = IsInList("CantShowUnderHeadPiece", hairType);
		MustRefresh();
	}

	/// <summary>
	/// Works out the sprite names that depend on the agent's type and equipment.
	/// </summary>
	public void SetupBodyStrings()
	{
		if (agent.agentName == "Custom" && agent.customCharacterData != null && !string.IsNullOrEmpty(agent.customCharacterData.bodyType))
		{
			bodyString = agent.customCharacterData.bodyType;
		}
		else
		{
			bodyString = agent.agentName;
		}
		RefreshHeadPiece();
		bool showFacialHair = canHaveFacialHair && facialHairType != "None" && facialHairType != string.Empty;
		facialHair.gameObject.SetActive(showFacialHair);
		facialHairWB.gameObject.SetActive(showFacialHair);
		MustRefresh();
	}

	void RefreshHeadPiece()
	{
		InvItem headItem = agent.inventory != null ? agent.inventory.equippedArmorHead : null;
		if (headItem != null && !string.IsNullOrEmpty(headItem.invItemName))
		{
			headPieceType = headItem.invItemName;
		}
		else
		{
			headPieceType = "None";
		}
	}

	/// <summary>
	/// Sets a part's colour from its name: part is "Skin", "Hair", "Body", "Legs" or "Eyes".
	/// Unknown names leave the colour as it is.
	/// </summary>
	public void GetColorFromString(string colorName, string part)
	{
		Color32 color;
		switch (colorName)
		{
			case "White": color = white; break;
			case "Black": color = black; break;
			case "Grey": color = grey; break;
			case "Brown": color = brown; break;
			case "Blonde": color = blonde; break;
			case "Orange": color = orange; break;
			case "Red": color = red; break;
			case "Green": color = green; break;
			case "Blue": color = blue; break;
			case "Purple": color = purple; break;
			case "Pink": color = pink; break;
			case "Yellow": color = yellow; break;
			case "WhiteSkin": color = skinWhite; break;
			case "PinkSkin": color = skinPink; break;
			case "PaleSkin": color = skinPale; break;
			case "SuperPaleSkin": color = skinSuperPale; break;
			case "MixedSkin": color = skinMixed; break;
			case "GoldSkin": color = skinGold; break;
			case "LightBlackSkin": color = skinLightBlack; break;
			case "BlackSkin": color = skinBlack; break;
			case "GorillaSkin": color = skinGorilla; break;
			case "WerewolfSkin": color = skinWerewolf; break;
			case "ZombieSkin1": color = skinZombie1; break;
			case "ZombieSkin2": color = skinZombie2; break;
			case "ZombieSkin3": color = skinZombie3; break;
			case "ZombieSkin4": color = skinZombie4; break;
			case "ClearSkin": color = skinClear; break;
			default: return;
		}
		switch (part)
		{
			case "Skin":
				skinColor = color;
				break;
			case "Hair":
				hairColor = color;
				break;
			case "Body":
				bodyColor = color;
				break;
			case "Legs":
				legsColor = color;
				break;
			case "Eyes":
				eyesColor = color;
				break;
		}
		MustRefresh();
	}

	public void MustRefresh()
	{
		mustRefresh = true;
	}

	/// <summary>
	/// Lays the sprites out for the agent's facing and state when either changed (or a refresh is
	/// due): part sprite names, colours, which parts show, and the whole body for a fallen agent.
	/// </summary>
	public void UpdateAnim()
	{
		string dir = agent.playerDir;
		if (string.IsNullOrEmpty(dir))
		{
			dir = agent.movement.FindAngle8Dir(agent.tr.eulerAngles.z);
		}
		bool down = (agent.dead || agent.knockedOut) && wholeBodyMode == 1 || agent.tripped && wholeBodyMode == 2;
		if (dir == prevDir && !mustRefresh && down == wasDown)
		{
			return;
		}
		prevDir = dir;
		mustRefresh = false;
		if (down && !wasDown)
		{
			PlayWholeBodyAnim(agent.tripped ? "Trip" : (agent.dead ? "Dead" : "KnockedOut"));
		}
		else if (!down && wasDown)
		{
			wholeBodyAnim.enabled = false;
			wholeBodyGo.SetActive(false);
		}
		wasDown = down;
		RefreshHeadPiece();
		bool showParts = !wholeBodyGo.activeSelf;
		partsBody.SetActive(showParts);
		partsLegs.SetActive(showParts);
		partsArms.SetActive(showParts);
		partsHead.SetActive(showParts);
		if (!showParts)
		{
			SetWBSprites();
			return;
		}
		body.SetSprite(bodyString + dir);
		body.color = BodyColor();
		leg1.SetSprite("Leg" + dir);
		leg2.SetSprite("Leg" + dir);
		leg1.color = LegsColor();
		leg2.color = LegsColor();
		arm1.color = KeepAlpha(skinColor, arm1.color);
		arm2.color = KeepAlpha(skinColor, arm2.color);
		head.SetSprite("Head" + dir);
		head.color = skinColor;
		eyes.SetSprite("Eyes" + dir);
		eyes.color = eyesColor;
		head.gameObject.SetActive(!hideFace);
		eyes.gameObject.SetActive(!hideFace && dir != "N");
		InvItem headItem = agent.inventory != null ? agent.inventory.equippedArmorHead : null;
		bool hasHeadPiece = headPieceType != "None";
		headPiece.gameObject.SetActive(hasHeadPiece);
		if (hasHeadPiece)
		{
			headPiece.SetSprite(headPieceType + dir);
		}
		// Under a head piece the hair shows cut down (its "_U" sprite) when the piece hides hair and
		// the style is too big; a piece hiding all hair leaves none.
		bool showHair = hairType != string.Empty && !(hasHeadPiece && headItem != null && headItem.cantShowHairAtAll);
		hair.gameObject.SetActive(showHair);
		if (showHair)
		{
			if (hasHeadPiece && headItem != null && headItem.cantShowHair && cantShowHairUnderHeadPiece)
			{
				hair.SetSprite(hairType + dir + "_U");
			}
			else
			{
				hair.SetSprite(hairType + dir);
			}
			hair.color = hairColor;
		}
		bool showFacialHair = canHaveFacialHair && facialHairType != "None" && facialHairType != string.Empty && !hideFace;
		facialHair.gameObject.SetActive(showFacialHair);
		if (showFacialHair)
		{
			facialHair.SetSprite(facialHairType + dir);
			facialHair.color = facialHairColor;
		}
	}

	Color BodyColor()
	{
		if (agent.agentName == "Custom")
		{
			return bodyColor;
		}
		if (agent.agentName == "Wrestler" || agent.agentName == "ShapeShifter")
		{
			return skinColor;
		}
		return Color.white;
	}

	Color LegsColor()
	{
		if (agent.agentName == "ShapeShifter")
		{
			return skinColor;
		}
		return legsColor;
	}

	/// <summary>
	/// The arms may be faded out while a gun is held; a new colour keeps the fade.
	/// </summary>
	static Color KeepAlpha(Color32 color, Color current)
	{
		Color c = color;
		c.a = current.a;
		return c;
	}

	/// <summary>
	/// Gives the whole-body sprite the agent's looks.
	/// </summary>
	public void SetWBSprites()
	{
		bodyWB.SetSprite(bodyString + "WB");
		bodyWB.color = BodyColor();
		headWB.SetSprite("HeadWB");
		headWB.color = skinColor;
		headWB.gameObject.SetActive(!hideFace);
		eyesWB.SetSprite("EyesWB");
		eyesWB.color = eyesColor;
		hairWB.gameObject.SetActive(hairType != string.Empty);
		if (hairType != string.Empty)
		{
			hairWB.SetSprite(hairType + "WB");
			hairWB.color = hairColor;
		}
		if (facialHairWB.gameObject.activeSelf)
		{
			facialHairWB.SetSprite(facialHairType + "WB");
			facialHairWB.color = facialHairColor;
		}
	}

	/// <summary>
	/// Shows the whole-body sprite in place of the parts and plays one of its animations ("Dead",
	/// "KnockedOut", "Trip").
	/// </summary>
	public void PlayWholeBodyAnim(string animName)
	{
		wholeBodyGo.SetActive(true);
		SetWBSprites();
		wholeBodyAnim.enabled = true;
		wholeBodyAnim.Play(animName, -1, 0f);
		partsBody.SetActive(false);
		partsLegs.SetActive(false);
		partsArms.SetActive(false);
		partsHead.SetActive(false);
		wasDown = true;
	}

	/// <summary>
	/// The agent sinks into water: the depth mask cuts the sprite and the shadow goes.
	/// </summary>
	public void EnterWater()
	{
		agent.depthMask.SetActive(true);
		shadowGO.SetActive(false);
		MustRefresh();
	}

	public void ExitWater()
	{
		agent.depthMask.SetActive(false);
		if (!agent.disappeared)
		{
			shadowGO.SetActive(true);
		}
		MustRefresh();
	}

	/// <summary>
	/// A knocked-back agent flying into another agent's body bumps it along.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other)
	{
		if (gc == null || agent == null || !other.CompareTag("AgentSprite") || other.gameObject == gameObject)
		{
			return;
		}
		if (!agent.bouncy)
		{
			if (!agent.dead)
			{
				objectList.Clear();
			}
			return;
		}
		// Only the machine moving this agent handles its hits.
		bool simulates = gc.serverPlayer ? (agent.isPlayer == 0 || agent.localPlayer) : agent.localPlayer;
		if (simulates && agent.rb.velocity.magnitude > 6f)
		{
			HitAgent(other.gameObject, false);
		}
	}

	/// <summary>
	/// This agent's flying body hits another agent (given by its sprite object): the other is
	/// bumped away, once per flight. A client hands the hit to the server; fromClient marks the
	/// server carrying out such a hit.
	/// </summary>
	public void HitAgent(GameObject otherAgentSprite, bool fromClient)
	{
		Agent otherAgent = otherAgentSprite.GetComponentInParent<Agent>();
		if (otherAgent == null || otherAgent == agent || objectList.Contains(otherAgentSprite))
		{
			return;
		}
		objectList.Add(otherAgentSprite);
		if (!gc.serverPlayer && !fromClient)
		{
			agent.objectMult.CallCmdAgentTouchAgent(otherAgent.objectNetID);
			return;
		}
		if (otherAgent.dead || otherAgent.ghost)
		{
			return;
		}
		PlayfieldObject knocker = agent.knockedByObject != null ? agent.knockedByObject : agent;
		float strength = agent.rb.velocity.magnitude * 20f;
		otherAgent.movement.KnockBackBump(agent, strength, knocker);
	}
}
