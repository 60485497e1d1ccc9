using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Sends its object's position and facing from the host every sendInterval; the other side moves
/// the object smoothly toward the last position received. BrainUpdate lowers sendInterval for
/// objects far from every player.
/// </summary>
[NetworkSettings(channel = 1, sendInterval = 0.1f)]
public class NetworkTransformMod : NetworkBehaviour {
	public float sendInterval = 0.1f;

	Transform tr;
	Vector2 syncPosition;
	float syncRotation;
	Vector2 targetPosition;
	float targetRotation;
	bool hasTarget;

	// Moves smaller than this are not sent.
	const float movementThreshold = 0.001f;
	const float snapDistance = 3f;

	void Awake () {
		tr = transform;
	}

	// The smaller angle between two facings, in degrees.
	static float AngleApart (float a, float b) {
		float d = Mathf.Abs(a - b) % 360f;
		return d > 180f ? 360f - d : d;
	}

	public override float GetNetworkSendInterval () {
		return sendInterval;
	}

	void Update () {
		if (isServer) {
			Vector2 position = tr.position;
			float rotation = tr.eulerAngles.z;
			if (Vector2.Distance(position, syncPosition) > movementThreshold || AngleApart(rotation, syncRotation) > 0.1f) {
				SetSyncVar(position, ref syncPosition, 1u);
				SetSyncVar(rotation, ref syncRotation, 1u);
			}
		} else if (hasTarget) {
			Vector3 position = tr.position;
			Vector3 target = new Vector3(targetPosition.x, targetPosition.y, position.z);
			if (Vector3.Distance(position, target) > snapDistance) {
				position = target;
			} else {
				// Covers the gap in about one send interval.
				float step = Mathf.Clamp01(Time.deltaTime / Mathf.Max(sendInterval, 0.01f));
				position = Vector3.Lerp(position, target, step);
			}
			tr.position = new Vector3(position.x, position.y, tr.position.z);
			Vector3 euler = tr.eulerAngles;
			tr.eulerAngles = new Vector3(euler.x, euler.y, targetRotation);
		}
	}

	public override bool OnSerialize (NetworkWriter writer, bool forceAll) {
		if (forceAll) {
			writer.Write(syncPosition);
			writer.Write(syncRotation);
			return true;
		}
		writer.WritePackedUInt32(syncVarDirtyBits);
		if ((syncVarDirtyBits & 1u) != 0u) {
			writer.Write(syncPosition);
			writer.Write(syncRotation);
			return true;
		}
		return false;
	}

	public override void OnDeserialize (NetworkReader reader, bool initialState) {
		if (!initialState) {
			uint dirtyBits = reader.ReadPackedUInt32();
			if ((dirtyBits & 1u) == 0u) {
				return;
			}
		}
		syncPosition = reader.ReadVector2();
		syncRotation = reader.ReadSingle();
		// The host's own copy is where the position came from.
		if (!isServer) {
			targetPosition = syncPosition;
			targetRotation = syncRotation;
			if (initialState || !hasTarget) {
				tr.position = new Vector3(targetPosition.x, targetPosition.y, tr.position.z);
			}
			hasTarget = true;
		}
	}
}
