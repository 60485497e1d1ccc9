/*
 * Finds a path from its own position to a noise for the parent Agent. Each finished path is
 * counted on the noise, and a successful path also records the agent and resets the noise's life
 * to 1.1 s.
 */
using Pathfinding;
using UnityEngine;

public class NoiseSeeker : MonoBehaviour
{
	private Seeker seeker;

	private Path path;

	private Noise noise;

	private Agent agent;

	private void Awake()
	{
		seeker = GetComponent<Seeker>();
		agent = base.transform.parent.GetComponent<Agent>();
	}

	public void Seek(Noise myNoise)
	{
		noise = myNoise;
		seeker.StartPath(base.transform.position, noise.tr.position, OnPathComplete);
	}

	public void OnPathComplete(Path p)
	{
		if (!p.error)
		{
			noise.numPathsMade++;
			noise.agentsHeard.Add(agent);
			noise.timeLeft = 1.1f;
		}
		else
		{
			noise.numPathsMade++;
		}
		if (noise.numPathsMade == noise.numAgentsHeard)
		{
			noise.state = 0;
		}
	}
}
