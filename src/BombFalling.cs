using System.Collections;
using UnityEngine;

/// <summary>
/// A bomb dropped from the sky (the DropBombs level feeling): its marker shows where it will land
/// while it falls, then it explodes there and removes itself. SpawnerMain.SpawnBombFalling places
/// it with a five-second danger zone so agents flee the spot first.
/// </summary>
public class BombFalling : PlayfieldObject
{
	// Seconds between the drop and the blast, within the five seconds the danger zone lasts.
	public float fallTime = 3f;

	public bool exploded;

	protected override void Awake()
	{
		base.Awake();
		playfieldObjectType = "BombFalling";
	}

	private void OnEnable()
	{
		gc = GameController.gameController;
		exploded = false;
		if (!gc.bombsFallingList.Contains(this))
		{
			gc.bombsFallingList.Add(this);
		}
	}

	private void OnDisable()
	{
		gc.bombsFallingList.Remove(this);
	}

	/// <summary>
	/// Falls for fallTime seconds, the marker shrinking toward the landing spot, then explodes.
	/// Every peer runs it for its own copy; only the server's blast does damage to the level.
	/// </summary>
	public IEnumerator DropBomb()
	{
		Vector3 startScale = tr.localScale;
		float elapsed = 0f;
		while (elapsed < fallTime)
		{
			elapsed += Time.deltaTime;
			float left = Mathf.Clamp01(1f - elapsed / fallTime);
			tr.localScale = new Vector3(startScale.x * (0.5f + left * 0.5f), startScale.y * (0.5f + left * 0.5f), startScale.z);
			yield return null;
		}
		tr.localScale = startScale;
		Explode();
	}

	private void Explode()
	{
		if (exploded)
		{
			return;
		}
		exploded = true;
		if (gc.serverPlayer)
		{
			gc.spawnerMain.SpawnExplosion(this, tr.position, "Big");
		}
		DestroyMe();
	}

	public override void DestroyMe()
	{
		gc.bombsFallingList.Remove(this);
		base.DestroyMe();
		Destroy(gameObject);
	}
}
