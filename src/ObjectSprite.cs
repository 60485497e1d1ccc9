using UnityEngine;
using System.Collections;

public class ObjectSprite : MonoBehaviour {
	public GameController gc;
	public Transform tr;
	public GameObject go;
	public Rigidbody2D rb;
	public Agent agent;
	public ObjectReal objectReal;
	public Item item;
	public PlayfieldObject playFieldObject;
	public tk2dSprite sprH;
	public MeshRenderer meshRenderer;
	public Renderer objectRenderer;
	public BoxCollider2D objectHitbox;
	public ItemHitbox itemHitbox;
	public ObjectMouseBox objectMouseBox;
	public bool hasObjectMouseBox;
	public Color clearColor = new Color(1f, 1f, 1f, 0f);

	public string[] curShader = new string[] { "Off", "Off", "Off", "Off" };
	public string[] curHighlight = new string[] { "Off", "Off", "Off", "Off" };
	public string[] bigHighlight = new string[] { "BigHighlightOff", "BigHighlightOff", "BigHighlightOff", "BigHighlightOff" };
	public bool[] useWithItem = new bool[4];
	public bool[] useWithItemB = new bool[4];
	public bool[] useWithItem2 = new bool[4];
	public bool[] targetOver = new bool[4];

	public bool flashingRepeatedly;
	public float flashTime;
	public bool agentColorDirty;
	public bool spriteRendererDirty;
	public bool mustRefreshColor;
	public bool dangerous;
	public bool burnt;
	public bool frozen;
	public bool didSetMaterials;

	public void SetHighlight(string highlightType, Agent myAgent = null) { }
	public void RefreshRenderer() { }
	public void SetRenderer(string rendererType) { }
	public void Flash(string flashType = "Normal") { }
	public void LateUpdateObjectSprite() { }
	public void MouseOrTargetOver(Agent myAgent) { }
	public void MouseOrTargetExit(Agent myAgent) { }
	public void MouseOverAgent(Agent myAgent = null) { }
	public void MouseExitAgent(Agent myAgent = null) { }
	public void MouseDownAgent() { }
	public void OnMouseDown() { }
	public void RecycleAwake() { }
	public void RecycleStart() { }
	public void StartLater() { }
	public void RevertAllVars() { }
}
