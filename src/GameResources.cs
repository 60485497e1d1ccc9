using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shared art: sprite sheets and prefabs set on the GameResources prefab, and dictionaries by
/// name built from them by SetupDics. Kept as one object across scene loads.
/// </summary>
public class GameResources : MonoBehaviour
{
	public static GameResources gameResources;

	public GameController gc;

	// Indexed sets, in the order the prefab lists them.
	public Sprite[] gui = new Sprite[0];
	public Sprite[] gamepadButtons = new Sprite[0];
	public Sprite[] gamepadCursors = new Sprite[0];
	public Sprite[] minimapImages = new Sprite[0];
	public Sprite[] stateIndicators = new Sprite[0];
	public Texture2D[] mouseCursors = new Texture2D[0];

	// Named sets, turned into the dictionaries below.
	public Sprite[] itemSprites = new Sprite[0];
	public Sprite[] objectSprites = new Sprite[0];
	public Sprite[] hairSprites = new Sprite[0];
	public Sprite[] facialHairSprites = new Sprite[0];
	public Sprite[] headSprites = new Sprite[0];
	public Sprite[] eyesSprites = new Sprite[0];
	public Sprite[] bodySprites = new Sprite[0];
	public Sprite[] bodyGSprites = new Sprite[0];
	public Sprite[] headPiecesSprites = new Sprite[0];
	public GameObject[] objectPrefabs = new GameObject[0];

	public Dictionary<string, Sprite> itemDic = new Dictionary<string, Sprite>();
	public Dictionary<string, Sprite> objectDic = new Dictionary<string, Sprite>();
	public Dictionary<string, Sprite> hairDic = new Dictionary<string, Sprite>();
	public Dictionary<string, Sprite> facialHairDic = new Dictionary<string, Sprite>();
	public Dictionary<string, Sprite> headDic = new Dictionary<string, Sprite>();
	public Dictionary<string, Sprite> eyesDic = new Dictionary<string, Sprite>();
	public Dictionary<string, Sprite> bodyDic = new Dictionary<string, Sprite>();
	public Dictionary<string, Sprite> bodyGDic = new Dictionary<string, Sprite>();
	public Dictionary<string, Sprite> headPiecesDic = new Dictionary<string, Sprite>();
	public Dictionary<string, GameObject> objectPrefabDic = new Dictionary<string, GameObject>();

	public void RealAwake()
	{
	}

	public void SetupDics()
	{
	}
}
