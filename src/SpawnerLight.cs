/*
 * Turns a named light request into a coloured light object in the level, but only for the server
 * player and only when the lighting type is "Full" or "Med". Awake fills a fixed set of RGBA
 * colours, and on non-server players it marks the spawner spawned and removes it once level setup
 * has moved far enough. spawn creates the light prefab at the spawner's x and y, parents it under
 * the lights nest and adds it to the ambient light list. It then copies the spawner's chunk, the
 * light's position and size onto it, picks a colour from the name, and destroys the spawner.
 */
using System.Collections;
using System.Collections.Generic;
using Light2D;
using UnityEngine;

public class SpawnerLight : Spawner
{
    /// <summary>
    /// A value of 0 counts as unset: spawn replaces it with 2 and writes that back into this field,
    /// so later reads also see 2.
    /// </summary>
    public int lightSize;
    Color32 defaultColor;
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

    protected override void Awake()
    {
        base.Awake();

        spawnerType = "Light";
        // Color32 channels are bytes from 0 to 255, and the fourth is alpha, so 105 here is about
        // 41% opacity (105 / 255).
        defaultColor  = new Color32(161, 161, 161, 105);
        labColor  = new Color32(0, 213, 255, 105);
        labColor  = new Color32(0, 213, 255, 64);
        labColor  = new Color32(64, 224, 255, 180);
        homeColor  = new Color32(129, 67, 0, 149);
        homeColor  = new Color32(227, 163, 23, 149);
        homeColor  = new Color32(199, 174, 120, 60);
        homeColor  = new Color32(199, 174, 120, 160);

        whiteColor  = new Color32(255, 255, 255, 120);
        redColor  = new Color32(159, 0, 0, 200);
        pinkColor  = new Color32(159, 0, 148, 200);
        pinkWhiteColor  = new Color32(208, 163, 255, 120);
        purpleColor  = new Color32(111, 0, 159, 200);
        blueColor  = new Color32(62, 62, 255, 200);
        cyanColor  = new Color32(0, 113, 159, 200);
        greenColor  = new Color32(0, 159, 60, 200);
        cyanGreenColor  = new Color32(0, 180, 143, 200);
        poolColor  = new Color32(0, 213, 255, 85);

        zooColor  = new Color32(0, 255, 181, 85);
        lightBlueColor = new Color32(124, 151, 189, 180);
        homeColorUptown  = new Color32(205, 173, 219, 85);
        fireStationColor = new Color32(125, 87, 248, 111);

        // Non-server players never build lights from this spawner; they flag it as spawned and
        // hand its removal to the coroutine rather than destroying it at once.
        if (!gc.serverPlayer)
        {
            spawned = true;
            StartCoroutine(WaitToDestroy());
        }
    }

    IEnumerator WaitToDestroy()
    {
        // Polls once per frame; if startedSetupMore never becomes true, the spawner object stays
        // alive.
        while (!gc.loadLevel.startedSetupMore)
        {
            yield return null;
        }

        GameObject.Destroy(gameObject);
    }

    public override void spawn(string lightRealName)
    {
        // Keeps the spawner's x and y but puts the light at z -0.5.
        Vector3 newPosition = new Vector3(transform.position.x, transform.position.y, -0.5f);
        GameObject newLight = null;
        // For any other lighting type the method returns before creating anything, so spawned is
        // left as it was and the spawner is not destroyed.
        if (gc.lightingType == "Full" || gc.lightingType == "Med")
        {
            newLight = (GameObject)Instantiate(gc.spawnerMain.lightReal2Prefab, newPosition, Quaternion.Euler(0, 0, 0));
        }
        else
        {
            return;
        }

        LightReal lightReal = newLight.GetComponent<LightReal>();
        // The name joins the request with the light's ID, e.g. "RedLight" and ID 7 give "RedLight
        // (7)".
        newLight.name = lightRealName + " (" + lightReal.lightRealID + ")";
        // SetParent with one argument keeps the world position, so curPosition below still equals
        // newPosition.
        lightReal.transform.SetParent(gc.lightsNest.transform);
        lightReal.startingChunk = startingChunk;
        gc.lightRealsAmbientList.Add(lightReal);
        lightReal.curPosition = lightReal.transform.position;
        lightReal.curPosX = lightReal.curPosition.x;
        lightReal.curPosY = lightReal.curPosition.y;

        // The light object is never parented under the spawner, so destroying the spawner at the
        // end leaves the light in place.
        if (gc.lightingType == "Full" || gc.lightingType == "Med")
        {
            LightSprite lS = newLight.GetComponentInChildren<LightSprite>();
            // An unset size of 0 becomes 2 before being copied onto the light.
            if (lightSize == 0)
            {
                lightSize = 2;
            }

            lightReal.lightSize = lightSize;
            // A null name skips colouring, and a name matching no case leaves the light with
            // whatever colour the prefab carries.
            if (lightRealName != null)
            {
                switch (lightRealName)
                {
                    case "DefaultLight":
                        lightReal.lightReal2Color = defaultColor;
                        break;

                    case "RedLight":
                        lightReal.lightReal2Color = redColor;
                        break;

                    case "WhiteLight":
                        lightReal.lightReal2Color = whiteColor;
                        break;

                    case "PinkLight":
                        lightReal.lightReal2Color = pinkColor;
                        break;

                    case "PinkWhiteLight":
                        lightReal.lightReal2Color = pinkWhiteColor;
                        break;

                    case "BlueLight":
                        lightReal.lightReal2Color = blueColor;
                        break;

                    case "PurpleLight":
                        lightReal.lightReal2Color = purpleColor;
                        break;

                    case "CyanLight":
                        lightReal.lightReal2Color = cyanColor;
                        break;

                    case "GreenLight":
                        lightReal.lightReal2Color = greenColor;
                        break;

                    case "CyanGreenLight":
                        lightReal.lightReal2Color = cyanGreenColor;
                        break;

                    case "LabLight":
                        lightReal.lightReal2Color = labColor;
                        break;

                    case "HomeLight":
                        // Level themes 4 and 5 use the uptown home colour; every other theme uses
                        // homeColor, which ends up as (199, 174, 120, 160) after the assignments
                        // in Awake.
                        if (gc.levelTheme == 4 || gc.levelTheme == 5)
                        {
                            lightReal.lightReal2Color = homeColorUptown;
                        }
                        else
                        {
                            lightReal.lightReal2Color = homeColor;
                        }

                        break;

                    case "KitchenLight":
                        lightReal.lightReal2Color = whiteColor;
                        break;

                    case "OfficeLight":
                        // Unlike the other cases, this one writes to the Color of the LightSprite
                        // found among the light's children, leaving lightReal2Color untouched.
                        lS.Color = whiteColor;
                        break;

                    case "HospitalLight":
                        lightReal.lightReal2Color = whiteColor;
                        break;

                    case "BankLight":
                        lightReal.lightReal2Color = whiteColor;
                        break;

                    case "GraveyardLight":
                        lightReal.lightReal2Color = cyanColor;
                        break;

                    case "FarmLight":
                        lightReal.lightReal2Color = homeColor;
                        // Besides the colour, the farm light also swaps the sprite of fancyLight
                        // for pointLightSpecial.
                        lightReal.fancyLight.Sprite = lightReal.pointLightSpecial;
                        break;

                    case "PoolLight":
                        lightReal.lightReal2Color = poolColor;
                        break;

                    case "ZooLight":
                        lightReal.lightReal2Color = zooColor;
                        break;

                    case "PrivateClubLight":
                        lightReal.lightReal2Color = homeColor;
                        break;

                    case "LightBlueLight":
                        lightReal.lightReal2Color = lightBlueColor;

                        break;

                    case "FireStationLight":
                        lightReal.lightReal2Color = fireStationColor;

                        break;
                }
            }
        }

        // Reached only on the "Full" or "Med" path, after the light is registered and coloured.
        spawned = true;
        GameObject.Destroy(gameObject);
    }
}
