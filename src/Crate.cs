/*
 * Makes a breakable crate whose synced supplyCrate string decides what it holds. Awake and
 * RecycleAwake apply the fixed flags, and RevertAllVars clears the type and the linked scientist.
 * On Start, a crate with an empty type starts RemoveUseObjectIfNoQuest, and any other type sets
 * noOwnCheck. AddSuppliesLate waits until the object inventory exists, then AddSupplies fills it,
 * on the server only, for the Soldier, Bartender or Scientist types. Any other value adds nothing.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;

public class Crate : ObjectReal
{
    // Use this for initialization
    protected override void Awake()
    {
        base.Awake();

        SetVars();
    }

    /// <summary>
    /// Selects the contents in AddSupplies. It is set through NetworksupplyCrate so clients receive
    /// it.
    /// </summary>
    [SyncVar]
    public string supplyCrate;

    /// <summary>
    /// Agent whose quest target is set when a Scientist crate is filled. It must be assigned before
    /// AddSupplies runs for that type, because it is dereferenced without a null check.
    /// </summary>
    public Agent scientistForBigQuest;

    public void SetVars()
    {
        shiftTowardWalls = true;
        chestMoneyTier = 1;
        chestReal = true;
        // Compared in DamagedObject: a single hit of 15 or more destroys the crate.
        NetworkdamageThreshold = 15;
        destroyableForQuest = true;
        Networkinteractable = false;
        pickUppable = false;
        customShadow = true;
    }

    public override void RevertAllVars()
    {
        base.RevertAllVars();

        NetworksupplyCrate = string.Empty;
        scientistForBigQuest = null;
    }

    public override void RecycleAwake()
    {
        base.RecycleAwake();

        SetVars();
    }

    protected override void Start()
    {
        base.Start();

        // Only an exactly empty string takes this branch; a null type goes to the else branch.
        if (supplyCrate == string.Empty)
        {
            StartCoroutine(RemoveUseObjectIfNoQuest());
        }
        else
        {
            noOwnCheck = true;
        }
    }

    public void AddSuppliesLate()
    {
        StartCoroutine(AddSuppliesLate2());
    }

    /// <summary>
    /// Polls each frame so that items are never added before objectInvDatabase exists.
    /// </summary>
    IEnumerator AddSuppliesLate2()
    {
        while (objectInvDatabase == null)
        {
            yield return null;
        }

        AddSupplies();
    }

    public void AddSupplies()
    {
        // Called on a client, this method adds nothing.
        if (gc.serverPlayer)
        {
            if (supplyCrate == "Soldier")
            {
                List<string> itemNameList = new List<string>();
                List<string> itemNameListFinal = new List<string>();

                itemNameList.Add("FirstAidKit");
                itemNameList.Add("MachineGun");
                itemNameList.Add("Grenade");
                itemNameList.Add("RocketLauncher");
                itemNameList.Add("Sledgehammer");
                itemNameList.Add("BulletproofVest");
                itemNameList.Add("LandMine");
                itemNameList.Add("TimeBomb");

                int listStartCount = itemNameList.Count;

                // With 8 names the loop runs while more than 5 remain. It therefore moves exactly
                // 3 distinct random names into the final list.
                while (itemNameList.Count > listStartCount - 3)
                {
                    // Random.Range with int bounds excludes the upper bound, so the index is
                    // always valid for the shrinking list.
                    int listNum = Random.Range(0, itemNameList.Count);
                    itemNameListFinal.Add(itemNameList[listNum]);
                    itemNameList.RemoveAt(listNum);
                }

                for (int i = 0; i < itemNameListFinal.Count; i++)
                {
                    InvItem iItem = new InvItem();

                    iItem.invItemName = itemNameListFinal[i];
                    iItem.SetupDetails(false);

                    // Grenades and land mines come as 8, first-aid kits and time bombs as 1. The
                    // others use the initCount filled in by SetupDetails.
                    switch (itemNameListFinal[i])
                    {
                        case "FirstAidKit":
                            iItem.invItemCount = 1;
                            break;
                        case "MachineGun":
                            iItem.invItemCount = iItem.initCount;
                            break;
                        case "Grenade":
                            iItem.invItemCount = 8;
                            break;
                        case "RocketLauncher":
                            iItem.invItemCount = iItem.initCount;
                            break;
                        case "Sledgehammer":
                            iItem.invItemCount = iItem.initCount;
                            break;
                        case "BulletproofVest":
                            iItem.invItemCount = iItem.initCount;
                            break;
                        case "LandMine":
                            iItem.invItemCount = 8;
                            break;
                        case "TimeBomb":
                            iItem.invItemCount = 1;
                            break;
                    }

                    objectInvDatabase.AddItem(iItem);
                }
            }
            else if (supplyCrate == "Bartender")
            {
                InvItem iItem = new InvItem();

                iItem.invItemName = "CyanidePill";
                iItem.SetupDetails(false);
                iItem.invItemCount = 1;

                objectInvDatabase.AddItem(iItem);
            }
            else if (supplyCrate == "Scientist")
            {
                // Syringe is listed eight times among twelve options, so each of the four other
                // items is one single entry in the list.
                string bqType = gc.Choose<string>("Syringe", "Syringe",
                    "Syringe", "Syringe", "Syringe", "Syringe", "Syringe",
                    "Syringe", "Giantizer", "Shrinker", "RagePoison", "ElectroPill");

                InvItem iItem = new InvItem();

                if (bqType == "Syringe")
                {
                    iItem.invItemName = "Syringe";
                    iItem.SetupDetails(false);
                    iItem.invItemCount = 1;

                    // A random effect goes into the syringe's first content slot and also becomes
                    // the scientist's quest target.
                    iItem.contents[0] = gc.Choose<string>("Poisoned", "RegenerateHealth",
                        "Slow", "Fast", "Strength", "Weak", "Invincible", "Confused");

                    // Looks up the reference for this effect to pick the coloured sprite. The loop
                    // does not stop early, so a later match would override an earlier one.
                    for (int i = 0; i < gc.syringeReferences.Count; i++)
                    {
                        SyringeReference sr = gc.syringeReferences[i];

                        if (sr.myEffect == iItem.contents[0])
                        {
                            iItem.LoadItemSprite("Syringe" + sr.myColor);
                        }
                    }

                    scientistForBigQuest.objectMultExtraVars.NetworkbigQuestTarget2 = iItem.contents[0];
                }
                else
                {
                    iItem.invItemName = bqType;
                    iItem.SetupDetails(false);
                    iItem.invItemCount = 1;

                    // Each special item maps to the status name that is stored as the quest
                    // target.
                    if (bqType == "Giantizer")
                    {
                        scientistForBigQuest.objectMultExtraVars.NetworkbigQuestTarget2 = "Giant";
                    }
                    else if (bqType == "Shrinker")
                    {
                        scientistForBigQuest.objectMultExtraVars.NetworkbigQuestTarget2 = "Shrunk";
                    }
                    else if (bqType == "RagePoison")
                    {
                        scientistForBigQuest.objectMultExtraVars.NetworkbigQuestTarget2 = "Enraged";
                    }
                    else if (bqType == "ElectroPill")
                    {
                        scientistForBigQuest.objectMultExtraVars.NetworkbigQuestTarget2 = "ElectroTouch";
                    }
                }

                objectInvDatabase.AddItem(iItem);
            }
        }
    }

    public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
    {
        base.DamagedObject(damagerObject, damageAmount);

        // Only a single hit at or above the threshold destroys the crate.
        if (damageAmount >= damageThreshold)
        {
            DestroyMe(damagerObject);
        }
    }

    //-------------------- MIRRORING

    void UNetVersion()
    {
    }

    public string NetworksupplyCrate
    {
        get { return supplyCrate; }
        [param: In]
        set
        {
            // This mask marks the field dirty and must match the bit tested in OnSerialize and
            // OnDeserialize.
            SetSyncVar(value, ref supplyCrate, 1048576u);
        }
    }

    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        bool objectDirty = base.OnSerialize(writer, forceAll);

        if (forceAll)
        {
            // Initial state: the string is written without a mask, matching the initialState
            // branch of OnDeserialize.
            writer.Write(supplyCrate);
            return true;
        }
        bool result = false;
        if ((base.syncVarDirtyBits & 1048576u) != 0u)
        {
            if (!result)
            {
                writer.WritePackedUInt32(base.syncVarDirtyBits);
                result = true;
            }
            writer.Write(supplyCrate);
        }
        if (!result)
        {
            // The mask is written even when this field did not change, so the reader can always
            // read one.
            writer.WritePackedUInt32(base.syncVarDirtyBits);
        }
        return result || objectDirty;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        // Base data is read first, in the same order OnSerialize wrote it.
        base.OnDeserialize(reader, initialState);

        if (initialState)
        {
            supplyCrate = reader.ReadString();

            return;
        }

        int num = (int)reader.ReadPackedUInt32();

        if ((num & 1048576) != 0)
        {
            supplyCrate = reader.ReadString();
        }
    }
}
