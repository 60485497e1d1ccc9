/*
 * A bridge object picks its sprite from the name of its starting chunk when gc.serverPlayer is
 * set, and shares that choice through two synchronized booleans. On that side, Start sets the
 * sprite and writes facingNS and hasDir through the Network properties, which record dirty bits
 * that OnSerialize sends and OnDeserialize reads back. Other instances wait in a coroutine until
 * hasDir arrives and loading is complete, then choose the same sprite from facingNS.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;

public class BridgeObject : ObjectReal
{
    private tk2dSprite mySprite;
    [SyncVar]
    public bool hasDir;
    [SyncVar]
    public bool facingNS;

    public BridgeObject()
    {
    }

    public void SetVars()
    {
        notRealObject = true;
    }

    public override void RevertAllVars()
    {
        base.RevertAllVars();
        this.mySprite = null;
        // Clearing through the Network properties instead of the fields also marks the dirty bits
        // when a value changes.
        this.NetworkhasDir = false;
        this.NetworkfacingNS = false;
    }

    protected override void Awake()
    {
        base.Awake();
        this.SetVars();
        this.mySprite = base.GetComponent<tk2dSprite>();
    }

    public override void RecycleAwake()
    {
        base.RecycleAwake();
        this.SetVars();
        this.mySprite = base.GetComponent<tk2dSprite>();
    }

    protected override void Start()
    {
        base.Start();
        if (this.gc.serverPlayer)
        {
            // For example, a chunk named "RiverNS" contains "NS" and gives an NS sprite with
            // facingNS true, while any other name gives "B_Bridge" and leaves facingNS false.
            if (startingChunkReal.name.Contains("NS"))
            {
                if (this.gc.canalHoles)
                {
                    this.mySprite.SetSprite("B_BridgeHoleNS");
                }
                else
                {
                    this.mySprite.SetSprite("B_BridgeNS");
                }
                this.NetworkfacingNS = true;
            }
            else
            {
                this.mySprite.SetSprite("B_Bridge");
            }
            this.NetworkhasDir = true;
        }
        else
        {
            StartCoroutine(StartInASec());
        }
    }

    private IEnumerator StartInASec()
    {
        // This checks once per frame, and a true hasDir means facingNS has been set. If hasDir
        // never becomes true, the sprite is never chosen.
        while (!this.hasDir || !this.gc.loadComplete)
        {
            yield return null;
        }
        if (this.facingNS)
        {
            if (this.gc.canalHoles)
            {
                this.mySprite.SetSprite("B_BridgeHoleNS");
            }
            else
            {
                this.mySprite.SetSprite("B_BridgeNS");
            }
        }
        else
        {
            this.mySprite.SetSprite("B_Bridge");
        }
    }

    private void UNetVersion()
    {
    }

    public bool NetworkhasDir
    {
        get
        {
            return this.hasDir;
        }
        [param: In]
        set
        {
            // The mask 1048576u is 2^20 and facingNS uses 2097152u (2^21). OnSerialize and
            // OnDeserialize test the same masks, so all three places must stay matched.
            base.SetSyncVar<bool>(value, ref this.hasDir, 1048576u);
        }
    }

    public bool NetworkfacingNS
    {
        get
        {
            return this.facingNS;
        }
        [param: In]
        set
        {
            base.SetSyncVar<bool>(value, ref this.facingNS, 2097152u);
        }
    }

    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        bool flag = base.OnSerialize(writer, forceAll);
        bool result;
        if (forceAll)
        {
            // A full write sends hasDir then facingNS with no mask, which is the order
            // OnDeserialize reads when initialState is true.
            writer.Write(this.hasDir);
            writer.Write(this.facingNS);
            result = true;
        }
        else
        {
            bool flag2 = false;
            if ((base.syncVarDirtyBits & 1048576u) != 0u)
            {
                if (!flag2)
                {
                    // The dirty mask is written once, before the first changed value. If nothing
                    // changed, it is still written below so the reader always finds a mask.
                    writer.WritePackedUInt32(base.syncVarDirtyBits);
                    flag2 = true;
                }
                writer.Write(this.hasDir);
            }
            if ((base.syncVarDirtyBits & 2097152u) != 0u)
            {
                if (!flag2)
                {
                    writer.WritePackedUInt32(base.syncVarDirtyBits);
                    flag2 = true;
                }
                writer.Write(this.facingNS);
            }
            if (!flag2)
            {
                writer.WritePackedUInt32(base.syncVarDirtyBits);
            }
            result = (flag2 || flag);
        }
        return result;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
        if (initialState)
        {
            this.hasDir = reader.ReadBoolean();
            this.facingNS = reader.ReadBoolean();
            return;
        }
        // Only the flagged values follow the mask, in the same order they were written.
        int num = (int)reader.ReadPackedUInt32();
        if ((num & 1048576) != 0)
        {
            this.hasDir = reader.ReadBoolean();
        }
        if ((num & 2097152) != 0)
        {
            this.facingNS = reader.ReadBoolean();
        }
    }
}
