using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The sprite piece of an agent, object or item. It sits on the sprite child of its
/// PlayfieldObject and keeps the renderer state: the per-player highlight states (indexed by
/// isPlayer - 1), the highlight overlay sprite (sprH), flashes, and an agent's colour tint.
/// </summary>
public class ObjectSprite : MonoBehaviour {
	GameController gc;
	public Transform tr;
	public GameObject go;
	public Rigidbody2D rb;
	public PlayfieldObject playFieldObject;
	public Agent agent;
	public ObjectReal objectReal;
	public Item item;
	public tk2dSprite spr;
	public tk2dSprite sprH; // The highlight overlay: a copy of the sprite drawn with the light-up material
	public MeshRenderer meshRenderer;
	public Renderer objectRenderer;
	public BoxCollider2D objectHitbox;
	public ItemHitbox itemHitbox;
	public ObjectMouseBox objectMouseBox;
	public bool hasObjectMouseBox;
	public Color clearColor = new Color(1f, 1f, 1f, 0f);

	// One slot per player.
	public string[] curShader = new string[] { "Off", "Off", "Off", "Off" };
	public string[] curHighlight = new string[] { "Off", "Off", "Off", "Off" };
	public string[] bigHighlight = new string[] { "BigHighlightOff", "BigHighlightOff", "BigHighlightOff", "BigHighlightOff" };
	public bool[] useWithItem = new bool[4]; // The player holds an item usable on this
	public bool[] useWithItemB = new bool[4]; // A key for a door, a combination for a safe, or an item that can be picked up
	public bool[] useWithItem2 = new bool[4]; // Targetable by the player's current item or command
	public bool[] targetOver = new bool[4]; // The player's target box is over this

	public bool flashingRepeatedly;
	public float flashTime;
	public bool agentColorDirty;
	public bool spriteRendererDirty;
	public bool mustRefreshColor;
	public bool dangerous;
	public bool burnt;
	public bool frozen;
	public bool didSetMaterials;

	string curRenderer = "Off";
	string shownState = "Off";
	string flashType = "Normal";
	float flashRepeatTimer;
	tk2dSprite realSprite; // The sprite the overlay copies
	Renderer highlightRenderer;
	Material offMaterial;
	Material lightUpMaterial;
	List<Renderer> agentRenderers;
	Dictionary<Renderer, Material> savedMaterials = new Dictionary<Renderer, Material>();
	Dictionary<tk2dBaseSprite, Color> baseColors = new Dictionary<tk2dBaseSprite, Color>();
	Dictionary<tk2dBaseSprite, Color> appliedColors = new Dictionary<tk2dBaseSprite, Color>();
	ObjectInfo[] hoverInfo = new ObjectInfo[4];

	static readonly string[] shaderOrder = new string[] { "Normal", "Target", "UseWithItemB", "UseWithItem" };
	const float flashLength = 0.1f;
	const float ghostBlasterFlashLength = 0.25f;
	const float flashRepeatInterval = 0.3f;

	void Awake () {
		gc = GameController.gameController;
		tr = transform;
		go = gameObject;
		GetReferences();
	}

	void Start () {
		StartCoroutine(WaitToStartLater());
	}

	/// <summary>
	/// Materials are set up a frame after Start, once the owner and the spawner have set the
	/// sprite's own materials.
	/// </summary>
	IEnumerator WaitToStartLater () {
		yield return null;
		if (!didSetMaterials) {
			StartLater();
		}
	}

	void GetReferences () {
		rb = GetComponent<Rigidbody2D>();
		meshRenderer = GetComponent<MeshRenderer>();
		objectRenderer = GetComponent<Renderer>();
		objectHitbox = GetComponent<BoxCollider2D>();
		itemHitbox = GetComponent<ItemHitbox>();
		spr = GetComponent<tk2dSprite>();
		playFieldObject = GetComponentInParent<PlayfieldObject>();
		agent = playFieldObject as Agent;
		objectReal = playFieldObject as ObjectReal;
		item = playFieldObject as Item;

		if (item != null) {
			// An item's own sprite is its outline; the real item sprite is its first child.
			sprH = spr;
			realSprite = tr.childCount > 0 ? tr.GetChild(0).GetComponent<tk2dSprite>() : null;
		} else if (agent == null) {
			realSprite = spr;
			if (realSprite == null) {
				for (int i = 0; i < tr.childCount && realSprite == null; i++) {
					if (tr.GetChild(i).name != "SpriteHighlight") {
						realSprite = tr.GetChild(i).GetComponent<tk2dSprite>();
					}
				}
			}
			Transform highlightTr = tr.Find("SpriteHighlight");
			if (highlightTr == null) {
				GameObject highlightGo = new GameObject("SpriteHighlight");
				highlightGo.layer = go.layer;
				highlightTr = highlightGo.transform;
				highlightTr.SetParent(tr, false);
				highlightTr.localPosition = new Vector3(0f, 0f, -0.001f);
				highlightGo.AddComponent<MeshRenderer>();
				highlightGo.AddComponent<tk2dSprite>();
			}
			sprH = highlightTr.GetComponent<tk2dSprite>();
			sprH.color = clearColor;
		}
		if (sprH != null) {
			highlightRenderer = sprH.GetComponent<Renderer>();
		}
	}

	/// <summary>
	/// Sets up the materials the sprite switches between, once per game for each kind of sprite,
	/// and applies the current state. Must run while the sprite is set up and active.
	/// </summary>
	public void StartLater () {
		SetupMaterials();
		agentRenderers = null;
		didSetMaterials = true;
		mustRefreshColor = true;
		if (agent != null) {
			agentColorDirty = true;
		}
		SetRenderer(curRenderer);
		RefreshRenderer();
	}

	void SetupMaterials () {
		if (gc == null || gc.spawnerMain == null) {
			return;
		}
		SpawnerMain spawnerMain = gc.spawnerMain;
		if (item != null) {
			if (!spawnerMain.setItemMaterials) {
				spawnerMain.setItemMaterials = true;
				spawnerMain.itemOff = spawnerMain.itemsMaterial;
				spawnerMain.itemLightUp = MakeLightUp(spawnerMain.itemOff);
			}
			offMaterial = spawnerMain.itemOff;
			lightUpMaterial = spawnerMain.itemLightUp;
		} else if (agent == null) {
			if (!spawnerMain.setObjectRealMaterials) {
				spawnerMain.setObjectRealMaterials = true;
				spawnerMain.objectOff = spawnerMain.objectRealsMaterial;
				spawnerMain.objectLightUp = MakeLightUp(spawnerMain.objectOff);
			}
			offMaterial = spawnerMain.objectOff;
			lightUpMaterial = spawnerMain.objectLightUp;
		}
	}

	Material MakeLightUp (Material source) {
		Material lightUp = source != null ? Instantiate(source) : new Material(gc.lightUpShader);
		lightUp.shader = gc.lightUpShader;
		return lightUp;
	}

	/// <summary>
	/// The light-up twin of a material. Twins are made once and kept by the spawner, side by side
	/// in offMaterials and lightUpMaterials.
	/// </summary>
	Material GetLightUpMaterial (Material source) {
		if (source == null || gc.spawnerMain == null) {
			return null;
		}
		List<Material> offMaterials = gc.spawnerMain.offMaterials;
		List<Material> lightUpMaterials = gc.spawnerMain.lightUpMaterials;
		if (lightUpMaterials.Contains(source)) {
			return source;
		}
		int index = offMaterials.IndexOf(source);
		if (index >= 0) {
			return lightUpMaterials[index];
		}
		Material lightUp = MakeLightUp(source);
		offMaterials.Add(source);
		lightUpMaterials.Add(lightUp);
		return lightUp;
	}

	void CollectAgentRenderers () {
		agentRenderers = new List<Renderer>(GetComponentsInChildren<Renderer>(true));
	}

	/// <summary>
	/// "Off" shows the sprite plainly, "LightUp" lights it up and "Frozen" shows an agent frozen.
	/// Objects and items show the light-up on their overlay; agents swap the materials of every
	/// body part.
	/// </summary>
	public void SetRenderer (string rendererType) {
		if (!didSetMaterials && offMaterial == null) {
			SetupMaterials();
		}
		curRenderer = rendererType;
		if (agent != null) {
			if (agentRenderers == null) {
				CollectAgentRenderers();
			}
			if (rendererType == "LightUp") {
				for (int i = 0; i < agentRenderers.Count; i++) {
					Renderer myRenderer = agentRenderers[i];
					if (myRenderer == null) {
						continue;
					}
					if (!savedMaterials.ContainsKey(myRenderer)) {
						savedMaterials[myRenderer] = myRenderer.sharedMaterial;
					}
					Material lightUp = GetLightUpMaterial(savedMaterials[myRenderer]);
					if (lightUp != null) {
						myRenderer.sharedMaterial = lightUp;
					}
				}
			} else {
				RestoreAgentMaterials();
				agentColorDirty = true;
			}
		} else if (highlightRenderer != null) {
			if (rendererType == "Off") {
				if (offMaterial != null) {
					highlightRenderer.sharedMaterial = offMaterial;
				}
				sprH.color = clearColor;
				shownState = "Off";
			} else if (lightUpMaterial != null) {
				highlightRenderer.sharedMaterial = lightUpMaterial;
			}
		}
	}

	void RestoreAgentMaterials () {
		foreach (KeyValuePair<Renderer, Material> saved in savedMaterials) {
			// A renderer that someone else gave a new material since keeps it.
			if (saved.Key != null && saved.Key.sharedMaterial == GetLightUpMaterial(saved.Value)) {
				saved.Key.sharedMaterial = saved.Value;
			}
		}
		savedMaterials.Clear();
	}

	public void Flash () {
		Flash("Normal");
	}

	public void Flash (string myFlashType) {
		flashType = myFlashType;
		flashTime = myFlashType == "GhostBlaster" ? ghostBlasterFlashLength : flashLength;
		if (agent != null) {
			SetRenderer("LightUp");
		} else {
			mustRefreshColor = true;
			RefreshRenderer();
		}
	}

	/// <summary>
	/// The highlight type applies to the given player's slot, or to every slot without a player.
	/// </summary>
	public void SetHighlight (string highlightType) {
		SetHighlight(highlightType, null);
	}

	public void SetHighlight (string highlightType, Agent myAgent) {
		int first = 0;
		int last = 3;
		if (myAgent != null) {
			if (myAgent.isPlayer < 1 || myAgent.isPlayer > 4) {
				return;
			}
			first = myAgent.isPlayer - 1;
			last = first;
		}
		for (int i = first; i <= last; i++) {
			switch (highlightType) {
			case "Normal":
				curHighlight[i] = "Normal";
				break;
			case "Target":
				useWithItem2[i] = true;
				curHighlight[i] = "Target";
				break;
			case "BigHighlight":
				bigHighlight[i] = "BigHighlight";
				break;
			case "BigHighlightOff":
				bigHighlight[i] = "BigHighlightOff";
				break;
			default:
				// Unhighlighting keeps the target mark while the player is still targeting it.
				curHighlight[i] = useWithItem2[i] ? "Target" : "Off";
				break;
			}
		}
		UpdateShaders();
		RefreshRenderer();
	}

	string ShaderFor (int slot) {
		if (curHighlight[slot] == "Normal") {
			return "Normal";
		}
		if (curHighlight[slot] == "Target" || useWithItem2[slot]) {
			return "Target";
		}
		if (useWithItemB[slot]) {
			return "UseWithItemB";
		}
		if (useWithItem[slot]) {
			return "UseWithItem";
		}
		return "Off";
	}

	/// <summary>
	/// Works each slot's shader out from its highlight and flags. Target marks end when the
	/// player stops targeting this. Returns whether any slot changed.
	/// </summary>
	bool UpdateShaders () {
		bool changed = false;
		for (int i = 0; i < 4; i++) {
			if (!useWithItem2[i]) {
				if (curHighlight[i] == "Target") {
					curHighlight[i] = "Off";
				}
				if (bigHighlight[i] == "BigHighlight") {
					bigHighlight[i] = "BigHighlightOff";
				}
			}
			string shader = ShaderFor(i);
			if (curShader[i] != shader) {
				curShader[i] = shader;
				changed = true;
			}
		}
		return changed;
	}

	/// <summary>
	/// The state shown, strongest first: a flash, a big target highlight, the interaction
	/// highlight, a target mark, the use-with-item glows, then danger.
	/// </summary>
	string ShownStateNow () {
		if (flashTime > 0f) {
			return flashType == "GhostBlaster" ? "FlashGhostBlaster" : "Flash";
		}
		for (int i = 0; i < 4; i++) {
			if (bigHighlight[i] == "BigHighlight") {
				return "BigHighlight";
			}
		}
		for (int j = 0; j < shaderOrder.Length; j++) {
			for (int i = 0; i < 4; i++) {
				if (curShader[i] == shaderOrder[j]) {
					return shaderOrder[j];
				}
			}
		}
		if (dangerous) {
			return "Dangerous";
		}
		return "Off";
	}

	Color ColorFor (string state) {
		switch (state) {
		case "Flash":
			return gc.flashColor;
		case "FlashGhostBlaster":
			return new Color32(120, 255, 200, 254);
		case "BigHighlight":
			return gc.flashColor;
		case "Normal":
			return gc.lightUpColor;
		case "Target":
			return new Color32(110, 40, 40, 255);
		case "UseWithItemB":
			return new Color32(40, 75, 100, 255);
		case "UseWithItem":
			return new Color32(50, 50, 50, 255);
		case "Dangerous":
			return new Color32(120, 0, 0, 255);
		}
		return clearColor;
	}

	/// <summary>
	/// Applies the current state to the renderers. The overlay's colour and material are not
	/// redone while the shown state is unchanged, unless mustRefreshColor asks for it.
	/// </summary>
	public void RefreshRenderer () {
		if (agent != null) {
			if (flashTime > 0f) {
				SetRenderer("LightUp");
			} else if (curRenderer == "LightUp") {
				SetRenderer(frozen ? "Frozen" : "Off");
			} else {
				SetRenderer(curRenderer);
			}
			mustRefreshColor = false;
			return;
		}
		if (sprH == null) {
			return;
		}
		string state = ShownStateNow();
		if (state != "Off" && realSprite != null && realSprite != sprH) {
			// A shown overlay copies whatever the sprite shows now, as after a sprite change.
			sprH.SetSprite(realSprite.Collection, realSprite.spriteId);
			sprH.scale = realSprite.scale;
		}
		if (state == shownState && !mustRefreshColor) {
			return;
		}
		if (state == "Off") {
			SetRenderer("Off");
		} else {
			SetRenderer("LightUp");
			sprH.color = ColorFor(state);
		}
		shownState = state;
		mustRefreshColor = false;
	}

	/// <summary>
	/// Called each frame while the sprite is on camera: recolours an agent, runs flashes and
	/// shows the highlight states.
	/// </summary>
	public void LateUpdateObjectSprite () {
		if (!didSetMaterials) {
			StartLater();
		}
		if (spriteRendererDirty) {
			spriteRendererDirty = false;
			if (agent != null) {
				RestoreAgentMaterials();
				CollectAgentRenderers();
				SetRenderer(curRenderer);
				agentColorDirty = true;
			}
		}
		bool refresh = UpdateShaders();
		if (flashTime > 0f) {
			flashTime -= Time.deltaTime;
			if (flashTime <= 0f) {
				flashTime = 0f;
				if (agent != null) {
					SetRenderer(frozen ? "Frozen" : "Off");
				}
				refresh = true;
			}
		}
		if (flashingRepeatedly) {
			flashRepeatTimer += Time.deltaTime;
			if (flashRepeatTimer >= flashRepeatInterval) {
				flashRepeatTimer = 0f;
				Flash();
			}
		} else {
			flashRepeatTimer = 0f;
		}
		if (frozen && curRenderer != "Frozen" && flashTime <= 0f) {
			SetRenderer("Frozen");
		}
		if (refresh || mustRefreshColor || (agent == null && ShownStateNow() != shownState)) {
			RefreshRenderer();
		}
		if (agentColorDirty && agent != null) {
			agentColorDirty = false;
			ApplyAgentColor();
		}
	}

	/// <summary>
	/// Tints every body part by the agent's state. Each part keeps its own colour (skin, hair,
	/// clothes) underneath; a colour set on a part since the last tint becomes its new own colour.
	/// </summary>
	void ApplyAgentColor () {
		Color tint = Color.white;
		if (curRenderer == "Frozen") {
			tint *= (Color)gc.frozenColor;
		}
		if (burnt) {
			tint *= (Color)gc.burntColor;
		}
		if (agent.ghost) {
			tint.a *= 0.5f;
		}
		if (agent.invisible || agent.rogueVisionInvisible) {
			// Players still see themselves faintly; anyone else is hidden.
			tint.a *= agent.isPlayer > 0 ? 0.4f : 0f;
		}
		tk2dBaseSprite[] sprites = GetComponentsInChildren<tk2dBaseSprite>(true);
		for (int i = 0; i < sprites.Length; i++) {
			tk2dBaseSprite sprite = sprites[i];
			Color applied;
			if (!appliedColors.TryGetValue(sprite, out applied) || sprite.color != applied) {
				baseColors[sprite] = sprite.color;
			}
			Color newColor = baseColors[sprite] * tint;
			sprite.color = newColor;
			appliedColors[sprite] = newColor;
		}
	}

	int SlotOf (Agent myAgent) {
		if (myAgent == null || myAgent.isPlayer < 1 || myAgent.isPlayer > 4) {
			return -1;
		}
		return myAgent.isPlayer - 1;
	}

	bool Targeting (Agent myAgent, int slot) {
		return useWithItem2[slot] && myAgent.mainGUI != null && myAgent.mainGUI.showingTarget;
	}

	/// <summary>
	/// The mouse or a player's target box is over this object or item: a target the player is
	/// choosing between gets the big highlight.
	/// </summary>
	public void MouseOrTargetOver (Agent myAgent) {
		int slot = SlotOf(myAgent);
		if (slot < 0) {
			return;
		}
		if (Targeting(myAgent, slot) && bigHighlight[slot] != "BigHighlight") {
			SetHighlight("BigHighlight", myAgent);
		}
	}

	/// <summary>
	/// The big highlight stays while the player's target box is still over this.
	/// </summary>
	public void MouseOrTargetExit (Agent myAgent) {
		int slot = SlotOf(myAgent);
		if (slot < 0) {
			return;
		}
		if (!targetOver[slot] && bigHighlight[slot] != "BigHighlightOff") {
			SetHighlight("BigHighlightOff", myAgent);
		}
		HideObjectInfo(slot);
	}

	/// <summary>
	/// The mouse (player 1, without a player given) or a target box is over this agent: a
	/// target gets the big highlight, anyone else shows its name label.
	/// </summary>
	public void MouseOverAgent () {
		MouseOverAgent(null);
	}

	public void MouseOverAgent (Agent myAgent) {
		if (myAgent == null) {
			myAgent = gc.playerAgent;
		}
		int slot = SlotOf(myAgent);
		if (slot < 0 || agent == null || agent == myAgent || agent.objectAgent) {
			return;
		}
		if (Targeting(myAgent, slot)) {
			if (bigHighlight[slot] != "BigHighlight") {
				SetHighlight("BigHighlight", myAgent);
			}
		} else {
			ShowObjectInfo(myAgent, slot);
		}
	}

	public void MouseExitAgent () {
		MouseExitAgent(null);
	}

	public void MouseExitAgent (Agent myAgent) {
		if (myAgent == null) {
			myAgent = gc.playerAgent;
		}
		int slot = SlotOf(myAgent);
		if (slot < 0) {
			return;
		}
		if (!targetOver[slot] && bigHighlight[slot] != "BigHighlightOff") {
			SetHighlight("BigHighlightOff", myAgent);
		}
		HideObjectInfo(slot);
	}

	/// <summary>
	/// A click or touch on an agent shows its name label to player 1.
	/// </summary>
	public void MouseDownAgent () {
		int slot = SlotOf(gc.playerAgent);
		if (slot < 0 || agent == null || agent == gc.playerAgent || agent.objectAgent) {
			return;
		}
		ShowObjectInfo(gc.playerAgent, slot);
	}

	/// <summary>
	/// A click or touch on an object shows its name label to player 1. Items have no label.
	/// </summary>
	public void OnMouseDown () {
		int slot = SlotOf(gc.playerAgent);
		if (slot < 0 || objectReal == null || objectReal.notRealObject || objectReal.destroyed || !objectReal.mouseable) {
			return;
		}
		ShowObjectInfo(gc.playerAgent, slot);
	}

	void ShowObjectInfo (Agent myAgent, int slot) {
		if (playFieldObject == null || playFieldObject.objectInfo == null) {
			return;
		}
		ObjectInfo info = playFieldObject.objectInfo[slot];
		if (info == null) {
			if (agent != null && (agent.dead || ((agent.invisible || agent.rogueVisionInvisible) && agent.isPlayer == 0))) {
				return;
			}
			info = gc.spawnerMain.SpawnObjectInfo(playFieldObject, myAgent);
			hoverInfo[slot] = info;
		}
		if (info == hoverInfo[slot]) {
			info.isActive = true;
		}
	}

	/// <summary>
	/// Only a label this sprite showed fades; labels shown for every agent at once stay.
	/// </summary>
	void HideObjectInfo (int slot) {
		ObjectInfo info = hoverInfo[slot];
		hoverInfo[slot] = null;
		if (info != null && playFieldObject != null && playFieldObject.objectInfo != null && playFieldObject.objectInfo[slot] == info) {
			info.isActive = false;
		}
	}

	/// <summary>
	/// A pooled sprite coming back: its owner may have changed, and its state starts fresh.
	/// </summary>
	public void RecycleAwake () {
		gc = GameController.gameController;
		GetReferences();
		RevertAllVars();
	}

	public void RecycleStart () {
		StartLater();
	}

	/// <summary>
	/// Clears every highlight, flag and flash and shows the sprite plainly again.
	/// </summary>
	public void RevertAllVars () {
		for (int i = 0; i < 4; i++) {
			curShader[i] = "Off";
			curHighlight[i] = "Off";
			bigHighlight[i] = "BigHighlightOff";
			useWithItem[i] = false;
			useWithItemB[i] = false;
			useWithItem2[i] = false;
			targetOver[i] = false;
			HideObjectInfo(i);
		}
		flashingRepeatedly = false;
		flashTime = 0f;
		flashRepeatTimer = 0f;
		flashType = "Normal";
		dangerous = false;
		burnt = false;
		frozen = false;
		spriteRendererDirty = false;
		mustRefreshColor = true;
		SetRenderer("Off");
		RefreshRenderer();
		if (agent != null) {
			agentColorDirty = true;
		}
	}
}
