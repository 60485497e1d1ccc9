using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shared art: sprite sets and object prefabs set on the GameResources prefab, and
/// dictionaries by name that SetupDics builds from them. Kept as one object across scene loads.
/// Art that the prefab does not hold is answered with a blank placeholder (Resources.Load), so a
/// missing sprite shows as nothing rather than stopping the game.
/// </summary>
public class GameResources : MonoBehaviour
{
	public static GameResources gameResources;

	public GameController gc;

	// Indexed sets, in the order the prefab lists them (the game reads fixed slots of these).
	public Sprite[] gui = new Sprite[0];
	public Sprite[] gamepadButtons = new Sprite[0];
	public Sprite[] gamepadCursors = new Sprite[0];
	public Sprite[] minimapImages = new Sprite[0];
	public Sprite[] stateIndicators = new Sprite[0];
	public Texture2D[] mouseCursors = new Texture2D[0];

	// Named sets, turned into the dictionaries below by their names.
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

	public SpriteDic itemDic = new SpriteDic("Items");
	public SpriteDic objectDic = new SpriteDic("Objects");
	public SpriteDic hairDic = new SpriteDic("Hair");
	public SpriteDic facialHairDic = new SpriteDic("FacialHair");
	public SpriteDic headDic = new SpriteDic("Heads");
	public SpriteDic eyesDic = new SpriteDic("Eyes");
	public SpriteDic bodyDic = new SpriteDic("Bodies");
	public SpriteDic bodyGDic = new SpriteDic("BodiesG");
	public SpriteDic headPiecesDic = new SpriteDic("HeadPieces");
	public Dictionary<string, GameObject> objectPrefabDic = new Dictionary<string, GameObject>();

	// The highest slot the game reads in each indexed set, plus one.
	private const int guiSlots = 53;
	private const int gamepadButtonSlots = 38;
	private const int gamepadCursorSlots = 3;
	private const int minimapImageSlots = 16;
	private const int stateIndicatorSlots = 10;
	private const int mouseCursorSlots = 4;

	/// <summary>
	/// Keeps a single instance across scene loads (a later copy destroys itself) and makes sure
	/// every slot the game reads exists.
	/// </summary>
	public void RealAwake()
	{
		if (gameResources != null && gameResources != this)
		{
			Destroy(gameObject);
			return;
		}
		gameResources = this;
		DontDestroyOnLoad(gameObject);

		gui = FillSlots(gui, guiSlots, "GUI");
		gamepadButtons = FillSlots(gamepadButtons, gamepadButtonSlots, "GamepadButtons");
		gamepadCursors = FillSlots(gamepadCursors, gamepadCursorSlots, "GamepadCursors");
		minimapImages = FillSlots(minimapImages, minimapImageSlots, "MinimapImages");
		stateIndicators = FillSlots(stateIndicators, stateIndicatorSlots, "StateIndicators");
		mouseCursors = FillSlots(mouseCursors, mouseCursorSlots, "MouseCursors");
	}

	/// <summary>
	/// (Re)builds the name dictionaries from the sets the prefab holds. Run on every scene load.
	/// </summary>
	public void SetupDics()
	{
		AddSprites(itemDic, itemSprites);
		AddSprites(objectDic, objectSprites);
		AddSprites(hairDic, hairSprites);
		AddSprites(facialHairDic, facialHairSprites);
		AddSprites(headDic, headSprites);
		AddSprites(eyesDic, eyesSprites);
		AddSprites(bodyDic, bodySprites);
		AddSprites(bodyGDic, bodyGSprites);
		AddSprites(headPiecesDic, headPiecesSprites);

		objectPrefabDic.Clear();
		for (int i = 0; i < objectPrefabs.Length; i++)
		{
			if (objectPrefabs[i] != null)
			{
				objectPrefabDic[objectPrefabs[i].name] = objectPrefabs[i];
			}
		}
	}

	private static void AddSprites(SpriteDic dic, Sprite[] sprites)
	{
		dic.Clear();
		for (int i = 0; i < sprites.Length; i++)
		{
			if (sprites[i] != null)
			{
				dic[sprites[i].name] = sprites[i];
			}
		}
	}

	private static T[] FillSlots<T>(T[] set, int slots, string folder) where T : Object
	{
		if (set == null)
		{
			set = new T[0];
		}
		if (set.Length >= slots)
		{
			return set;
		}
		T[] bigger = new T[slots];
		for (int i = 0; i < slots; i++)
		{
			if (i < set.Length && set[i] != null)
			{
				bigger[i] = set[i];
			}
			else
			{
				bigger[i] = Resources.Load<T>(folder + "/" + folder + i);
			}
		}
		return bigger;
	}

	/// <summary>
	/// Sprites by name. A name the prefab has no sprite for is answered with a blank placeholder of
	/// that name, kept for later lookups.
	/// </summary>
	public class SpriteDic : Dictionary<string, Sprite>
	{
		private readonly string folder;

		public SpriteDic(string folder)
		{
			this.folder = folder;
		}

		public new Sprite this[string key]
		{
			get
			{
				Sprite found;
				if (!TryGetValue(key, out found) || found == null)
				{
					found = Resources.Load<Sprite>(folder + "/" + key);
					base[key] = found;
				}
				return found;
			}
			set
			{
				base[key] = value;
			}
		}
	}
}
