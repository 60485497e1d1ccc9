/*
 * Caches the game controller and holds match state fields. Awake sets usingNATTraversal to true,
 * and StartNewLevel fetches the controller again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;
using System.Xml.Serialization;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Sony.NP;
using NATTraversal;

public class Matchmaking : MonoBehaviour
{
    private GameController gc;
    public bool matchCreated;
    public NetworkMatch networkMatch;
    public MatchInfo currentCreatedMatchInfo;
    public bool usingNATTraversal;
    private List<MatchInfoSnapshot> matchList = new List<MatchInfoSnapshot>();

    private void Awake()
    {
        gc = GameController.gameController;
        currentCreatedMatchInfo = null;
        usingNATTraversal = true;
    }

    private void Start()
    {
        // Because Awake sets usingNATTraversal to true, no NetworkMatch component is added here
        // unless the field is set to false before Start runs.
        if (!usingNATTraversal)
        {
            networkMatch = base.gameObject.AddComponent<NetworkMatch>();
        }
    }

    public void StartNewLevel()
    {
        gc = GameController.gameController;
    }

    private void Update()
    {
    }
}
