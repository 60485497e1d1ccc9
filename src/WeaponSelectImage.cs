/*
 * Runs one slot of a cyclic weapon selector drawn above an agent. Each instance waits until the
 * controller reports game events started, then registers in gc.weaponSelectImageList, takes its
 * index from its GameObject name and a starting slot in -4..4. SelectUp and SelectDown rotate the
 * slot and restart a countdown, possibly slowing game time. The update methods are not Unity
 * messages, so they run only when other code calls them; they slide the image toward its slot,
 * fade it by distance and show item counts. Only the index-0 instance places the shared parent,
 * runs the countdown and fades the whole selector.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WeaponSelectImage : MonoBehaviour, System.IComparable<WeaponSelectImage>
{
    public GameController gc;
    public Transform tr;
    public GameObject go;
    public Agent agent;
    public Image image;
    public Text myText;
    public InvItem item;

    public Transform parentTr;
    public CanvasGroup canvasGroup;
    public CanvasGroup parentCanvasGroup;

    public float offsetX;

    public int curPos;

    /// <summary>
    /// Static, so it is shared by every instance; each RealStart adds one and nothing here resets
    /// it.
    /// </summary>
    public static int weaponSelectNumTotal;
    public int weaponSelectNum;

    public bool isActive;
    public float timeLeft;
    public float defaultTime;
    public float timeActive;

    /// <summary>
    /// Stays false until RealStart, and both update methods return early while it is false.
    /// </summary>
    private bool realStarted;

    // Start is called before the first frame update
    void Start()
    {
        gc = GameController.gameController;
        StartCoroutine(YieldUntilMultStart());
    }

    /// <summary>
    /// Start assigns gc before starting this coroutine, which polls once per frame so RealStart
    /// never runs before the controller's game events begin.
    /// </summary>
    IEnumerator YieldUntilMultStart()
    {
        while(!gc.gameEventsStarted)
        {
            yield return null;
        }

        RealStart();
    }


    public void RealStart()
    {
        realStarted = true;


        tr = transform;
        go = gameObject;
        image = GetComponent<Image>();
        gc.weaponSelectImageList.Add(this);

        myText = GetComponentInChildren<Text>();
        canvasGroup = GetComponent<CanvasGroup>();

        // The parent's canvas group shows or hides the whole selector at once, and it starts
        // hidden.
        parentTr = tr.parent.transform;
        parentCanvasGroup = parentTr.GetComponent<CanvasGroup>();
        parentCanvasGroup.alpha = 0;

        // A name outside WeaponSelectImage1..9 leaves weaponSelectNum at 0, so that instance acts
        // as the controlling one.
        if(name == "WeaponSelectImage1")
        {
            weaponSelectNum = 0;
        }

        if(name == "WeaponSelectImage2")
        {
            weaponSelectNum = 1;
        }

        if(name == "WeaponSelectImage3")
        {
            weaponSelectNum = 2;
        }

        if(name == "WeaponSelectImage4")
        {
            weaponSelectNum = 3;
        }

        if(name == "WeaponSelectImage5")
        {
            weaponSelectNum = 4;
        }

        if(name == "WeaponSelectImage6")
        {
            weaponSelectNum = 5;
        }

        if(name == "WeaponSelectImage7")
        {
            weaponSelectNum = 6;
        }

        if (name == "WeaponSelectImage8")
        {
            weaponSelectNum = 7;
        }

        if (name == "WeaponSelectImage9")
        {
            weaponSelectNum = 8;
        }

        // The slot is the index minus 3, wrapped into -4..4: index 0 gives -3, index 7 gives 4,
        // index 8 gives 5, which wraps to -4.
        curPos = weaponSelectNum - 3;
        if (curPos > 4)
        {
            curPos -= 9;
        }

        weaponSelectNumTotal++;

        // With slow-motion menus in single player the window is 0.16; otherwise it is 0.8. This is
        // the same condition SlowTime checks.
        if (gc.coopMode || gc.fourPlayerMode || gc.multiplayerMode || !gc.sessionDataBig.slowMotionMenus)
        {
            defaultTime = 0.8f;
        }
        else
        {
            defaultTime = 20 * 0.008f;
        }
    }

    /// <summary>
    /// Sorts ascending by slot, and equal slots compare as 0.
    /// </summary>
    public int CompareTo(WeaponSelectImage myWSL)
    {
        if(curPos > myWSL.curPos)
        {
            return 1;
        }

        if(curPos < myWSL.curPos)
        {
            return -1;
        }

        return 0;
    }

    public void SwitchImage()
    {
        image.sprite = item.itemIcon;
    }

    public void SelectUp()
    {
        timeLeft = defaultTime;

        SlowTime();

        isActive = true;

        // At the right end the slot wraps to -4. The image snaps to x -320 so it does not slide
        // across the whole row.
        if(curPos == 4)
        {
            curPos = -4;
            tr.localPosition = new Vector3(GetCorrectXPos(), 148 * 0.01f, 0);
        }
        else
        {
            curPos++;
        }
    }

    public void SelectDown()
    {
        timeLeft = defaultTime;

        SlowTime();

        isActive = true;

        // Mirror of SelectUp: at -4 the slot wraps to 4 and snaps to x 320.
        if(curPos == -4)
        {
            curPos = 4;
            tr.localPosition = new Vector3(GetCorrectXPos(), 148 * 0.01f, 0);
        }
        else
        {
            curPos--;
        }
    }

    public void SlowTime()
    {
        // Lowers gc.mainTimeScale to 0.2 only in single player with slow-motion menus.
        if (!gc.coopMode && !gc.fourPlayerMode && !gc.multiplayerMode && gc.sessionDataBig.slowMotionMenus)
        {
            gc.mainTimeScale = 200 * 0.001f;
        }
    }

    public void SpeedUpTime()
    {
        // Restores the selected time scale only when the agent's main GUI allows it.
        if(agent.mainGUI.CanSpeedUpSpecialCase())
        {
            gc.mainTimeScale = gc.selectedTimeScale;
        }
    }

    public float GetCorrectXPos()
    {
        // Slots are 80 units apart, so -4..4 covers x -320..320.
        return curPos * 80f;
    }

    public void LateUpdateWeaponSelectImage()
    {
        if (!gc.gameEventsStarted || !realStarted || !gc.loadComplete)
        {
            return;
        }

        if (weaponSelectNum == 0)
        {
            // The height offset depends on the sprite's x scale. At scale 1, 1/1.6 - 0.625 is 0,
            // so the parent sits 1.48 above the agent.
            parentTr.position = new Vector3(agent.tr.position.x, agent.tr.position.y + 148 * 0.01f + ((agent.agentSpriteTransform.localScale.x / 1.6f) - 0.625f), agent.tr.position.z);
        }
    }

    public void UpdateWeaponSelectImage()
    {
        if (!gc.gameEventsStarted || !realStarted)
        {
            return;
        }

        // Skips hidden, inactive images. timeActive has to pass 2 first, so the first calls after
        // start still run.
        if(parentCanvasGroup.alpha == 0 && !isActive && timeActive > 2f)
        {
            return;
        }

        if (!realStarted)
        {
            RealStart();
        }

        if (Time.timeScale != 0f && gc.gameEventsStarted && realStarted)
        {

            // Dividing deltaTime by timeScale uses real frame time, so sliding keeps its speed
            // under slow motion; at 60 fps the factor is about 0.2. The timeScale check above
            // prevents dividing by zero.
            offsetX = Mathf.Lerp(tr.localPosition.x, GetCorrectXPos(), 200 * 0.001f * (Time.deltaTime * 1f / Time.timeScale) * 60f);

            Vector3 pos = Vector3.zero;
            pos = new Vector3(offsetX, 80 * 0.01f, agent.tr.position.z);
            tr.localPosition = pos;

            // More weapons fade more slowly with distance. With 4 or 5 weapons the rate is 0.0045,
            // so x 160 gives alpha 1 - 0.72 = 0.28.
            float changePerCount = 0;

            if (agent.inventory.weaponList.Count == 1)
            {
                changePerCount = 15 * 0.001f;
            }
            else if (agent.inventory.weaponList.Count < 4)
            {
                changePerCount = 7 * 0.001f;
            }
            else if (agent.inventory.weaponList.Count >= 4 && agent.inventory.weaponList.Count <= 5)
            {
                changePerCount = 45 * 0.0001f;
            }
            else
            {
                changePerCount = 375 * 0.00001f;
            }

            canvasGroup.alpha = 1f - (Mathf.Abs(tr.localPosition.x) * changePerCount);

            if(isActive)
            {
                if(item != null)
                {
                    if(item.noCountText)
                    {
                        myText.text = string.Empty;
                    }
                    else if(item.rechargeAmount > 0)
                    {
                        if (item.invItemCount == item.rechargeAmount)
                        {
                            myText.text = string.Empty + (item.rechargeAmount - 1);
                            myText.color = Color.red;
                        }
                        else if (item.invItemCount != 1)
                        {
                            myText.text = (item.invItemCount - 1).ToString();
                            myText.color = Color.red;
                        }
                        else
                        {
                            myText.text = string.Empty;
                        }
                    }
                    else
                    {
                        myText.text = item.invItemCount.ToString();
                        myText.color = Color.white;
                    }
                }
            }

            // Only the index-0 instance runs the countdown and fades the parent, so the selector
            // has one timer.
            if (weaponSelectNum == 0)
            {
                if (timeLeft > 0)
                {
                    timeLeft -= Time.deltaTime;
                    // A dead agent ends the countdown at once, so the selector closes.
                    if(agent.dead)
                    {
                        timeLeft = 0;
                    }
                    if (timeLeft <= 0 && isActive)
                    {
                        isActive = false;
                        SpeedUpTime();
                    }
                }

                if(!isActive)
                {
                    if(parentCanvasGroup.alpha > 0)
                    {
                        // Fades out by 0.15 per call. Once fully hidden, it clears isActive on
                        // every image in the controller's list.
                        parentCanvasGroup.alpha -= 15 * 0.01f;
                    }

                    if(parentCanvasGroup.alpha <= 0)
                    {
                        parentCanvasGroup.alpha = 0;

                        for (int i = 0; i < gc.weaponSelectImageList.Count; i++)
                        {
                            gc.weaponSelectImageList[i].isActive = false;
                        }
                    }
                }
                else
                {
                    if(parentCanvasGroup.alpha < 1)
                    {
                        // Fades in by 0.25 per call, so four calls take it from 0 to 1.
                        parentCanvasGroup.alpha += 25 * 0.01f;
                    }

                    if(parentCanvasGroup.alpha > 1)
                    {
                        parentCanvasGroup.alpha = 1;
                    }
                }
            }

            // Adds the time scale per call, not elapsed seconds.
            timeActive += Time.timeScale;
        }
    }
}
