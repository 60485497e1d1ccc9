/*
 * Turns a level-layout marker into a networked PatrolPoint on the server, copying the marker's
 * patrol number, point number, chunk and scenario onto it and then destroying the marker. Clients
 * never spawn anything from it; they only remove the marker once level setup reaches
 * startedSetupMore.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Tilemaps;

public class SpawnerPatrolPoint : Spawner
{
    /// <summary>
    /// Copied unchanged onto the spawned PatrolPoint; the spawner itself never reads them.
    /// </summary>
    public int patrolNum;
    public int pointNum;

    protected override void Awake()
    {
        base.Awake();

        spawnerType = "PatrolPoint";

        // Marking clients as already spawned keeps them from spawning here; the marker survives
        // until setup moves on.
        if (!gc.serverPlayer)
        {
            spawned = true;
            StartCoroutine(WaitToDestroy());
        }
    }

    IEnumerator WaitToDestroy()
    {
        while (!gc.loadLevel.startedSetupMore)
        {
            yield return null;
        }

        Destroy(gameObject);
    }

    public override void spawn(string unused)
    {
        Vector3 spawnPos = new Vector3(transform.position.x, transform.position.y, -0.7f);

        GameObject patrolPoint = Instantiate(loadLevel.patrolPointPrefab, spawnPos, Quaternion.Euler(0, 0, 0), gc.patrolPointsNest.transform);

        PatrolPoint patrol = patrolPoint.GetComponent<PatrolPoint>();
        patrolPoint.name = "PatrolPoint (" + patrol.UID + ")";

        patrol.patrolNum = patrolNum;
        patrol.pointNum = pointNum;
        patrol.NetworkstartingChunk = startingChunk;
        patrol.scenarioChoice = scenarioChoice;

        // The starting position keeps the marker's own z, unlike the instance itself, which is
        // placed at z -0.7.
        patrol.NetworkstartingPosition = transform.position;

        spawned = true;

        Destroy(gameObject);
    }
}
