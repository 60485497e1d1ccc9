/*
 * Keeps this object's position in step across the network unless ObjectMultPlayfield has switched
 * to a network transform. The owning side sends its position through a command in FixedUpdate when
 * it has moved past a threshold. The server stores it in the synced _lastPosition. The other sides
 * ease toward that value in Update.
 */
using UnityEngine;
using UnityEngine.Networking;

// this networks the movement of the gameobject constantly
// if these are invalid then use networktransform

[NetworkSettings(channel = 1)]
public class ObjectMultUnreliable : NetworkBehaviour
{
    private GameController gc;
    private PlayfieldObject playfieldObject;
    private Agent agent;
    private ObjectReal objectReal;
    private Item item;
    public ObjectMultPlayfield objectMultPlayfield;
    public bool stopSendingPos;
    public float sendInterval;

    [SerializeField] private float _posLerpRate = 15;
    [SerializeField] private float _rotLerpRate = 15;
    [SerializeField] private float _posThreshold = 0.05f;
    [SyncVar]
    public Vector2 multPos;
    [SyncVar]
    public Vector2 _lastPosition;

    void Awake()
    {
        gc = GameController.gameController;
        playfieldObject = GetComponent<PlayfieldObject>();
        agent = GetComponent<Agent>();
        objectReal = GetComponent<ObjectReal>();
        item = GetComponent<Item>();
        objectMultPlayfield = GetComponent<ObjectMultPlayfield>();
        sendInterval = 0.0625f;
    }

    void Update()
    {
        if (gc.multiplayerMode && 
            !objectMultPlayfield.usingNetworkTransform && 
            !objectMultPlayfield.usingNetworkTransformMod)
        {
            // The server owns non-player agents and the local player owns itself, so these skip
            // smoothing.
            if (agent.localPlayer || gc.serverPlayer && agent.isPlayer == 0)
                return;

            if (!(objectMultPlayfield.justGotKnockedBackTimer > 0) && !objectMultPlayfield.lerpingPosition)            
                InterpolatePosition();            
        }
    }

    void FixedUpdate()
    {
        if (gc.multiplayerMode && 
            !objectMultPlayfield.usingNetworkTransform &&
            !objectMultPlayfield.usingNetworkTransformMod)
        {
            // This is the reverse of the Update test. Only the local player, or the server for an
            // agent with isPlayer 0, sends.
            if ((agent.isPlayer != 0 && !agent.localPlayer) || 
                !gc.serverPlayer && agent.isPlayer == 0)
                return;

            bool changedPosition = IsPositionChanged();

            if (changedPosition)
            {
                CmdSendPosition(transform.position);
                // Storing the sent value here right away stops a resend on every tick while the
                // synced value is still on its way back.
                _lastPosition = transform.position;
            }
        }
    }

    void InterpolatePosition()
    {
        // At 60 frames per second the factor is 1/60 × 15 = 0.25, so each frame covers a quarter
        // of the remaining gap.
        transform.position = Vector3.Lerp(transform.position, _lastPosition,
            Time.deltaTime * _posLerpRate);
    }

    [Command(channel = 1)]
    void CmdSendPosition(Vector3 pos)
    {
        // This runs on the server. Assigning a Vector3 to this Vector2 drops z.
        _lastPosition = pos;
    }

    bool IsPositionChanged()
    {
        // _lastPosition becomes a Vector3 with z = 0 here.
        return Vector3.Distance(transform.position, _lastPosition) > _posThreshold;
    }

    /// <summary>
    /// 0.0625 seconds allows up to 16 sends a second.
    /// </summary>
    public override float GetNetworkSendInterval() { return sendInterval; }
}
