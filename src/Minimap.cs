/*
 * Draws the level's tiles into a 160×160 texture and shows it on a small minimap and on the big
 * minimap held by the game controller, with player markers and start and end chunk markers placed
 * over it. Awake keeps or destroys marker children according to the game mode. Start works out
 * whether this instance is the big one and scales its markers; the small one waits for loading to
 * finish and then places itself. UpdateMiniMap repaints the texture and gives the same sprite to
 * both instances, so minimapBig must be set in Start first. Update moves the markers every frame;
 * in multiplayer they follow agents assigned through SetPlayerMarkerActive.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class Minimap : MonoBehaviour
{
	private GameController gc;
	public GameResources gr;
	public GameObject go;
	private TileInfo tileInfo;
	public LoadLevel loadLevel;
	public Image image;

	public RectTransform playerMarker;
	public RectTransform playerMarker2;
	public RectTransform playerMarker3;
	public RectTransform playerMarker4;
	public RectTransform playerMarker5;

	public Agent playerMarkerAgent;
	public Agent playerMarker2Agent;
	public Agent playerMarker3Agent;
	public Agent playerMarker4Agent;
	public Agent playerMarker5Agent;

	private Image startingChunk;
	private Image endingChunk;
	private Minimap minimapBig;

	public bool isMinimapBig;

	private Texture2D texture;
	private Color waterColor;
	private Color windowColor;
	private Vector3 originalPosition;
	public Canvas canvas;
	public CanvasGroup canvasGroup;

	private void Awake()
	{
		gc = GameController.gameController;
		gr = gc.gameResources;
		go = gameObject;

		// Only the object named exactly "Minimap" has its own Canvas and CanvasGroup; any other
		// instance reads them from its parent. Update stops early whenever this canvas is
		// disabled.
		if (name == "Minimap")
		{
			canvas = GetComponent<Canvas>();
			canvasGroup = GetComponent<CanvasGroup>();
		} else
		{
			canvas = transform.parent.GetComponent<Canvas>();
			canvasGroup = transform.parent.GetComponent<CanvasGroup>();
		}

		tileInfo = gc.scriptObject.GetComponent<TileInfo>();
		loadLevel = gc.scriptObject.GetComponent<LoadLevel>();

		// Bars, barbed wire and lockdown walls share waterColor with water, ice and ooze; windows
		// get a slightly lighter grey.
		waterColor = new Color(0.25f, 0.25f, 0.25f, 1f);
		windowColor = new Color(0.375f, 0.375f, 0.375f, 1f);
		// Stored before SetMinimapPosition2 moves the object; later layouts reuse its y and z, and
		// one of them mirrors y.
		originalPosition = transform.localPosition;

		// Outside multiplayer, marker 1 always exists, marker 2 is used in coop or four-player
		// mode, and markers 3 and 4 only in four-player mode. The big map keeps its sprite on an
		// "Image1" child, the small map on the marker itself.
		if (!gc.multiplayerMode)
		{
			playerMarker = transform.Find("PlayerMarker").GetComponent<RectTransform>();
			if (gc.coopMode || gc.fourPlayerMode)
			{
				playerMarker2 = transform.Find("PlayerMarker2").GetComponent<RectTransform>();
				if (gc.fourPlayerMode)
				{
					playerMarker3 = transform.Find("PlayerMarker3").GetComponent<RectTransform>();
					playerMarker4 = transform.Find("PlayerMarker4").GetComponent<RectTransform>();
					if (name.Contains("Big"))
					{
						playerMarker3.transform.Find("Image1").GetComponent<Image>().sprite = gr.minimapImages[2];
						playerMarker4.transform.Find("Image1").GetComponent<Image>().sprite = gr.minimapImages[3];
					} else
					{
						playerMarker3.GetComponent<Image>().sprite = gr.minimapImages[2];
						playerMarker4.GetComponent<Image>().sprite = gr.minimapImages[3];
					}
				}
			} else
			{
				Destroy(transform.Find("PlayerMarker2").gameObject);
			}
		}

		// Multiplayer, or a fresh start with no session data outside debug mode, uses markers 1,
		// 3, 4 and 5 and removes marker 2. Markers 3 to 5 stay hidden until SetPlayerMarkerActive
		// shows them. Otherwise four-player mode drops marker 5, and every other mode drops
		// markers 3, 4 and 5.
		if (gc.multiplayerMode || ((!gc.sessionData.gotData && !gc.debugMode) && !gc.sessionDataBig.startedGame))
		{
			playerMarker = transform.Find("PlayerMarker").GetComponent<RectTransform>();
			playerMarker3 = transform.Find("PlayerMarker3").GetComponent<RectTransform>();
			playerMarker4 = transform.Find("PlayerMarker4").GetComponent<RectTransform>();
			playerMarker5 = transform.Find("PlayerMarker5").GetComponent<RectTransform>();
			playerMarker3.gameObject.SetActive(false);
			playerMarker4.gameObject.SetActive(false);
			playerMarker5.gameObject.SetActive(false);
			Destroy(transform.Find("PlayerMarker2").gameObject);
		} else if (gc.fourPlayerMode)
		{
			Destroy(transform.Find("PlayerMarker5").gameObject);
		} else
		{
			Destroy(transform.Find("PlayerMarker3").gameObject);
			Destroy(transform.Find("PlayerMarker4").gameObject);
			Destroy(transform.Find("PlayerMarker5").gameObject);
		}
	}

	private void Start()
	{
		minimapBig = gc.minimapBig;
		// The instance equal to gc.minimapBig is the big map. Every instance keeps minimapBig so
		// it can copy its sprite and chunk markers onto the big one.
		if (minimapBig == this)
		{
			isMinimapBig = true;
		}

		// The small map draws into its "MinimapImage" child; the big map draws into its own Image.
		if (!isMinimapBig)
		{
			image = transform.Find("MinimapImage").GetComponent<Image>();
		} else
		{
			image = GetComponent<Image>();
		}

		// One texel per tile. Point filtering keeps tile edges hard when the image is scaled up.
		texture = new Texture2D(160, 160);
		texture.filterMode = FilterMode.Point;

		startingChunk = transform.Find("StartingChunk").GetComponent<Image>();
		endingChunk = transform.Find("EndingChunk").GetComponent<Image>();

		// Labels come from nameDB's "Interface" entries, keyed by the marker object's name.
		startingChunk.GetComponent<QuestMarkerSmall>().NetworkmarkerName = gc.nameDB.GetName(startingChunk.name, "Interface");
		endingChunk.GetComponent<QuestMarkerSmall>().NetworkmarkerName = gc.nameDB.GetName(endingChunk.name, "Interface");

		if (isMinimapBig)
		{
			float minimapScaling = 1.5f;
			playerMarker.localScale = new Vector3(minimapScaling, minimapScaling, 1f);
			startingChunk.transform.localScale = new Vector3(minimapScaling, minimapScaling, 1f);
			endingChunk.transform.localScale = new Vector3(minimapScaling, minimapScaling, 1f);

			// Scales the same set of markers that Awake kept for the current mode.
			if (gc.coopMode || gc.fourPlayerMode)
			{
				playerMarker2.localScale = new Vector3(minimapScaling, minimapScaling, 1f);
				if (gc.fourPlayerMode)
				{
					playerMarker3.localScale = new Vector3(minimapScaling, minimapScaling, 1f);
					playerMarker4.localScale = new Vector3(minimapScaling, minimapScaling, 1f);
				}
			}

			if (gc.multiplayerMode)
			{
				playerMarker3.localScale = new Vector3(minimapScaling, minimapScaling, 1f);
				playerMarker4.localScale = new Vector3(minimapScaling, minimapScaling, 1f);
				playerMarker5.localScale = new Vector3(minimapScaling, minimapScaling, 1f);
			}
		} else
		{
			// Only the small map repositions itself; the big map keeps its scene layout.
			SetMinimapPosition();
		}
	}

	public void SetMinimapPosition()
	{
		// The object is activated first because Unity cannot start a coroutine on an inactive
		// GameObject.
		go.SetActive(true);
		StartCoroutine(SetMinimapPosition2());
	}

	public IEnumerator SetMinimapPosition2()
	{
		// Checks once per frame until gc.loadComplete, so the layout below reads the final mode
		// and session settings.
		while (!gc.loadComplete)
		{
			yield return null;
		}

		// On normal levels, three-player split screen puts the map at (480, -270) at double size,
		// and three-player without split mirrors its y. Four-player split centres it. With
		// minimapSetting "AlwaysOn", each layout opens the map and sets its alpha to 1, but shows
		// the object only outside cinematics.
		if (gc.levelType == "Normal")
		{
			if (gc.fourPlayerMode && (gc.sessionDataBig.threePlayer && gc.splitScreenModeFourPlayer == "Split"))
			{
				transform.localPosition = new Vector3(480f, -270f, originalPosition.z);
				transform.localScale = new Vector3(2f, 2f, 1f);
				if (gc.sessionDataBig.minimapSetting == "AlwaysOn")
				{
					gc.mainGUI.openedMinimap = true;
					if (!gc.cinematic)
					{
						go.SetActive(true);
					}
					gc.mainGUI.SetInterfaceActive("Minimap", true);
					canvasGroup.alpha = 1f;
				}
			} else if (gc.fourPlayerMode && (gc.sessionDataBig.threePlayer && gc.splitScreenModeFourPlayer != "Split"))
			{
				transform.localPosition = new Vector3(originalPosition.x, -originalPosition.y, originalPosition.z);
				transform.localScale = new Vector3(1f, 1f, 1f);
				if (gc.sessionDataBig.minimapSetting == "AlwaysOn")
				{
					gc.mainGUI.openedMinimap = true;
					if (!gc.cinematic)
					{
						go.SetActive(true);
					}
					gc.mainGUI.SetInterfaceActive("Minimap", true);
					canvasGroup.alpha = 1f;
				}
			} else if (gc.fourPlayerMode && gc.splitScreenModeFourPlayer == "Split")
			{
				transform.localPosition = new Vector3(0f, 0f, originalPosition.z);
				transform.localScale = new Vector3(1f, 1f, 1f);
				if (gc.sessionDataBig.minimapSetting == "AlwaysOn")
				{
					gc.mainGUI.openedMinimap = true;
					if (!gc.cinematic)
					{
						go.SetActive(true);
					}
					gc.mainGUI.SetInterfaceActive("Minimap", true);
					canvasGroup.alpha = 1f;
				}
			} else
			{
				// Coop gets a centred map that may be always on when split with no ghost player,
				// or when gc.splitScreen is set. Other coop or four-player cases reach the next
				// branch and are hidden.
				if (gc.coopMode && ((gc.splitScreenMode == "Split" && gc.ghostPlayer == null) || gc.splitScreen))
				{
					transform.localPosition = new Vector3(0f, originalPosition.y, originalPosition.z);
					transform.localScale = new Vector3(1f, 1f, 1f);
					if (gc.sessionDataBig.minimapSetting == "AlwaysOn")
					{
						gc.mainGUI.openedMinimap = true;
						if (!gc.cinematic)
						{
							go.SetActive(true);
						}
						gc.mainGUI.SetInterfaceActive("Minimap", true);
						canvasGroup.alpha = 1f;
					}
				} else if (gc.coopMode || gc.fourPlayerMode)
				{
					transform.localPosition = new Vector3(0f, originalPosition.y, originalPosition.z);
					transform.localScale = new Vector3(1f, 1f, 1f);
					gc.mainGUI.openedMinimap = false;
					go.SetActive(false);
					gc.mainGUI.SetInterfaceActive("Minimap", false);
				}
			}
		} else if (gc.levelType != "Tutorial")
		{
			transform.localPosition = new Vector3(0f, originalPosition.y, originalPosition.z);
			transform.localScale = new Vector3(1f, 1f, 1f);
			gc.mainGUI.openedMinimap = false;
			go.SetActive(false);
			gc.mainGUI.SetInterfaceActive("Minimap", false);
		}
		// Runs after every branch, so a cinematic always ends with the map hidden.
		if (gc.cinematic)
		{
			go.SetActive(false);
		}
	}

	/// <summary>
	/// Maps the number straight to markers 1 to 4, with 2 meaning playerMarker2.
	/// SetPlayerMarkerInactive instead maps 2 to 4 onto markers 3 to 5. Other numbers do nothing.
	/// The null checks also cover markers that Awake destroyed, since a destroyed Unity object
	/// compares equal to null.
	/// </summary>
	public void SetPlayerMarkerInactiveLocal(int playerMarkerNum)
	{
		switch (playerMarkerNum)
		{
			case 1:
				playerMarkerAgent = null;
				if (playerMarker != null)
				{
					playerMarker.gameObject.SetActive(false);
				}
				break;
			case 2:
				playerMarker2Agent = null;
				if (playerMarker2 != null)
				{
					playerMarker2.gameObject.SetActive(false);
				}
				break;
			case 3:
				playerMarker3Agent = null;
				if (playerMarker3 != null)
				{
					playerMarker3.gameObject.SetActive(false);
				}
				break;
			case 4:
				playerMarker4Agent = null;
				if (playerMarker4 != null)
				{
					playerMarker4.gameObject.SetActive(false);
				}
				break;
		}
	}

	/// <summary>
	/// Does nothing for an agent whose objectMultExtra has finished the level. Slots 1 to 4 map to
	/// markers 1, 3, 4 and 5, because marker 2 is destroyed in multiplayer. There are no null
	/// checks, so the markers must have been found in Awake's multiplayer branch.
	/// </summary>
	public void SetPlayerMarkerActive(Agent myAgent, int playerMarkerNum)
	{

		if (myAgent.objectMultExtra.finishedLevel) { return; }

		switch (playerMarkerNum)
		{
			case 1:
				playerMarkerAgent = myAgent;
				playerMarker.gameObject.SetActive(true);
				playerMarker.GetComponent<QuestMarkerSmall>().NetworkmarkerName = myAgent.playerUniqueID;
				break;
			case 2:
				playerMarker3Agent = myAgent;
				playerMarker3.gameObject.SetActive(true);
				playerMarker3.GetComponent<QuestMarkerSmall>().NetworkmarkerName = myAgent.playerUniqueID;
				break;
			case 3:
				playerMarker4Agent = myAgent;
				playerMarker4.gameObject.SetActive(true);
				playerMarker4.GetComponent<QuestMarkerSmall>().NetworkmarkerName = myAgent.playerUniqueID;
				break;
			case 4:
				playerMarker5Agent = myAgent;
				playerMarker5.gameObject.SetActive(true);
				playerMarker5.GetComponent<QuestMarkerSmall>().NetworkmarkerName = myAgent.playerUniqueID;
				break;
		}
	}

	/// <summary>
	/// Uses the same slot mapping as SetPlayerMarkerActive. Clearing the agent stops Update from
	/// moving that marker.
	/// </summary>
	public void SetPlayerMarkerInactive(int playerMarkerNum)
	{
		switch (playerMarkerNum)
		{
			case 1:
				playerMarkerAgent = null;
				if (playerMarker != null)
				{
					playerMarker.gameObject.SetActive(false);
				}
				break;
			case 2:
				playerMarker3Agent = null;
				if (playerMarker3 != null)
				{
					playerMarker3.gameObject.SetActive(false);
				}
				break;
			case 3:
				playerMarker4Agent = null;
				if (playerMarker4 != null)
				{
					playerMarker4.gameObject.SetActive(false);
				}
				break;
			case 4:
				playerMarker5Agent = null;
				if (playerMarker5 != null)
				{
					playerMarker5.gameObject.SetActive(false);
				}
				break;
		}
	}

	public void UpdateMiniMap()
	{
		Color color;
		// Tile (i, k) becomes pixel (i, k). The first matching rule wins: any tile in tilemapWalls
		// (not -1) is black, then barrier walls, then windows, then water, ice or ooze, and
		// anything else is grey.
		for (int i = 0; i < 160; i++)
		{
			for (int k = 0; k < 160; k++)
			{
				if (tileInfo.tilemapWalls.GetTile(i, k, 0) != -1)
				{
					color = Color.black;
					texture.SetPixel(i, k, color);
				} else if (tileInfo.tileArray[i, k].wallMaterial == wallMaterialType.Bars || tileInfo.tileArray[i, k].wallMaterial == wallMaterialType.BarbedWire || tileInfo.tileArray[i, k].wallMaterial == wallMaterialType.LockdownWall)
				{
					color = waterColor;
					texture.SetPixel(i, k, color);
				} else if (tileInfo.tileArray[i, k].wallMaterial == wallMaterialType.Window)
				{
					color = windowColor;
					texture.SetPixel(i, k, color);
				} else if (tileInfo.tileArray[i, k].water == true || tileInfo.tileArray[i, k].ice == true || tileInfo.tileArray[i, k].spillOoze == true)
				{
					color = waterColor;
					texture.SetPixel(i, k, color);
				} else
				{
					color = Color.gray;
					texture.SetPixel(i, k, color);
				}
			}
		}
		// Apply uploads the SetPixel changes. The sprite's pivot is the bottom-left corner, and
		// the same sprite goes to the big map's image.
		texture.Apply();
		Sprite sprite = Sprite.Create(texture, new Rect(0f, 0f, 160f, 160f), new Vector2(0f, 0f), 0.1f);
		image.sprite = sprite;

		minimapBig.image.sprite = sprite;

		// Walks the 10×10 chunk grid. Tutorial and HomeBase levels use no chunk data: HomeBase
		// hides the start marker, and Tutorial places it at the starting point with the same
		// world-to-marker conversion Update uses. Both hide the end marker.
		for (int i2 = 0; i2 < 10; i2++)
		{
			for (int i3 = 0; i3 < 10; i3++)
			{
				if (gc.levelType == "Tutorial" || gc.levelType == "HomeBase")
				{
					if (gc.levelType == "HomeBase")
					{
						startingChunk.gameObject.SetActive(false);
						minimapBig.startingChunk.gameObject.SetActive(false);
					} else
					{
						startingChunk.GetComponent<RectTransform>().anchoredPosition = new Vector2(gc.startingPoint.transform.position.x / 0.64f * 1.5f, gc.startingPoint.transform.position.y / 0.64f * 1.5f);
						minimapBig.startingChunk.GetComponent<RectTransform>().anchoredPosition = new Vector2(gc.startingPoint.transform.position.x / 0.64f * 5f, gc.startingPoint.transform.position.y / 0.64f * 5f);
					}
					endingChunk.gameObject.SetActive(false);
					minimapBig.endingChunk.gameObject.SetActive(false);
				} else
				{
					if (loadLevel.mapChunkArray[i2, i3].special == "LevelStart")
					{
						// Each of the 16-tile chunks is 24 units wide on the small map (16 × 1.5)
						// and 80 on the big map (16 × 5). Row 0 is at the top, counted down from
						// the full heights of 240 and 800. Chunk (2, 3) gives (60, 156) on the
						// small map and (200, 520) on the big one.
						startingChunk.rectTransform.anchoredPosition = new Vector2(i2 * 24f + 12f, 240f - (i3 * 24f) - 12f);
						minimapBig.startingChunk.rectTransform.anchoredPosition = new Vector2(i2 * 80f + 40f, 800f - (i3 * 80f) - 40f);
						// Only the small marker's state is checked; both markers are switched on
						// together.
						if (!startingChunk.gameObject.activeSelf)
						{
							startingChunk.gameObject.SetActive(true);
							minimapBig.startingChunk.gameObject.SetActive(true);
						}
					}
					if (loadLevel.mapChunkArray[i2, i3].special == "LevelEnd")
					{
						endingChunk.rectTransform.anchoredPosition = new Vector2(i2 * 24f + 12f, 240f - (i3 * 24f) - 12f);
						minimapBig.endingChunk.rectTransform.anchoredPosition = new Vector2(i2 * 80f + 40f, 800f - (i3 * 80f) - 40f);
						if (!endingChunk.gameObject.activeSelf)
						{
							endingChunk.gameObject.SetActive(true);
							minimapBig.endingChunk.gameObject.SetActive(true);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Paints grey without calling Apply, so many tiles can be changed and then uploaded once
	/// through ApplyMinimapTexture. UpdateMiniMapTile applies straight away instead.
	/// </summary>
	public void UpdateMiniMapTileLight(int x, int y)
	{
		Color color = Color.gray;
		texture.SetPixel(x, y, color);
	}

	public void UpdateMiniMapTile(int x, int y)
	{
		Color color = Color.gray;
		texture.SetPixel(x, y, color);
		ApplyMinimapTexture();
	}

	public void ApplyMinimapTexture()
	{
		texture.Apply();
		// Each call creates a new Sprite from the same texture.
		Sprite sprite = Sprite.Create(texture, new Rect(0f, 0f, 160f, 160f), new Vector2(0f, 0f), 0.1f);
		image.sprite = sprite;
		minimapBig.image.sprite = sprite;
	}

	public void Update()
	{
		if (!gc.gameEventsStarted || !canvas.enabled) { return; }

		// World position ÷ 0.64 gives tiles, then × 1.5 on the small map or × 5 on the big map.
		// For example, world x 6.4 is tile 10, so the marker sits at 15 on the small map and 50 on
		// the big one.
		float minimapScaling = 1.5f;

		if (isMinimapBig)
		{
			minimapScaling = 5f;
		}

		// Local modes follow gc.playerAgent to playerAgent4 directly. Markers 2 to 4 hide while
		// their agent has finished the level or disappeared; marker 1 is never hidden here.
		if (!gc.multiplayerMode && gc.playerAgent != null)
		{
			playerMarker.anchoredPosition = new Vector2(gc.playerAgent.tr.position.x / 0.64f * minimapScaling, gc.playerAgent.tr.position.y / 0.64f * minimapScaling);
			if (gc.coopMode || gc.fourPlayerMode)
			{
				playerMarker2.anchoredPosition = new Vector2(gc.playerAgent2.tr.position.x / 0.64f * minimapScaling, gc.playerAgent2.tr.position.y / 0.64f * minimapScaling);
				if (gc.playerAgent2.finishedLevel || gc.playerAgent2.disappearedArcade)
				{
					playerMarker2.gameObject.SetActive(false);
				} else
				{
					playerMarker2.gameObject.SetActive(true);
				}
				if (gc.fourPlayerMode)
				{
					playerMarker3.anchoredPosition = new Vector2(gc.playerAgent3.tr.position.x / 0.64f * minimapScaling, gc.playerAgent3.tr.position.y / 0.64f * minimapScaling);
					playerMarker4.anchoredPosition = new Vector2(gc.playerAgent4.tr.position.x / 0.64f * minimapScaling, gc.playerAgent4.tr.position.y / 0.64f * minimapScaling);
					if (gc.playerAgent3.finishedLevel || gc.playerAgent3.disappearedArcade)
					{
						playerMarker3.gameObject.SetActive(false);
					} else
					{
						playerMarker3.gameObject.SetActive(true);
					}
					if (gc.playerAgent4.finishedLevel || gc.playerAgent4.disappearedArcade)
					{
						playerMarker4.gameObject.SetActive(false);
					} else
					{
						playerMarker4.gameObject.SetActive(true);
					}
				}
			}
		}
		// In multiplayer, only markers with an assigned agent are moved.
		if (gc.multiplayerMode)
		{
			if (playerMarkerAgent != null)
			{
				playerMarker.anchoredPosition = new Vector2(playerMarkerAgent.tr.position.x / 0.64f * minimapScaling, playerMarkerAgent.tr.position.y / 0.64f * minimapScaling);
			}
			if (playerMarker3Agent != null)
			{
				playerMarker3.anchoredPosition = new Vector2(playerMarker3Agent.tr.position.x / 0.64f * minimapScaling, playerMarker3Agent.tr.position.y / 0.64f * minimapScaling);
			}
			if (playerMarker4Agent != null)
			{
				playerMarker4.anchoredPosition = new Vector2(playerMarker4Agent.tr.position.x / 0.64f * minimapScaling, playerMarker4Agent.tr.position.y / 0.64f * minimapScaling);
			}
			if (playerMarker5Agent != null)
			{
				playerMarker5.anchoredPosition = new Vector2(playerMarker5Agent.tr.position.x / 0.64f * minimapScaling, playerMarker5Agent.tr.position.y / 0.64f * minimapScaling);
			}
		}
	}
}
