/*
 * Keeps a row of equipped-item slot objects for one agent's HUD. Special-ability and armor slots
 * are instantiated from a prefab, parented under this object, and kept in myBuffs, whose order
 * sets their layout. Awake caches the weapon and money child slots. RealStart takes the agent from
 * the parent NonClickableGUI and, in four-player mode, shifts the panel; RealStartB then hands
 * that agent to each child slot, so RealStart must run first. LateUpdateBuffDisplay repositions
 * the slots each time it is called, but only after game events have started and RealStart has run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuffDisplay : MonoBehaviour
{

    private GameController gc;

    public Agent agent;

    public GameObject equippedItemSlotPrefab;

    public GameObject myArmorSlot;
    public GameObject myArmorHeadSlot;
    /// <summary>
    /// Dynamically created slots in creation order; a slot's index here sets its horizontal offset
    /// in LateUpdateBuffDisplay.
    /// </summary>
    public List<GameObject> myBuffs = new List<GameObject>();
    /// <summary>
    /// AddArmor scans this list by slotType so it does not create a second slot of the same armor
    /// kind.
    /// </summary>
    public List<EquippedItemSlot> myArmors = new List<EquippedItemSlot>();
    public GameObject mySpecialAbilitySlot;
    public EquippedItemSlot specialAbilitySlot;
    public bool hasSpecialAbility;

    public EquippedItemSlot weaponSlot;

    public MoneySlot moneySlot;

    public int slotsFilled;

    private bool realStarted;

    private void Awake()
    {
        gc = GameController.gameController;
        // Both children must exist under these exact names, or GetComponent is called on a null
        // result and throws.
        weaponSlot = transform.Find("WeaponSlot").GetComponent<EquippedItemSlot>();
        moneySlot = transform.Find("MoneySlot").GetComponent<MoneySlot>();
    }

    // Use this for initialization
    void Start()
    {

    }

    public void RealStart()
    {
        realStarted = true;
        agent = transform.GetComponentInParent<NonClickableGUI>().agent;

        if (gc.fourPlayerMode)
        {
            if (agent.isPlayer == 1 || agent.isPlayer == 2)
            {
                // Players 1 and 2 move up 48 units and players 3 and 4 move down 48; any other
                // isPlayer value leaves the position unchanged.
                transform.localPosition = new Vector2(transform.localPosition.x, transform.localPosition.y + 48);
            }
            else if (agent.isPlayer == 3 || agent.isPlayer == 4)
            {
                transform.localPosition = new Vector2(transform.localPosition.x, transform.localPosition.y - 48);
            }
        }
    }

    public void RealStartB()
    {
        // This slot exists only after AddSpecialAbility, so it is null-checked; the weapon and
        // money slots come from Awake.
        if (specialAbilitySlot != null)
        {
            specialAbilitySlot.agent = agent;
            specialAbilitySlot.RealStartB();
        }

        weaponSlot.agent = agent;
        weaponSlot.RealStartB();

        moneySlot.agent = agent;
        moneySlot.RealStartB();

        for (int i = 0; i < myArmors.Count; i++)
        {
            myArmors[i].agent = agent;
            myArmors[i].RealStartB();
        }

    }

    public void AddSpecialAbility()
    {
        // At most one special-ability slot exists, so repeated calls do nothing.
        if (specialAbilitySlot != null)
        {
            return;
        }

        // This spawn position is temporary; LateUpdateBuffDisplay overwrites the local position
        // once the slot is in myBuffs.
        Vector2 myNewPos = new Vector2(100, 100);
        GameObject g = (GameObject)Instantiate(equippedItemSlotPrefab, myNewPos, transform.rotation);
        g.name = "SpecialAbilitySlot";
        mySpecialAbilitySlot = g;
        specialAbilitySlot = mySpecialAbilitySlot.GetComponent<EquippedItemSlot>();
        hasSpecialAbility = true;

        g.transform.SetParent(transform);
        g.transform.localScale = new Vector3(0.9f, 0.9f, 1f);


        slotsFilled++;

        myBuffs.Add(g);
    }

    public void RemoveSpecialAbility()
    {
        slotsFilled--;
        hasSpecialAbility = false;
        myBuffs.Remove(mySpecialAbilitySlot);
        Destroy(mySpecialAbilitySlot);
        specialAbilitySlot = null;
    }

    public void AddArmor(string armorType)
    {
        // The HomeBase level never gets armor slots.
        if (gc.levelType == "HomeBase")
        {
            return;
        }

        for (int i = 0; i < myArmors.Count; i++)
        {
            if (myArmors[i].slotType == "ArmorSlot" && armorType == "Armor")
            {
                return;
            }
            if (myArmors[i].slotType == "ArmorHeadSlot" && armorType == "ArmorHead")
            {
                return;
            }
        }

        // Before loading completes, creation is deferred by one frame; the coroutine then calls
        // AddArmor2 without checking loadComplete or duplicates again.
        if (!gc.loadComplete)
        {
            StartCoroutine(AddArmorWait(armorType));
            return;
        }

        AddArmor2(armorType);
    }

    public IEnumerator AddArmorWait(string armorType)
    {
        yield return null;
        AddArmor2(armorType);
    }

    public void AddArmor2(string armorType)
    {
        Vector2 myNewPos = new Vector2(100, 100);
        GameObject g = (GameObject)Instantiate(equippedItemSlotPrefab, myNewPos, transform.rotation);
        // Only the two known armor types store a reference, and RemoveArmor needs that reference
        // to find and destroy the slot.
        switch (armorType)
        {
            case "Armor":
                g.name = "ArmorSlot";
                myArmorSlot = g;
                break;
            case "ArmorHead":
                g.name = "ArmorHeadSlot";
                myArmorHeadSlot = g;
                break;
        }
        myArmors.Add(g.GetComponent<EquippedItemSlot>());

        g.transform.SetParent(transform);
        g.transform.localScale = new Vector3(0.9f, 0.9f, 1f);

        slotsFilled++;

        myBuffs.Add(g);
    }

    public void RemoveArmor(string armorType)
    {
        switch (armorType)
        {
            case "Armor":
                if (myArmorSlot != null)
                {
                    // The slot is taken out of both lists before Destroy, so the layout loop and
                    // the duplicate check stop seeing it.
                    myBuffs.Remove(myArmorSlot);
                    myArmors.Remove(myArmorSlot.GetComponent<EquippedItemSlot>());
                    Destroy(myArmorSlot);
                }
                break;
            case "ArmorHead":
                if (myArmorHeadSlot != null)
                {
                    myBuffs.Remove(myArmorHeadSlot);
                    myArmors.Remove(myArmorHeadSlot.GetComponent<EquippedItemSlot>());
                    Destroy(myArmorHeadSlot);
                }
                break;
        }

        slotsFilled++;
    }

    public void AddStatusEffect()
    {
        slotsFilled--;
    }

    public void RemoveStatusEffect()
    {
        slotsFilled--;
    }

    public void LateUpdateBuffDisplay()
    {
        if (!gc.gameEventsStarted || !realStarted)
        {
            return;
        }

        float tempX = 0;
        float tempY = 0;

        // Players 1 and 3 share a left anchor and players 2 and 4 a right anchor, all at the same
        // height; any other value keeps the anchor at 0,0.
        if (agent.isPlayer == 1)
        {
            tempX = -814;
            tempY = 434;
        }
        else if (agent.isPlayer == 2)
        {
            tempX = 253;
            tempY = 434;
        }
        else if (agent.isPlayer == 3)
        {
            tempX = -814;
            tempY = 434;
        }
        else if (agent.isPlayer == 4)
        {
            tempX = 253;
            tempY = 434;
        }

        int i = 2;
        //if its 2, 3, you start at 2, so 2+1 = 3
        int j = 0;
        //The height doesn't start at 2
        GameObject tempG;
        // Players 1 and 3 grow rightward from i = 2: the first slot lands at x = -814 + 160 = -654
        // and the next at -574. Players 2 and 4 grow leftward from i = -1: x = 253 - 80 = 173,
        // then 93. Because j stays 0, every slot sits on one row at y = 434.
        if (agent.isPlayer == 1 || agent.isPlayer == 3)
        {
            for (int z = 0; z < myBuffs.Count; z++)
            {
                tempG = myBuffs[z];
                tempG.transform.localPosition = new Vector2(tempX + i * 80, tempY + j * 80);
                i++;
            }
        }
        else if (agent.isPlayer == 2 || agent.isPlayer == 4)
        {
            i = -1;
            for (int z = 0; z < myBuffs.Count; z++)
            {
                tempG = myBuffs[z];
                tempG.transform.localPosition = new Vector2(tempX + i * 80, tempY + j * 80);
                i--;
            }
        }
    }
}
