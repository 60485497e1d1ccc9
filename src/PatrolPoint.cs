using UnityEngine;

/// <summary>
/// A point of a patrol route placed by a chunk. Agents with the same patrolNum in the same chunk
/// walk the points in pointNum order.
/// </summary>
public class PatrolPoint : PlayfieldObject
{
	public int patrolNum;
	public int pointNum;

	protected override void Awake()
	{
		base.Awake();
		gc.patrolPointList.Add(this);
	}
}
