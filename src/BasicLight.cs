/*
 * Spawns ambient light objects for the level and tints each one according to the light name it is
 * given. GetInfo must run before Spawn: it caches the GameController and sibling components from
 * the script object and fills in every color, and Spawn reads gc immediately, so calling it first
 * would throw on the null reference. Only the server player creates lights, and only when lighting
 * is set to Full or Med. Each new light is parented under gc.lightsNest and added to
 * gc.lightRealsAmbientList. The spawner is then flagged as spawned.
 */
using UnityEngine;
using UnityEngine.Networking;

public class BasicLight : MonoBehaviour
{
    //Found in Game Controller
    GameController gc;
    GameResources gr;
    /// <summary>
    /// These public references are overwritten by GetInfo with the components found on
    /// gc.scriptObject, so values set elsewhere do not survive that call.
    /// </summary>
    public RandomSelection rnd;
    public GameObject chunkPrefab;
    public LoadLevel loadLevel;
    public TileInfo tileInfo;
    public tk2dTileMap tilemapWalls;

    //Light colors
    Color32 defaultColor;
    /// <summary>
    /// Each color stays all zero, which is transparent black, until GetInfo assigns it.
    /// </summary>
    Color32 labColor;
    Color32 homeColor;
    Color32 whiteColor;
    Color32 redColor;
    Color32 pinkColor;
    Color32 pinkWhiteColor;
    Color32 purpleColor;
    Color32 blueColor;
    Color32 cyanColor;
    Color32 greenColor;
    Color32 cyanGreenColor;
    Color32 poolColor;
    Color32 zooColor;
    Color32 lightBlueColor;
    Color32 homeColorUptown;
    Color32 fireStationColor;

    /// <summary>
    /// Caches shared references and builds the color palette. tilemapWalls comes from the TileInfo
    /// found here, so TileInfo must already be on the script object.
    /// </summary>
    public void GetInfo()
    {
        gc = GameController.gameController;
        gr = gc.gameResources;
        rnd = gc.scriptObject.GetComponent<RandomSelection>();
        loadLevel = gc.scriptObject.GetComponent<LoadLevel>();
        tileInfo = gc.scriptObject.GetComponent<TileInfo>();
        tilemapWalls = tileInfo.tilemapWalls;

        // The fourth component is alpha on a 0–255 scale, so 105 gives roughly 41% opacity and 200
        // roughly 78%.
        defaultColor = new Color32(161, 161, 161, 105); //DEFAULT
        labColor = new Color32(64, 224, 255, 180); //LAB
        homeColor = new Color32(199, 174, 120, 160); //HOME
        whiteColor = new Color32(255, 255, 255, 120); //WHITE 255 255 255
        redColor = new Color32(159, 0, 0, 200); //RED 159 0 0
        pinkColor = new Color32(159, 0, 148, 200); //PINK 159 0 148
        pinkWhiteColor = new Color32(208, 163, 255, 120); //PINK WHITE 208 163 255
        purpleColor = new Color32(111, 0, 159, 200); //PURPLE 111 0 159
        blueColor = new Color32(62, 62, 255, 200); //BLUE 62 62 255
        cyanColor = new Color32(0, 113, 159, 200); //CYAN 0 113 159
        greenColor = new Color32(0, 159, 60, 200); //GREEN 0 159 60
        cyanGreenColor = new Color32(0, 180, 143, 200); //CYAN GREEN 0 180 143
        poolColor = new Color32(0, 213, 255, 85); //POOL 0 213 255
        zooColor = new Color32(0, 255, 181, 85); //ZOO 0 255 181
        lightBlueColor = new Color32(124, 151, 189, 180); //HOSPITAL
        homeColorUptown = new Color32(205, 173, 219, 85); //HOME UPTOWN
        fireStationColor = new Color32(125, 87, 248, 111); //FIRESTATION 125 87 248
    }

    /// <summary>
    /// Creates one light at myPos for the given spawner, taking its starting chunk and size from
    /// that spawner. The myScale argument is not read here.
    /// </summary>
    public void Spawn(SpawnerBasic spawner, string lightRealName, Vector2 myPos, Vector2 myScale)
    {
        // Non-server players mark the spawner as done so it does not try again, but they create no
        // light locally.
        if (gc.serverPlayer == false)
        {
            spawner.spawned = true;
            return; //DO NOT SPAWN IF IT IS NOT SERVER
        }

        //Spawn our basic light real 2D
        Vector3 location = new Vector3(myPos.x, myPos.y, -0.5f); //Z offset of ground is -1.0f, but lowered to -0.5f to account for tallObjects at -0.75f
        GameObject go = null;
        if (gc.lightingType == "Full" || gc.lightingType == "Med")
        {
            go = Instantiate(gc.spawnerMain.lightReal2Prefab, location, Quaternion.Euler(0f, 0f, 0f)) as GameObject;
        }
        else
        {
            // In this branch spawner.spawned is left unchanged, unlike the non-server case above.
            return; //DO NOT SPAWN A LIGHT if lighting mode is low
        }
        LightReal lr = go.GetComponent<LightReal>();
        // The name gets the light's ID appended, for example "RedLight (7)". A null name yields
        // just " (7)".
        go.name = lightRealName + " (" + lr.lightRealID + ")"; //Adding ID to name for easier debug
        lr.transform.SetParent(gc.lightsNest.transform); //Parent the new object        

        //Do Chunk Stuff
        lr.startingChunk = spawner.startingChunk; //Tell the light what chunk it started in
        // Registering the light in the global list is what makes other code aware of it as an
        // active ambient light.
        gc.lightRealsAmbientList.Add(lr); //Add this LightReal to global list of active ones    

        //Record the starting position
        lr.curPosition = lr.transform.position;
        lr.curPosX = lr.curPosition.x;
        lr.curPosY = lr.curPosition.y;

        //Determine color        
        if (gc.lightingType == "Full" || gc.lightingType == "Med")
        {
            Light2D.LightSprite fancyLight = lr.GetComponentInChildren<Light2D.LightSprite>();

            if (spawner.lightSize == 0) //If we did not have the size spawner, default size to 2
            {
                // Writing the default back to the spawner means it reports 2 from now on. For
                // example, a spawner with size 0 produces a light of size 2.
                spawner.lightSize = 2;
            }
            lr.lightSize = spawner.lightSize;

            // A null name skips coloring entirely. Names not listed in the switch have no default
            // case, so they keep whatever lightReal2Color the prefab already had.
            if (lightRealName != null)
            {
                switch (lightRealName)
                {
                    case "DefaultLight": { lr.lightReal2Color = defaultColor; break; }
                    case "RedLight": { lr.lightReal2Color = redColor; break; }
                    case "WhiteLight": { lr.lightReal2Color = whiteColor; break; }
                    case "PinkLight": { lr.lightReal2Color = pinkColor; break; }
                    case "PinkWhiteLight": { lr.lightReal2Color = pinkWhiteColor; break; }
                    case "BlueLight": { lr.lightReal2Color = blueColor; break; }
                    case "PurpleLight": { lr.lightReal2Color = purpleColor; break; }
                    case "CyanLight": { lr.lightReal2Color = cyanColor; break; }
                    case "GreenLight": { lr.lightReal2Color = greenColor; break; }
                    case "CyanGreenLight": { lr.lightReal2Color = cyanGreenColor; break; }

                    case "LabLight":
                        {
                            lr.lightReal2Color = labColor;
                            break;
                        }
                    case "HomeLight":
                        {
                            // Level themes 4 and 5 use the uptown home tint instead of the regular
                            // home color.
                            if (gc.levelTheme == 4 || gc.levelTheme == 5)
                            {
                                lr.lightReal2Color = homeColorUptown;
                            }
                            else
                            {
                                lr.lightReal2Color = homeColor;
                            }
                            break;
                        }
                    case "KitchenLight":
                        {
                            lr.lightReal2Color = whiteColor;
                            break;
                        }
                    case "OfficeLight":
                        {
                            // OfficeLight sets the color on the LightSprite child found by
                            // GetComponentInChildren, not on lr.lightReal2Color.
                            fancyLight.Color = whiteColor;
                            break;
                        }
                    case "HospitalLight":
                        {
                            lr.lightReal2Color = whiteColor;
                            break;
                        }
                    case "BankLight":
                        {
                            lr.lightReal2Color = whiteColor;
                            break;
                        }
                    case "GraveyardLight":
                        {
                            lr.lightReal2Color = cyanColor;
                            break;
                        }
                    case "FarmLight":
                        {
                            lr.lightReal2Color = homeColor;
                            // The farm light also swaps its sprite to the LightReal's
                            // pointLightSpecial.
                            lr.fancyLight.Sprite = lr.pointLightSpecial;
                            break;
                        }
                    case "PoolLight":
                        {
                            lr.lightReal2Color = poolColor;
                            break;
                        }
                    case "ZooLight":
                        {
                            lr.lightReal2Color = zooColor;
                            break;
                        }
                    case "PrivateClubLight":
                        {
                            lr.lightReal2Color = homeColor;
                            break;
                        }
                    case "LightBlueLight":
                        {
                            lr.lightReal2Color = lightBlueColor;
                            break;
                        }
                    case "FireStationLight":
                        {
                            lr.lightReal2Color = fireStationColor;
                            break;
                        }

                }
            }
        }

        // This is reached on every server spawn in Full or Med mode, whatever the light name.
        spawner.spawned = true; //Don't respawn
    }
}
