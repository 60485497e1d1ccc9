using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Issue 38: a second player joins a hosted online game (the Player's client: command); a grenade thrown at a wall.
public class MultiplayerTests : LevelTest
{
	// As the Player's click: a button is pressed, another selectable (a field, a character slot) pointed at.
	static void Select(string path)
	{
		Selectable sel = GameObject.Find(path).GetComponent<Selectable>();
		if (sel is Button)
			((Button)sel).OnSubmit(new BaseEventData(EventSystem.current));
		else
			sel.OnPointerDown(new PointerEventData(EventSystem.current));
		EngineLoop.RunFrames(30);
	}

	[Fact]
	public void JoinedClientShowsOnTheHostWithItsNameAndCharacterAndChatsUnderItsName()
	{
		Boot();
		string menu = "MainGUI/MainMenu/";
		Select(menu + "StartNewGame");
		Select(menu + "GameStartMenu/ScrollView/Content/MultiplayerMenuButton");
		Select(menu + "MultiplayerMenu/ScrollView/Content/MultiplayerHostButton");
		Select(menu + "MultiplayerHost/ScrollView/Content/HostNameButton/HostNameField");
		EventSystem.current.currentSelectedGameObject.GetComponent<InputField>().text += "Brawl";
		Select(menu + "MultiplayerHost/ScrollView/Content/StartHostMatchButton");
		RunUntil(() => gc != null && gc.loadComplete && GameObject.Find("CharacterSelectMenu/Player1/AcceptButton") != null, 900);
		Select("CharacterSelectMenu/Player1/AcceptButton");

		SecondClient.Do("join:Alice:Soldier");
		SecondClient.Do("say:hello");
		EngineLoop.RunFrames(10);

		Agent joined = Assert.Single(gc.playerAgentList, a => a != gc.playerAgent);
		Assert.Equal("Alice", joined.playerUniqueID);
		Assert.Equal("Soldier", joined.agentName);
		Assert.Contains("Alice </color><color=yellow>E_MultMsg_JoinedGame", gc.chatLog.chatlogText.text);
		Assert.Contains("Alice</color> hello", gc.chatLog.chatlogText.text);
		Assert.Equal(0, Errors.Exceptions);
	}

	// The soldier starts with grenades: one is thrown at the nearest wall within its reach that an explosion breaks.
	[Fact]
	public void GrenadeThrownAtAWallExplodesAndBreaksIt()
	{
		StartHomeBase();
		GameController homeBase = gc;
		Select("CharacterSelectMenu/CharacterBoxes/CharacterSelectSlot (1.2)");
		RunUntil(() => gc != homeBase && gc.loadComplete, 900);
		EngineLoop.RunFrames(30);
		Agent player = gc.playerAgent;
		Rewired.Player input = Rewired.ReInput.players.GetPlayer(0);
		input.TapButton("SelectNextK");
		EngineLoop.RunFrames(10);
		input.TapButton("SelectNextK");
		EngineLoop.RunFrames(10);
		Assert.Equal("Grenade", player.inventory.equippedWeapon.invItemName);

		TileInfo tiles = gc.tileInfo;
		int wx = -1, wy = -1;
		float nearest = player.inventory.equippedWeapon.throwDistance;
		for (int x = 0; x < tiles.tileArray.GetLength(0); x++)
			for (int y = 0; y < tiles.tileArray.GetLength(1); y++)
			{
				float d = Vector2.Distance(new Vector2(x, y) * 0.64f, player.tr.position);
				wallMaterialType material = tiles.tileArray[x, y].wallMaterial;
				if (d < nearest && tiles.WallExist(x, y) && (material == wallMaterialType.Normal || material == wallMaterialType.Wood))
				{
					nearest = d;
					wx = x;
					wy = y;
				}
			}
		Input.mousePosition = player.agentCamera.actualCamera.ScreenCamera.WorldToScreenPoint(new Vector2(wx, wy) * 0.64f);
		EngineLoop.Frame();
		input.TapButton("AttackK");
		RunUntil(() => !tiles.WallExist(wx, wy), 180);

		Assert.True(tiles.tileArray[wx, wy].destroyedWall);
		Assert.False(tiles.WallExist(wx, wy));
		Assert.Equal(0, Errors.Exceptions);
	}
}
