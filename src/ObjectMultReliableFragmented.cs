/*
 * Looks up the shared GameController and this object's PlayfieldObject, Agent, ObjectReal and Item
 * components once on Awake, and sends on channel 2 every 0.1 seconds.
 */
using UnityEngine;
using UnityEngine.Networking;

[NetworkSettings(channel = 2, sendInterval = 0.1f)]
public class ObjectMultReliableFragmented : NetworkBehaviour
{
    private GameController gc;
    private PlayfieldObject playfieldObject;
    private Agent agent;
    private ObjectReal objectReal;
    private Item item;
 
    void Awake()
    {
        gc = GameController.gameController;
        playfieldObject = GetComponent<PlayfieldObject>();
        agent = GetComponent<Agent>();
        objectReal = GetComponent<ObjectReal>();
        item = GetComponent<Item>();
    }
}
