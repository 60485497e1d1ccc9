/*
 * Creates and configures the danger zones that playfield objects carry, and also spawns
 * pathfinding helper tiles, lights and particle effects. SpawnDanger turns a type string and a
 * size string into a danger. It either builds a new Danger from the circle or box prefab, or, when
 * the object already has a compatible danger, merges the request into that one and returns null.
 * Dangers that change pathfinding penalties hand their GraphUpdateScene.Apply to the
 * UpdateDangerAfterLoad coroutine, which waits for gc.loadComplete. Lights and dangers are
 * parented under their owning object, and the owner keeps a reference to them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

public partial class SpawnerMain : MonoBehaviour {
	/// <summary>
	/// Returns the newly spawned danger, or null when the request was folded into the object's
	/// existing danger. It may also return null when it did nothing, for example when the target is
	/// already listed.
	/// </summary>
	public Danger SpawnDanger(PlayfieldObject playfieldObject, string dangerType, string dangerSize, Agent dangerTarget) {
		// Set when the object already has a danger but a new one must still be spawned beside it.
		bool flag = false;
		if (playfieldObject.hasDanger) {
			// A Spooked request against an existing Spooked danger only adds the target; any other
			// existing size causes a separate Spooked danger to be spawned.
			if (dangerSize == "Spooked") {
				if (playfieldObject.danger.dangerSize == "Spooked" && !playfieldObject.danger.dangerTargets.Contains(dangerTarget)) {
					playfieldObject.danger.dangerTargets.Add(dangerTarget);
				} else if (playfieldObject.danger.dangerSize != "Spooked") {
					flag = true;
				}
			}
			if (dangerSize == "AnnoyedAgent") {
				if (playfieldObject.danger.dangerSize == "AnnoyedAgent" && !playfieldObject.danger.dangerTargets.Contains(dangerTarget)) {
					playfieldObject.danger.dangerTargets.Add(dangerTarget);
				} else if (playfieldObject.danger.dangerSize != "AnnoyedAgent") {
					flag = true;
				}
			}
			// An existing MajorMinor danger cancels any spawn that the checks above requested. If
			// reading the existing danger throws, the error is logged and the flag keeps its
			// earlier value.
			try {
				if (playfieldObject.danger.dangerTypeCode == dangerStatus.MajorMinor) {
					flag = false;
				}
			} catch {
				Debug.LogError("PLAYFIELDOBJECT.DANGER ERROR " + playfieldObject);
			}
		}
		// Marks types that spawn with their collider disabled and are tracked in
		// gc.dangerListNoCollider.
		bool flag2 = false;
		if (!playfieldObject.hasDanger || flag) {
			Vector3 a = default(Vector3);
			dangerStatus dangerStatus = dangerStatus.None;
			dangerSizeType dangerSizeType = dangerSizeType.None;
			// Becomes the z coordinate of the spawned danger; for example Minor sits at z 0.1 and
			// Major at z 0.02. A type string with no case here leaves the status None and z at 0.
			float num = 0f;
			switch (dangerType) {
			case "Stop":
				dangerStatus = dangerStatus.Stop;
				break;
			case "ReallyMinor":
				dangerStatus = dangerStatus.ReallyMinor;
				num = 0.1f;
				flag2 = true;
				break;
			case "Minor":
				dangerStatus = dangerStatus.Minor;
				num = 0.1f;
				flag2 = true;
				break;
			case "MajorMinor":
				dangerStatus = dangerStatus.MajorMinor;
				num = 0.1f;
				flag2 = true;
				break;
			case "Major":
				dangerStatus = dangerStatus.Major;
				num = 0.02f;
				break;
			case "Gas":
				dangerStatus = dangerStatus.Gas;
				num = 0.02f;
				flag2 = true;
				break;
			case "BadMusic1":
				dangerStatus = dangerStatus.BadMusic1;
				num = 0.02f;
				flag2 = true;
				break;
			case "BadMusic2":
				dangerStatus = dangerStatus.BadMusic2;
				num = 0.02f;
				flag2 = true;
				break;
			case "Fire":
				dangerStatus = dangerStatus.Fire;
				num = 0.02f;
				flag2 = true;
				break;
			case "Prison":
				dangerStatus = dangerStatus.Prison;
				num = 0.06f;
				flag2 = true;
				break;
			case "Targeted":
				dangerStatus = dangerStatus.Targeted;
				num = 0.06f;
				flag2 = true;
				break;
			case "Hole":
				dangerStatus = dangerStatus.Hole;
				num = 0.06f;
				break;
			case "Water":
				dangerStatus = dangerStatus.Water;
				num = 0.06f;
				flag2 = true;
				break;
			case "ConveyorBelt":
				dangerStatus = dangerStatus.ConveyorBelt;
				num = 0.06f;
				break;
			case "Tracks":
				dangerStatus = dangerStatus.Tracks;
				num = 0.06f;
				break;
			case "FireSpewer":
				dangerStatus = dangerStatus.FireSpewer;
				num = 0.06f;
				break;
			}
			// A size string with no case here leaves dangerSizeType None. "TrackSize" is one of
			// these, yet it still gets the box prefab and box sizing below.
			switch (dangerSize) {
			case "None":
				dangerSizeType = dangerSizeType.None;
				break;
			case "Normal":
				dangerSizeType = dangerSizeType.Normal;
				break;
			case "Medium":
				dangerSizeType = dangerSizeType.Medium;
				break;
			case "Large":
				dangerSizeType = dangerSizeType.Large;
				break;
			case "Huge":
				dangerSizeType = dangerSizeType.Huge;
				break;
			case "Spooked":
				dangerSizeType = dangerSizeType.Spooked;
				break;
			case "AnnoyedAgent":
				dangerSizeType = dangerSizeType.AnnoyedAgent;
				break;
			case "ChunkSize":
				dangerSizeType = dangerSizeType.ChunkSize;
				break;
			case "ChunkSizePlus":
				dangerSizeType = dangerSizeType.ChunkSizePlus;
				break;
			case "HoleSize":
				dangerSizeType = dangerSizeType.HoleSize;
				break;
			case "ConveyorBeltSize":
				dangerSizeType = dangerSizeType.ConveyorBeltSize;
				break;
			case "Varied":
				dangerSizeType = dangerSizeType.Varied;
				break;
			}
			a = new Vector3(playfieldObject.tr.position.x, playfieldObject.tr.position.y, num);
			Danger danger = dangerPrefab;
			bool usingBox = false;
			// These sizes describe rectangular areas, so they use the box-collider prefab; every
			// other size uses the default prefab, whose CircleCollider2D radius is set further
			// down.
			if (dangerSize == "AnnoyedAgent" || dangerSize == "ChunkSize" || dangerSize == "ChunkSizePlus" || dangerSize == "HoleSize" || dangerSize == "ConveyorBeltSize" || dangerSize == "TrackSize" || dangerSize == "Varied") {
				danger = dangerBoxColliderPrefab;
				usingBox = true;
			}
			Danger danger2 = danger.Spawn(a);
			// Prison dangers go under the scene's "Dangers" object rather than moving with their
			// owner.
			if (dangerType == "Prison") {
				danger2.tr.parent = GameObject.Find("Dangers").transform;
			} else {
				danger2.tr.parent = playfieldObject.tr;
			}
			danger2.playfieldObject = playfieldObject;
			danger2.dangerType = dangerType;
			danger2.dangerTypeCode = dangerStatus;
			danger2.dangerSize = dangerSize;
			danger2.dangerSizeCode = dangerSizeType;
			danger2.startingChunk = playfieldObject.startingChunk;
			danger2.usingBox = usingBox;
			// An existing Spooked, AnnoyedAgent or MajorMinor danger stays as the object's
			// recorded danger; the new one exists alongside it without replacing the reference.
			if (playfieldObject.danger != null) {
				if (playfieldObject.danger.dangerSize != "Spooked" && playfieldObject.danger.dangerSize != "AnnoyedAgent" && playfieldObject.danger.dangerType != "MajorMinor") {
					playfieldObject.danger = danger2;
					playfieldObject.hasDanger = true;
				}
			} else {
				playfieldObject.danger = danger2;
				playfieldObject.hasDanger = true;
			}
			// The source agent from FindSourceAgent is overwritten when the object is itself
			// tagged Agent, so an agent always counts as its own source.
			danger2.agent = FindSourceAgent(playfieldObject);
			if (playfieldObject.hazardType == "NoFlee") {
				danger2.noFlee = true;
			}
			if (playfieldObject.CompareTag("Agent")) {
				danger2.agent = (Agent)playfieldObject;
			} else if (playfieldObject.CompareTag("ObjectReal")) {
				danger2.objectReal = (ObjectReal)playfieldObject;
			} else if (playfieldObject.CompareTag("Item")) {
				danger2.item = (Item)playfieldObject;
			}
			// Collider-less dangers are put on the game controller's list so that code elsewhere
			// can find them without physics contacts.
			if (flag2) {
				danger2.GetComponent<Collider2D>().enabled = false;
				gc.dangerListNoCollider.Add(danger2);
			} else {
				danger2.GetComponent<Collider2D>().enabled = true;
			}
			// Circle sizes set both dangerRadius and the collider radius, from 0.76 for Normal up
			// to 10.24 for Spooked. Box sizes set the collider size and cache half extents.
			switch (dangerSize) {
			case "Normal":
				danger2.dangerRadius = 0.76f;
				danger2.GetComponent<CircleCollider2D>().radius = danger2.dangerRadius;
				break;
			case "Medium":
				danger2.dangerRadius = 1f;
				danger2.GetComponent<CircleCollider2D>().radius = danger2.dangerRadius;
				break;
			case "Large":
				danger2.dangerRadius = 1.6f;
				danger2.GetComponent<CircleCollider2D>().radius = danger2.dangerRadius;
				break;
			case "Huge":
				danger2.dangerRadius = 6f;
				danger2.GetComponent<CircleCollider2D>().radius = danger2.dangerRadius;
				break;
			case "Spooked":
				danger2.dangerRadius = 10.24f;
				danger2.GetComponent<CircleCollider2D>().radius = danger2.dangerRadius;
				break;
			case "AnnoyedAgent":
				// The box matches the starting chunk's footprint. A shape below 5 is one 10.24
				// square, shape 5 is two squares laid vertically or horizontally depending on
				// chunkRotate, and shape 6 is 20.48 square. Any other combination keeps the
				// prefab's size. A 10.24 by 20.48 box gives half extents of 5.12 and 10.24.
				if (playfieldObject.startingChunkReal.shape < 5) {
					danger2.GetComponent<BoxCollider2D>().size = new Vector2(10.24f, 10.24f);
				} else if (playfieldObject.startingChunkReal.shape == 5 && playfieldObject.startingChunkReal.chunkRotate == 0) {
					danger2.GetComponent<BoxCollider2D>().size = new Vector2(10.24f, 20.48f);
				} else if (playfieldObject.startingChunkReal.shape == 5 && playfieldObject.startingChunkReal.chunkRotate == 1) {
					danger2.GetComponent<BoxCollider2D>().size = new Vector2(20.48f, 10.24f);
				} else if (playfieldObject.startingChunkReal.shape == 6) {
					danger2.GetComponent<BoxCollider2D>().size = new Vector2(20.48f, 20.48f);
				}
				// AnnoyedAgent alone re-centres the box on the chunk, so it covers the whole chunk
				// wherever the object stands.
				danger2.tr.position = playfieldObject.startingChunkReal.transform.position;
				danger2.dangerHalfWidth = danger2.GetComponent<BoxCollider2D>().size.x / 2f;
				danger2.dangerHalfHeight = danger2.GetComponent<BoxCollider2D>().size.y / 2f;
				break;
			case "ChunkSize":
				if (playfieldObject.startingChunkReal.shape < 5) {
					danger2.GetComponent<BoxCollider2D>().size = new Vector2(10.24f, 10.24f);
				} else if (playfieldObject.startingChunkReal.shape == 5 && playfieldObject.startingChunkReal.chunkRotate == 0) {
					danger2.GetComponent<BoxCollider2D>().size = new Vector2(10.24f, 20.48f);
				} else if (playfieldObject.startingChunkReal.shape == 5 && playfieldObject.startingChunkReal.chunkRotate == 1) {
					danger2.GetComponent<BoxCollider2D>().size = new Vector2(20.48f, 10.24f);
				} else if (playfieldObject.startingChunkReal.shape == 6) {
					danger2.GetComponent<BoxCollider2D>().size = new Vector2(20.48f, 20.48f);
				}
				danger2.dangerHalfWidth = danger2.GetComponent<BoxCollider2D>().size.x / 2f;
				danger2.dangerHalfHeight = danger2.GetComponent<BoxCollider2D>().size.y / 2f;
				break;
			case "ChunkSizePlus":
				if (playfieldObject.startingChunkReal.shape < 5) {
					// ChunkSizePlus adds 10 to each axis of the chunk box; one chunk becomes 20.24
					// square rather than 20.48.
					danger2.GetComponent<BoxCollider2D>().size = new Vector2(20.24f, 20.24f);
				} else if (playfieldObject.startingChunkReal.shape == 5 && playfieldObject.startingChunkReal.chunkRotate == 0) {
					danger2.GetComponent<BoxCollider2D>().size = new Vector2(20.24f, 30.48f);
				} else if (playfieldObject.startingChunkReal.shape == 5 && playfieldObject.startingChunkReal.chunkRotate == 1) {
					danger2.GetComponent<BoxCollider2D>().size = new Vector2(30.48f, 20.24f);
				} else if (playfieldObject.startingChunkReal.shape == 6) {
					danger2.GetComponent<BoxCollider2D>().size = new Vector2(30.48f, 30.48f);
				}
				danger2.dangerHalfWidth = danger2.GetComponent<BoxCollider2D>().size.x / 2f;
				danger2.dangerHalfHeight = danger2.GetComponent<BoxCollider2D>().size.y / 2f;
				break;
			case "HoleSize":
				// Pads the object's own box by 1.28 on each axis, which is 0.64 on every side; a
				// 2.56 box becomes 3.84.
				danger2.GetComponent<BoxCollider2D>().size = new Vector2(playfieldObject.GetComponent<BoxCollider2D>().size.x + 1.28f, playfieldObject.GetComponent<BoxCollider2D>().size.y + 1.28f);
				danger2.dangerHalfWidth = danger2.GetComponent<BoxCollider2D>().size.x / 2f;
				danger2.dangerHalfHeight = danger2.GetComponent<BoxCollider2D>().size.y / 2f;
				break;
			case "ConveyorBeltSize":
				// This cast throws unless the object really is a ConveyorBelt, so ConveyorBeltSize
				// must only be requested for belts.
				ConveyorBelt conveyorBelt = (ConveyorBelt)playfieldObject;
				danger2.GetComponent<BoxCollider2D>().size = new Vector2(conveyorBelt.noWalkZone.size.x, conveyorBelt.noWalkZone.size.y);
				danger2.transform.position = conveyorBelt.noWalkZone.transform.position;
				danger2.dangerHalfWidth = danger2.GetComponent<BoxCollider2D>().size.x / 2f;
				danger2.dangerHalfHeight = danger2.GetComponent<BoxCollider2D>().size.y / 2f;
				break;
			case "TrackSize":
				// Track dangers span the whole level width, centred at half of it, with a fixed
				// 1.28 height at the object's y.
				danger2.GetComponent<BoxCollider2D>().size = new Vector2(gc.loadLevel.levelSizePixels, 1.28f);
				danger2.tr.position = new Vector2(gc.loadLevel.levelSizePixels / 2f, playfieldObject.tr.position.y);
				danger2.dangerHalfWidth = danger2.GetComponent<BoxCollider2D>().size.x / 2f;
				danger2.dangerHalfHeight = danger2.GetComponent<BoxCollider2D>().size.y / 2f;
				break;
			case "Varied":
				// Varied takes its box from the object's local scale, so a 3 by 1 scaled object
				// gives half extents of 1.5 and 0.5.
				danger2.GetComponent<BoxCollider2D>().size = new Vector2(playfieldObject.tr.localScale.x, playfieldObject.tr.localScale.y);
				danger2.dangerHalfWidth = danger2.GetComponent<BoxCollider2D>().size.x / 2f;
				danger2.dangerHalfHeight = danger2.GetComponent<BoxCollider2D>().size.y / 2f;
				break;
			}
			// Captured after every size case has finished, because some cases move the danger.
			danger2.curPosition = danger2.tr.position;
			// Sets lifetime, hate and pathfinding penalty per type. Types with no case here, such
			// as Stop, keep the prefab defaults.
			switch (dangerType) {
			case "ReallyMinor":
				danger2.timer = 3f;
				break;
			case "Minor":
				danger2.timer = 7f;
				break;
			case "Major":
				danger2.dangerHate = 5;
				// A Major danger on an item changes no path penalties.
				if (danger2.item == null) {
					danger2.GetComponent<GraphUpdateScene>().penaltyDelta = 100000;
					StartCoroutine(UpdateDangerAfterLoad(danger2));
				}
				break;
			case "Gas":
				danger2.dangerHate = 5;
				StartCoroutine(UpdateDangerAfterLoad(danger2));
				break;
			case "BadMusic1":
				danger2.dangerHate = 5;
				StartCoroutine(UpdateDangerAfterLoad(danger2));
				break;
			case "BadMusic2":
				danger2.dangerHate = 5;
				StartCoroutine(UpdateDangerAfterLoad(danger2));
				break;
			case "Fire":
				danger2.dangerHate = 5;
				StartCoroutine(UpdateDangerAfterLoad(danger2));
				break;
			case "Prison":
				danger2.timer = 15f;
				danger2.prison = ((ObjectReal)playfieldObject).prisonObject;
				break;
			case "Targeted":
				danger2.timer = 15f;
				// Targeted dangers last 15 seconds by default, 60 when Spooked and 10 when
				// AnnoyedAgent. Each one starts with the requested target.
				if (dangerSize == "Spooked") {
					danger2.timer = 60f;
				} else if (dangerSize == "AnnoyedAgent") {
					danger2.timer = 10f;
				}
				danger2.dangerTargets.Add(dangerTarget);
				break;
			case "Hole":
				danger2.GetComponent<GraphUpdateScene>().penaltyDelta = 100000;
				StartCoroutine(UpdateDangerAfterLoad(danger2));
				break;
			case "Water":
				danger2.GetComponent<GraphUpdateScene>().penaltyDelta = 100000;
				StartCoroutine(UpdateDangerAfterLoad(danger2));
				break;
			case "ConveyorBelt":
				danger2.GetComponent<GraphUpdateScene>().penaltyDelta = 100000;
				StartCoroutine(UpdateDangerAfterLoad(danger2));
				break;
			case "FireSpewer":
				// FireSpewer still runs the graph update, but with a zero penalty.
				danger2.GetComponent<GraphUpdateScene>().penaltyDelta = 0;
				StartCoroutine(UpdateDangerAfterLoad(danger2));
				break;
			case "Tracks":
				danger2.GetComponent<GraphUpdateScene>().penaltyDelta = 2000;
				StartCoroutine(UpdateDangerAfterLoad(danger2));
				break;
			case "MajorMinor":
				break;
			}
			return danger2;
		}
		// Merge path: only a plain existing danger is updated, and only when both the existing
		// danger and the request are Minor or ReallyMinor.
		if (playfieldObject.danger.dangerSizeCode != dangerSizeType.Spooked && playfieldObject.danger.dangerSizeCode != dangerSizeType.AnnoyedAgent && playfieldObject.danger.dangerTypeCode != dangerStatus.MajorMinor) {
			// Minor always resets the timer to 7. ReallyMinor only raises it to 3, so a timer of
			// 1.5 becomes 3 while a timer of 5 stays at 5.
			if ((dangerType == "Minor" || dangerType == "ReallyMinor") && (playfieldObject.danger.dangerTypeCode == dangerStatus.Minor || playfieldObject.danger.dangerTypeCode == dangerStatus.ReallyMinor)) {
				if (dangerType == "Minor") {
					playfieldObject.danger.timer = 7f;
				} else if (dangerType == "ReallyMinor" && playfieldObject.danger.timer < 3f) {
					playfieldObject.danger.timer = 3f;
				}
				// The size can only grow to Huge with radius 6 and is never shrunk by a smaller
				// request.
				if (dangerSize != playfieldObject.danger.dangerSize && dangerSize == "Huge") {
					playfieldObject.danger.GetComponent<CircleCollider2D>().radius = 6f;
					playfieldObject.danger.dangerSize = "Huge";
					playfieldObject.danger.dangerSizeCode = dangerSizeType.Huge;
				}
				// The type is upgraded from ReallyMinor to Minor and never downgraded.
				if (dangerType != playfieldObject.danger.dangerType && dangerType == "Minor") {
					playfieldObject.danger.dangerType = "Minor";
					playfieldObject.danger.dangerTypeCode = dangerStatus.Minor;
				}
				// The merged danger is made collider-less and added to the list once, using the
				// Contains check to avoid duplicates.
				playfieldObject.danger.GetComponent<Collider2D>().enabled = false;
				if (!gc.dangerListNoCollider.Contains(playfieldObject.danger)) {
					gc.dangerListNoCollider.Add(playfieldObject.danger);
				}
			}
			return null;
		}
		return null;
	}

	/// <summary>
	/// Waits until loading completes plus one more frame before applying the graph update. It skips
	/// the update if the danger has been destroyed in the meantime.
	/// </summary>
	public IEnumerator UpdateDangerAfterLoad(Danger danger) {
		while (!gc.loadComplete) {
			yield return null;
		}
		yield return null;
		if (danger != null) {
			danger.GetComponent<GraphUpdateScene>().Apply();
		}
	}

	/// <summary>
	/// Helper tiles are queued, and their graph updates are applied in one pass once 50 have
	/// accumulated; tiles below that count are not applied here.
	/// </summary>
	public void SpawnPathingHelperTile(Vector3 spawnPosition) {
		GameObject gameObject = Instantiate(pathingHelperTilePrefab, spawnPosition, Quaternion.Euler(0f, 0f, 0f), gc.dangersNest.transform);
		pathingHelpers.Add(gameObject);
		if (pathingHelpers.Count >= 50) {
			for (int i = 0; i < pathingHelpers.Count; i++) {
				pathingHelpers[i].GetComponent<GraphUpdateScene>().Apply();
			}
			pathingHelpers.Clear();
		}
	}

	/// <summary>
	/// The light is placed at z -0.5 and, when an owner is given, is parented to it and stored as
	/// the owner's lightReal.
	/// </summary>
	public LightReal SpawnLightReal(Vector3 lightPos, PlayfieldObject playfieldObject, int lightRange) {
		Vector3 position = new Vector3(lightPos.x, lightPos.y, -0.5f);
		GameObject gameObject = Instantiate(lightRealPrefab, position, Quaternion.Euler(0f, 0f, 0f));
		LightReal component = gameObject.GetComponent<LightReal>();
		if (playfieldObject != null) {
			// Agent lights follow the AgentSprite found under the agent's first child rather than
			// the agent root.
			if (playfieldObject.playfieldObjectType == "Agent") {
				component.tr.SetParent(playfieldObject.tr.GetChild(0).transform.Find("AgentSprite").transform);
			} else {
				component.tr.SetParent(playfieldObject.tr);
			}
			playfieldObject.lightReal = component;
			// An alpha of 0 keeps the prefab's colour; any other value gives a white light with
			// that alpha.
			if (playfieldObject.lightAlpha != 0) {
				component.fancyLight.Color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, playfieldObject.lightAlpha);
			}
		}
		component.lightRange = lightRange;
		return component;
	}

	/// <summary>
	/// Returns null without spawning anything when gc.lightingType is "None".
	/// </summary>
	public LightTemp SpawnLightTemp(Vector3 lightPos, PlayfieldObject playfieldObject, string lightType) {
		if (gc.lightingType != "None") {
			Vector3 position = new Vector3(lightPos.x, lightPos.y, -0.5f);
			LightTemp lightTemp = null;
			// These types, and any type whose name contains "Bullet", use the second
			// temporary-light prefab.
			if (lightType == "Explosion" || lightType.Contains("Bullet") || lightType == "GunFlash" || lightType == "Lamp" || lightType == "Fire") {
				lightTemp = lightTemp2Prefab.Spawn(position);
			} else {
				lightTemp = lightTempPrefab.Spawn(position);
			}
			lightTemp.FakeSetActive();
			lightTemp.lightType = lightType;
			if (playfieldObject != null) {
				// Item lights attach to the RealImage child under ItemImage. An owner without that
				// path makes Find return null and the call throws.
				if (lightType == "Item") {
					lightTemp.tr.SetParent(playfieldObject.tr.Find("ItemImage").transform.Find("RealImage").transform);
				} else {
					lightTemp.tr.SetParent(playfieldObject.tr);
				}
				playfieldObject.lightTemp = lightTemp;
			} else {
				// A light with no owner is kept under the shared lightTransform.
				lightTemp.tr.parent = lightTransform;
			}
			lightTemp.SetupLight();
			return lightTemp;
		}
		return null;
	}

	/// <summary>
	/// Only range codes 0 and 1 are handled, giving 5 and 10; any other value leaves the light's
	/// range unchanged.
	/// </summary>
	public void SetLightRange(Light myLight, int lightRange, bool fancyLight) {
		switch (lightRange) {
		case 0:
			myLight.range = 5f;
			break;
		case 1:
			myLight.range = 10f;
			break;
		}
	}

	/// <summary>
	/// Convenience overload that passes a null parent transform to the full overload.
	/// </summary>
	public GameObject SpawnParticleEffect(string effectType, Vector3 particleEffectPos, float angle = 0f) {
		return SpawnParticleEffect(effectType, particleEffectPos, angle, (Transform)null);
	}
}
