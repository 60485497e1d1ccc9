/*
 * Awake builds the character creation screen's working state. It finds child objects of this
 * canvas by fixed names and caches their Text, Image, InputField, ScrollRect and MenuButtonHelper
 * components in fields that the rest of the partial class reads. It creates a pool of 100 hidden
 * buttons for each of the four scrolling lists and fills the appearance option lists.
 * CreatePointTallyText recomputes the point, trait and item totals from the current picks and
 * rewrites the tally panel text. The two small coroutines hold a flag for one frame, CanHaveTrait
 * filters out unlocks marked notOnClient for non-server players, and HasUnlock looks up a chosen
 * trait or item by name.
 */
using TwitchChatter;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class CharacterCreation : MonoBehaviour
{
	/// <summary>
	/// Unity calls Awake once, before Start, so every field set here is ready before other methods
	/// in the class use it. Transform.Find returns null when no child has the given name, and the
	/// chained GetComponent calls would then throw. If a child object in the scene is renamed, the
	/// matching string here must be changed as well.
	/// </summary>
	void Awake()
	{
		// GameController.gameController must already be assigned when this Awake runs, because
		// gc.gameResources is read from it on the very next line.
		gc = GameController.gameController;
		gr = gc.gameResources;
		tr = GetComponent<Transform>();
		canvas = GetComponent<Canvas>();

		titleText = tr.Find("CharacterCreationTitle").GetComponent<Text>();
		menuSelector = tr.Find("MenuSelector").transform;
		// Each menu row keeps its value label in a child named "Text2". The attribute and
		// appearance rows below use the same pattern.
		menuSelectorText = menuSelector.Find("Text2").GetComponent<Text>();

		attributesMenu = tr.Find("Attributes");
		savePrompt = tr.Find("SavePrompt");
		clearCharacterPrompt = tr.Find("ClearCharacterPrompt");
		cancelPrompt = tr.Find("CancelPrompt");
		notification = tr.Find("Notification");
		loadMenu = tr.Find("LoadSelection");
		loadMenuTitleText = loadMenu.Find("LoadSelectionTitle").GetComponent<Text>();
		// DeletePrompt is searched for under the load selection panel, not the canvas root, so it
		// has to stay a child of LoadSelection.
		deletePrompt = loadMenu.transform.Find("DeletePrompt");
		traitsMenu = tr.Find("TraitSelection");
		itemsMenu = tr.Find("ItemSelection");
		basicDetails = tr.Find("BasicDetails");
		appearance = tr.Find("Appearance");
		pointTally = tr.Find("PointTally").transform;
		pointTallyText = pointTally.Find("DetailsText").GetComponent<Text>();

		// Attribute buttons are found under the Attributes panel and appearance buttons under the
		// Appearance panel. The same row names are searched again below to reach each row's Text2
		// label.
		strengthButton = attributesMenu.Find("Strength").GetComponent<MenuButtonHelper>();
		enduranceButton = attributesMenu.Find("Endurance").GetComponent<MenuButtonHelper>();
		accuracyButton = attributesMenu.Find("Accuracy").GetComponent<MenuButtonHelper>();
		speedButton = attributesMenu.Find("Speed").GetComponent<MenuButtonHelper>();
		bodyTypeButton = appearance.Find("BodyType").GetComponent<MenuButtonHelper>();
		bodyColorButton = appearance.Find("BodyColor").GetComponent<MenuButtonHelper>();
		hairTypeButton = appearance.Find("HairType").GetComponent<MenuButtonHelper>();
		hairColorButton = appearance.Find("HairColor").GetComponent<MenuButtonHelper>();
		facialHairButton = appearance.Find("FacialHair").GetComponent<MenuButtonHelper>();
		skinColorButton = appearance.Find("SkinColor").GetComponent<MenuButtonHelper>();
		legsColorButton = appearance.Find("LegsColor").GetComponent<MenuButtonHelper>();
		eyesTypeButton = appearance.Find("EyesType").GetComponent<MenuButtonHelper>();
		eyesColorButton = appearance.Find("EyesColor").GetComponent<MenuButtonHelper>();
		startingHeadPieceButton = appearance.Find("StartingHeadPiece").GetComponent<MenuButtonHelper>();



		randomizeButton = appearance.Find("Randomize").GetComponent<MenuButtonHelper>();
		saveCharacterButton = pointTally.Find("SaveCharacterButton").GetComponent<MenuButtonHelper>();
		deleteButton = loadMenu.Find("DeleteCharacterButton").GetComponent<MenuButtonHelper>();
		sortByButton = tr.Find("SortByButton").GetComponent<MenuButtonHelper>();
		sortByText = tr.Find("SortByText").GetComponent<Text>();
		clearCharacterButton = tr.Find("ClearCharacterButton").GetComponent<MenuButtonHelper>();
		cancelButton = tr.Find("Cancel").GetComponent<MenuButtonHelper>();
		// There are two separate cancel buttons: one on the canvas root and one inside the load
		// selection panel. Each needs its own reference.
		cancelButton2 = loadMenu.Find("Cancel").GetComponent<MenuButtonHelper>();

		loadButton = tr.Find("LoadCharacterButton").GetComponent<MenuButtonHelper>();
		// These labels are found by walking from the panel through the row name to Text2, rather
		// than through the cached MenuButtonHelper. Both names must therefore match the hierarchy.
		enduranceTextAmount = attributesMenu.Find("Endurance").Find("Text2").GetComponent<Text>();
		strengthTextAmount = attributesMenu.Find("Strength").Find("Text2").GetComponent<Text>();
		accuracyTextAmount = attributesMenu.Find("Accuracy").Find("Text2").GetComponent<Text>();
		speedTextAmount = attributesMenu.Find("Speed").Find("Text2").GetComponent<Text>();
		bodyTypeText = appearance.Find("BodyType").Find("Text2").GetComponent<Text>();
		bodyColorText = appearance.Find("BodyColor").Find("Text2").GetComponent<Text>();

		hairTypeText = appearance.Find("HairType").Find("Text2").GetComponent<Text>();
		hairColorText = appearance.Find("HairColor").Find("Text2").GetComponent<Text>();
		facialHairText = appearance.Find("FacialHair").Find("Text2").GetComponent<Text>();
		skinColorText = appearance.Find("SkinColor").Find("Text2").GetComponent<Text>();
		legsColorText = appearance.Find("LegsColor").Find("Text2").GetComponent<Text>();
		eyesTypeText = appearance.Find("EyesType").Find("Text2").GetComponent<Text>();
		eyesColorText = appearance.Find("EyesColor").Find("Text2").GetComponent<Text>();
		startingHeadPieceText = appearance.Find("StartingHeadPiece").Find("Text2").GetComponent<Text>();

		characterName = basicDetails.Find("CharacterName");
		characterDescription = basicDetails.Find("CharacterDescription");
		// The name and description transforms are cached, and so are the InputFields nested inside
		// them. Both lookups depend on the same parent names.
		characterNameField = basicDetails.Find("CharacterName").transform.Find("CharacterNameField").GetComponent<InputField>();
		descriptionField = basicDetails.Find("CharacterDescription").transform.Find("CharacterDescriptionField").GetComponent<InputField>();

		abilitiesMenu = tr.Find("AbilitiesSelection");
		// The load, traits, items and abilities panels share one layout: a ScrollView whose
		// Content object parents the list buttons, plus a sibling Scrollbar.
		scrollViewLoad = loadMenu.Find("ScrollView").GetComponent<ScrollRect>();
		contentLoad = scrollViewLoad.transform.Find("Content").gameObject;
		scrollBarLoad = loadMenu.Find("Scrollbar").GetComponent<Scrollbar>();

		scrollViewTraits = traitsMenu.Find("ScrollView").GetComponent<ScrollRect>();
		contentTraits = scrollViewTraits.transform.Find("Content").gameObject;
		scrollBarTraits = traitsMenu.Find("Scrollbar").GetComponent<Scrollbar>();

		scrollViewItems = itemsMenu.Find("ScrollView").GetComponent<ScrollRect>();
		contentItems = scrollViewItems.transform.Find("Content").gameObject;
		scrollBarItems = itemsMenu.Find("Scrollbar").GetComponent<Scrollbar>();

		scrollViewAbilities = abilitiesMenu.Find("ScrollView").GetComponent<ScrollRect>();
		contentAbilities = scrollViewAbilities.transform.Find("Content").gameObject;
		scrollBarAbilities = abilitiesMenu.Find("Scrollbar").GetComponent<Scrollbar>();


		slotAgent = appearance.Find("CharacterCreationBigSlot").transform.Find("SlotAgent").gameObject;
		// The load, traits, items and abilities detail panels each have a title, a text and an
		// image. The attributes detail panel has only a title and a text.
		detailsLoad = loadMenu.Find("Details").gameObject;
		detailsTitleLoad = detailsLoad.transform.Find("DetailsTitle").GetComponent<Text>();
		detailsTextLoad = detailsLoad.transform.Find("DetailsText").GetComponent<Text>();
		detailsImageLoad = detailsLoad.transform.Find("DetailsImage").GetComponent<Image>();
		detailsAttributes = attributesMenu.Find("Details").gameObject;
		detailsTitleAttributes = detailsAttributes.transform.Find("DetailsTitle").GetComponent<Text>();
		detailsTextAttributes = detailsAttributes.transform.Find("DetailsText").GetComponent<Text>();
		detailsTraits = traitsMenu.Find("Details").gameObject;
		detailsTitleTraits = detailsTraits.transform.Find("DetailsTitle").GetComponent<Text>();
		detailsTextTraits = detailsTraits.transform.Find("DetailsText").GetComponent<Text>();
		detailsImageTraits = detailsTraits.transform.Find("DetailsImage").GetComponent<Image>();
		detailsItems = itemsMenu.Find("Details").gameObject;
		detailsTitleItems = detailsItems.transform.Find("DetailsTitle").GetComponent<Text>();
		detailsTextItems = detailsItems.transform.Find("DetailsText").GetComponent<Text>();
		detailsImageItems = detailsItems.transform.Find("DetailsImage").GetComponent<Image>();
		detailsAbilities = abilitiesMenu.Find("Details").gameObject;
		detailsTitleAbilities = detailsAbilities.transform.Find("DetailsTitle").GetComponent<Text>();
		detailsTextAbilities = detailsAbilities.transform.Find("DetailsText").GetComponent<Text>();
		detailsImageAbilities = detailsAbilities.transform.Find("DetailsImage").GetComponent<Image>();

		instructionText = tr.Find("InstructionText").transform;
		instructionTextMain = tr.Find("InstructionTextMain").GetComponent<Text>();
		instructionText1 = instructionText.Find("InstructionText1").GetComponent<Text>();
		instructionText2 = instructionText.Find("InstructionText2").GetComponent<Text>();
		instructionText3 = instructionText.Find("InstructionText3").GetComponent<Text>();
		instructionTextImage1 = instructionText.Find("InstructionTextImage1").GetComponent<Image>();
		instructionTextImage2 = instructionText.Find("InstructionTextImage2").GetComponent<Image>();
		instructionTextImage3 = instructionText.Find("InstructionTextImage3").GetComponent<Image>();
		instructionTextImage4 = instructionText.Find("InstructionTextImage4").GetComponent<Image>();
		instructionTextImageLB = instructionText.Find("InstructionTextImageLB").GetComponent<Image>();
		instructionTextImageRB = instructionText.Find("InstructionTextImageRB").GetComponent<Image>();

		// For the "schinese" language, or when specialCharacterSizeFitting is set, best-fit
		// resizing is switched off on the four detail texts listed here. The attributes detail
		// text keeps whatever its scene setting is.
		if (gc.sessionDataBig.gameLanguage == "schinese" || gc.sessionDataBig.specialCharacterSizeFitting == true)
		{
			detailsTextLoad.resizeTextForBestFit = false;
			detailsTextTraits.resizeTextForBestFit = false;
			detailsTextItems.resizeTextForBestFit = false;
			detailsTextAbilities.resizeTextForBestFit = false;
		}

		nuggetSlot = tr.Find("NuggetSlot").GetComponent<NuggetSlot>();

		// Scrolling Lists
		yOffset = 46f;
		numButtonsOnScreen = 16f;
		canPressButtons = true;

		// Cache buttons immediately for optimization.
		for(int i = 0; i < 100; i++)
        {
			GameObject moduleButton;
			// scrollingMenuButtonGo is not assigned in this method, so it must already be set when
			// Awake runs, or Instantiate will fail.
			moduleButton = (GameObject)Instantiate(scrollingMenuButtonGo, new Vector3(0f, 0f, 0f), Quaternion.Euler(0, 0, 0), contentLoad.transform);
			buttonCacheLoad.Add(moduleButton);
			moduleButton.SetActive(false);
		}
		for (int i = 0; i < 100; i++)
		{
			GameObject moduleButton;
			moduleButton = (GameObject)Instantiate(scrollingMenuButtonGo, new Vector3(0f, 0f, 0f), Quaternion.Euler(0, 0, 0), contentTraits.transform);
			buttonCacheTraits.Add(moduleButton);
			moduleButton.SetActive(false);
		}
		for (int i = 0; i < 100; i++)
		{
			GameObject moduleButton;
			moduleButton = (GameObject)Instantiate(scrollingMenuButtonGo, new Vector3(0f, 0f, 0f), Quaternion.Euler(0, 0, 0), contentItems.transform);
			buttonCacheItems.Add(moduleButton);
			moduleButton.SetActive(false);
		}
		for (int i = 0; i < 100; i++)
		{
			GameObject moduleButton;
			moduleButton = (GameObject)Instantiate(scrollingMenuButtonGo, new Vector3(0f, 0f, 0f), Quaternion.Euler(0, 0, 0), contentAbilities.transform);
			buttonCacheAbilities.Add(moduleButton);
			moduleButton.SetActive(false);
		}

		menuType = "CharacterCreation";

		// Build misc lists.
		bodyTypes.Add("Assassin");
		bodyTypes.Add("Athlete");
		bodyTypes.Add("Bartender");
		bodyTypes.Add("Bouncer");
		bodyTypes.Add("Businessman");
		bodyTypes.Add("Cannibal");
		bodyTypes.Add("Comedian");
		bodyTypes.Add("Cop");
		bodyTypes.Add("Doctor");
		bodyTypes.Add("DrugDealer");
		bodyTypes.Add("Gangbanger");
		bodyTypes.Add("Generic");
		bodyTypes.Add("Gorilla");
		bodyTypes.Add("Guard");
		bodyTypes.Add("Hacker");
		bodyTypes.Add("Hobo");
		bodyTypes.Add("OfficeDrone");
		bodyTypes.Add("ResistanceLeader");
		bodyTypes.Add("Robot");
		bodyTypes.Add("Scientist");
		bodyTypes.Add("ShapeShifter");
		bodyTypes.Add("Shopkeeper");
		bodyTypes.Add("Slave");
		bodyTypes.Add("Slavemaster");
		bodyTypes.Add("Soldier");
		bodyTypes.Add("Thief");
		bodyTypes.Add("Vampire");
		bodyTypes.Add("WerewolfB");
		bodyTypes.Add("Worker");
		bodyTypes.Add("Wrestler");
		bodyTypes.Add("UpperCruster");
		bodyTypes.Add("Mafia");
		bodyTypes.Add("Cop2");
		bodyTypes.Add("Musician");
		bodyTypes.Add("Clerk");
		bodyTypes.Add("ButlerBot");
		bodyTypes.Add("CopBot");
		bodyTypes.Add("Alien");
		bodyTypes.Add("Firefighter");
		// Mayor and G_Mayor are added only if gc.level6Ready is true at the moment Awake runs. A
		// later change to the flag does not update the list. The list holds 75 entries without the
		// flag and 77 with it. Because Mayor sits before G_Assassin, every G_ entry's index shifts
		// by one when the flag is on.
		if (gc.level6Ready) bodyTypes.Add("Mayor");
		// The G_ entries are 36 rather than 39: ShapeShifter, ButlerBot and Alien have no G_
		// counterpart.
		bodyTypes.Add("G_Assassin");
		bodyTypes.Add("G_Athlete");
		bodyTypes.Add("G_Bartender");
		bodyTypes.Add("G_Bouncer");
		bodyTypes.Add("G_Businessman");
		bodyTypes.Add("G_Cannibal");
		bodyTypes.Add("G_Comedian");
		bodyTypes.Add("G_Cop");
		bodyTypes.Add("G_Doctor");
		bodyTypes.Add("G_DrugDealer");
		bodyTypes.Add("G_Gangbanger");
		bodyTypes.Add("G_Generic");
		bodyTypes.Add("G_Gorilla");
		bodyTypes.Add("G_Guard");
		bodyTypes.Add("G_Hacker");
		bodyTypes.Add("G_Hobo");
		bodyTypes.Add("G_OfficeDrone");
		bodyTypes.Add("G_ResistanceLeader");
		bodyTypes.Add("G_Robot");
		bodyTypes.Add("G_Scientist");
		bodyTypes.Add("G_Shopkeeper");
		bodyTypes.Add("G_Slave");
		bodyTypes.Add("G_Slavemaster");
		bodyTypes.Add("G_Soldier");
		bodyTypes.Add("G_Thief");
		bodyTypes.Add("G_Vampire");
		bodyTypes.Add("G_WerewolfB");
		bodyTypes.Add("G_Worker");
		bodyTypes.Add("G_Wrestler");
		bodyTypes.Add("G_UpperCruster");
		bodyTypes.Add("G_Mafia");
		bodyTypes.Add("G_Cop2");
		bodyTypes.Add("G_Musician");
		bodyTypes.Add("G_Clerk");
		bodyTypes.Add("G_CopBot");
		bodyTypes.Add("G_Firefighter");
		if (gc.level6Ready) bodyTypes.Add("G_Mayor");

		// bodyColors, skinColors and legsColors all hold the same 23 names. Body and legs use the
		// same order, while skinColors puts the skin tones first, so the same index picks
		// different colors in the skin list.
		this.bodyColors.Add("White");
		this.bodyColors.Add("Black");
		this.bodyColors.Add("Grey");
		this.bodyColors.Add("Brown");
		this.bodyColors.Add("Blonde");
		this.bodyColors.Add("Orange");
		this.bodyColors.Add("Red");
		this.bodyColors.Add("Green");
		this.bodyColors.Add("Blue");
		this.bodyColors.Add("Purple");
		this.bodyColors.Add("Pink");
		this.bodyColors.Add("SuperPaleSkin");
		this.bodyColors.Add("PaleSkin");
		this.bodyColors.Add("WhiteSkin");
		this.bodyColors.Add("PinkSkin");
		this.bodyColors.Add("GoldSkin");
		this.bodyColors.Add("MixedSkin");
		this.bodyColors.Add("LightBlackSkin");
		this.bodyColors.Add("BlackSkin");
		this.bodyColors.Add("GorillaSkin");
		this.bodyColors.Add("WerewolfSkin");
		this.bodyColors.Add("ZombieSkin1");
		this.bodyColors.Add("ZombieSkin2");

		this.hairTypes.Add("Afro");
		this.hairTypes.Add("Bald");
		this.hairTypes.Add("Balding");
		this.hairTypes.Add("BangsLong");
		this.hairTypes.Add("BangsMedium");
		this.hairTypes.Add("Curtains");
		this.hairTypes.Add("Cutoff");
		this.hairTypes.Add("FlatLong");
		this.hairTypes.Add("Leia");
		this.hairTypes.Add("HoboBeard");
		this.hairTypes.Add("MessyLong");
		this.hairTypes.Add("Military");
		this.hairTypes.Add("Mohawk");
		this.hairTypes.Add("Normal");
		this.hairTypes.Add("NormalHigh");
		this.hairTypes.Add("Pompadour");
		this.hairTypes.Add("Ponytail");
		this.hairTypes.Add("PuffyLong");
		this.hairTypes.Add("PuffyShort");
		this.hairTypes.Add("Sidewinder");
		this.hairTypes.Add("Spiky");
		this.hairTypes.Add("SpikyShort");
		this.hairTypes.Add("Suave");
		this.hairTypes.Add("Wave");
		this.hairTypes.Add("SlavemasterMask");
		this.hairTypes.Add("AssassinMask");
		this.hairTypes.Add("Hoodie");
		this.hairTypes.Add("GorillaHead");
		this.hairTypes.Add("RobotHead");
		this.hairTypes.Add("CopBotHead");
		this.hairTypes.Add("ButlerBotHead");
		this.hairTypes.Add("WerewolfHead");
		this.hairTypes.Add("AlienHead");

		this.facialHairTypes.Add("None");
		this.facialHairTypes.Add("Mustache");
		this.facialHairTypes.Add("MustacheCircus");
		this.facialHairTypes.Add("MustacheRedneck");
		this.facialHairTypes.Add("Beard");

		// hairColors and eyesColors hold the same 11 names in different orders; eyesColors starts
		// with White.
		this.hairColors.Add("Brown");
		this.hairColors.Add("Black");
		this.hairColors.Add("Blonde");
		this.hairColors.Add("Orange");
		this.hairColors.Add("Grey");
		this.hairColors.Add("Red");
		this.hairColors.Add("Green");
		this.hairColors.Add("Purple");
		this.hairColors.Add("Pink");
		this.hairColors.Add("Blue");
		this.hairColors.Add("White");

		this.skinColors.Add("SuperPaleSkin");
		this.skinColors.Add("PaleSkin");
		this.skinColors.Add("WhiteSkin");
		this.skinColors.Add("PinkSkin");
		this.skinColors.Add("GoldSkin");
		this.skinColors.Add("MixedSkin");
		this.skinColors.Add("LightBlackSkin");
		this.skinColors.Add("BlackSkin");
		this.skinColors.Add("GorillaSkin");
		this.skinColors.Add("WerewolfSkin");
		this.skinColors.Add("ZombieSkin1");
		this.skinColors.Add("ZombieSkin2");
		this.skinColors.Add("White");
		this.skinColors.Add("Black");
		this.skinColors.Add("Grey");
		this.skinColors.Add("Brown");
		this.skinColors.Add("Blonde");
		this.skinColors.Add("Orange");
		this.skinColors.Add("Red");
		this.skinColors.Add("Green");
		this.skinColors.Add("Blue");
		this.skinColors.Add("Purple");
		this.skinColors.Add("Pink");

		this.legsColors.Add("White");
		this.legsColors.Add("Black");
		this.legsColors.Add("Grey");
		this.legsColors.Add("Brown");
		this.legsColors.Add("Blonde");
		this.legsColors.Add("Orange");
		this.legsColors.Add("Red");
		this.legsColors.Add("Green");
		this.legsColors.Add("Blue");
		this.legsColors.Add("Purple");
		this.legsColors.Add("Pink");
		this.legsColors.Add("SuperPaleSkin");
		this.legsColors.Add("PaleSkin");
		this.legsColors.Add("WhiteSkin");
		this.legsColors.Add("PinkSkin");
		this.legsColors.Add("GoldSkin");
		this.legsColors.Add("MixedSkin");
		this.legsColors.Add("LightBlackSkin");
		this.legsColors.Add("BlackSkin");
		this.legsColors.Add("GorillaSkin");
		this.legsColors.Add("WerewolfSkin");
		this.legsColors.Add("ZombieSkin1");
		this.legsColors.Add("ZombieSkin2");

		this.eyesTypes.Add("Eyes");
		this.eyesTypes.Add("EyesWide");
		this.eyesTypes.Add("EyesNarrow");
		this.eyesTypes.Add("EyesCannibal");
		this.eyesTypes.Add("EyesZombie");
		this.eyesTypes.Add("EyesDead");

		this.eyesColors.Add("White");
		this.eyesColors.Add("Brown");
		this.eyesColors.Add("Black");
		this.eyesColors.Add("Blonde");
		this.eyesColors.Add("Orange");
		this.eyesColors.Add("Grey");
		this.eyesColors.Add("Red");
		this.eyesColors.Add("Green");
		this.eyesColors.Add("Purple");
		this.eyesColors.Add("Pink");
		this.eyesColors.Add("Blue");

		// startingHeadPieces holds 12 entries, and its first entry is String.Empty rather than a
		// named piece.
		startingHeadPieces.Add(String.Empty);
		startingHeadPieces.Add("CopHat");
		startingHeadPieces.Add("DoctorHeadLamp");
		startingHeadPieces.Add("HatBlue");
		startingHeadPieces.Add("HatRed");
		startingHeadPieces.Add("Sunglasses");
		startingHeadPieces.Add("HackerGlasses");
		startingHeadPieces.Add("ThiefHat");
		startingHeadPieces.Add("Fedora");
		startingHeadPieces.Add("FireHelmet");
		startingHeadPieces.Add("Cop2Hat");
		startingHeadPieces.Add("Headphones");
	}


	/// <summary>
	/// Unlike JustClosedYield, this coroutine never sets justOpened to true. The caller has to set
	/// it before starting the coroutine, and the flag is cleared after one frame. It only runs when
	/// started with StartCoroutine.
	/// </summary>
	IEnumerator JustOpenedYield()
	{
		yield return null;
		justOpened = false;
	}

	/// <summary>
	/// Sets justClosed true for the current frame and clears it on the next one. Code that checks
	/// justClosed in the same frame as the close therefore sees it as still set.
	/// </summary>
	IEnumerator JustClosedYield()
	{
		justClosed = true;
		yield return null;
		justClosed = false;
	}


	/// <summary>
	/// The result is false only when the unlock has notOnClient set and this player is not the
	/// server player; every other case returns true.
	/// </summary>
	public bool CanHaveTrait(Unlock myUnlock)
	{
		if (myUnlock.notOnClient && gc.serverPlayer == false)
		{
			return false;
		}
		else
		{
			return true;
		}
	}


	/// <summary>
	/// Everything is recomputed from scratch on each call: usedPoints, traitCount and itemCount are
	/// reset and the tally text is rebuilt completely. The method therefore has to be called again
	/// after any change to the stats, ability, traits, items or name for the panel to stay correct.
	/// </summary>
	public void CreatePointTallyText()
	{
		// Figure out how many total points the player has.
		usedPoints = 0;
		traitCount = 0;
		itemCount = 0;
		bool overextended = false;

		// Each attribute costs twice its stored value. For example, endurance 2, strength 1, speed
		// 0 and accuracy 0 cost 4 + 2 + 0 + 0 = 6 points.
		int enduranceCost = endurance * 2;
		int strengthCost = strength * 2;
		int speedCost = speed * 2;
		int accuracyCost = accuracy * 2;
		usedPoints += enduranceCost + strengthCost + speedCost + accuracyCost;
		// When GetUnlock returns null for abilityChosen, the ability adds nothing to usedPoints,
		// and its cost line is left out further down.
		Unlock ability = gc.unlocks.GetUnlock(abilityChosen, "Ability");
		if (ability != null)
		{
			usedPoints += ability.cost3;
		}


		// Counts are taken straight from the lists, so a duplicate entry adds its cost twice and
		// is counted twice. A trait with a negative cost3 lowers usedPoints; for example, 6 points
		// of stats plus a trait costing -3 gives 3.
		foreach (Unlock unlock in traitsChosen)
		{
			usedPoints += unlock.cost3;
			traitCount++;
		}
		foreach (Unlock unlock in itemsChosen)
		{
			usedPoints += unlock.cost3;
			itemCount++;
		}


		// Start adding text info.
		pointTallyText.text = String.Empty;
		// A null or empty name shows the localized "Unnamed" text in parentheses in place of the
		// name.
		if (nameChosen == String.Empty || nameChosen == null)
		{
			pointTallyText.text += "<color=yellow>(" + gc.nameDB.GetName("Unnamed", "Interface") + ")</color>";
		}
		else
		{
			pointTallyText.text += "<color=yellow>" + nameChosen + "</color>";
		}
		pointTallyText.text += "\n\n";
		// Each limit check uses a strict greater-than, so reaching a limit exactly is allowed: 30
		// / 30 appears in normal color, while 31 / 30 appears in red. Exceeding any of the three
		// limits sets overextended, which adds the ExceededPoints warning once no matter how many
		// limits are exceeded.
		if (usedPoints > totalPoints)
		{
			pointTallyText.text += "<color=red>" + gc.nameDB.GetName("TotalPoints", "Interface") + ": " + usedPoints + " / " + totalPoints + "</color>" + "\n";
			overextended = true;
		}
		else
		{
			pointTallyText.text += gc.nameDB.GetName("TotalPoints", "Interface") + ": " + usedPoints + " / " + totalPoints + "\n";
		}
		if (traitCount > traitLimit)
		{
			pointTallyText.text += "<color=red>" + gc.nameDB.GetName("TraitUnlocks", "Interface") + ": " + traitCount + " / " + traitLimit + "</color>" + "\n";
			overextended = true;
		}
		else
		{
			pointTallyText.text += gc.nameDB.GetName("TraitUnlocks", "Interface") + ": " + traitCount + " / " + traitLimit + "\n";
		}
		if (itemCount > itemLimit)
		{
			pointTallyText.text += "<color=red>" + gc.nameDB.GetName("ItemUnlocks", "Interface") + ": " + itemCount + " / " + itemLimit + "</color>" + "\n";
			overextended = true;
		}
		else
		{
			pointTallyText.text += gc.nameDB.GetName("ItemUnlocks", "Interface") + ": " + itemCount + " / " + itemLimit + "\n";
		}
		if (overextended == true)
		{
			pointTallyText.text += "<color=red>" + gc.nameDB.GetName("ExceededPoints", "Interface") + "</color>" + "\n";
		}

		// Start listing candidate information.
		pointTallyText.text += "\n";
		pointTallyText.text += "<color=yellow>- " + gc.nameDB.GetName("Stats", "Interface") + " - </color>\n";

		// Stored attribute values are shown plus one out of 4, so a stored 0 reads "1/4", and the
		// orange number is the doubled cost computed above. The stats are listed in the order
		// Endurance, Speed, Strength, Accuracy.
		pointTallyText.text += gc.nameDB.GetName("Endurance", "Interface") + ": " + (endurance + 1) + "/4 " + "| <color=orange>" + enduranceCost + "</color>" + "\n";
		pointTallyText.text += gc.nameDB.GetName("Speed", "Interface") + ": " + (speed + 1) + "/4 " + "| <color=orange>" + speedCost + "</color>" + "\n";
		pointTallyText.text += gc.nameDB.GetName("Strength", "Interface") + ": " + (strength + 1) + "/4 " + "| <color=orange>" + strengthCost + "</color>" + "\n";
		pointTallyText.text += gc.nameDB.GetName("Accuracy", "Interface") + ": " + (accuracy + 1) + "/4 " + "| <color=orange>" + accuracyCost + "</color>" + "\n";

		// The Special Ability header depends only on abilityChosen being non-empty. The line with
		// the name and cost also needs the unlock lookup to have succeeded, so an unresolved name
		// shows just the header.
		if (abilityChosen != null && abilityChosen != String.Empty)
		{
			pointTallyText.text += "\n<color=yellow>- " + gc.nameDB.GetName("SpecialAbility", "Interface") + " -</color>\n";
			if (ability != null)
			{
				pointTallyText.text += "<color=white>" + gc.nameDB.GetName(abilityChosen, "Item") + "</color> | <color=orange>" + ability.cost3 + "</color>\n";
			}
		}
		if (traitsChosen.Count > 0)
		{
			pointTallyText.text += "\n<color=yellow>- " + gc.nameDB.GetName("Traits", "Interface") + " -</color>\n";
		}
		foreach (Unlock unlock in traitsChosen)
		{
			pointTallyText.text += gc.nameDB.GetName(unlock.unlockName, "StatusEffect");
			// Negative trait costs are colored lime; zero and positive costs are colored orange.
			if (unlock.cost3 < 0)
			{
				pointTallyText.text += " | <color=lime>" + unlock.cost3 + "</color>" + "\n";
			}
			else
			{
				pointTallyText.text += " | <color=orange>" + unlock.cost3 + "</color>" + "\n";
			}
		}
		if (itemsChosen.Count > 0)
		{
			pointTallyText.text += "\n<color=yellow>- " + gc.nameDB.GetName("StartingItems", "Interface") + " -</color>\n";
		}
		// Item costs are always colored orange, whatever their sign. Each item name is localized
		// from the "Item" group, while traits use "StatusEffect".
		foreach (Unlock unlock in itemsChosen)
		{
			pointTallyText.text += gc.nameDB.GetName(unlock.unlockName, "Item") + " | <color=orange>" + unlock.cost3 + "</color>";
			pointTallyText.text += "\n";
		}
	}

	/// <summary>
	/// Matches on unlockName with an exact, case-sensitive string comparison and returns at the
	/// first hit. Any listType other than "Traits" or "Items" returns false, and the chosen ability
	/// is never checked here.
	/// </summary>
	public bool HasUnlock(string listType, string unlockName)
	{
		if (listType == "Traits")
		{
			foreach (Unlock unlock in traitsChosen)
			{
				if (unlock.unlockName == unlockName)
				{
					return true;
				}
			}
		}
		else if (listType == "Items")
		{
			foreach (Unlock unlock in itemsChosen)
			{
				if (unlock.unlockName == unlockName)
				{
					return true;
				}
			}
		}

		return false;
	}
}
