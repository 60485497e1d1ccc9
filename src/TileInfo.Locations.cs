/*
 * Picks destination points on the tile grid for agents and checks tiles around a position for
 * water or ice. Each Find method follows the same pattern: draw up to 50 (or 100) random
 * candidates, test each against GetTileData flags, ownership and prison rules, lockdown zones,
 * wall and overlap queries, and line of sight, then return the first candidate that passes or a
 * fallback. FindSearchLocation hands off to FindWanderLocation in one level feeling. The flee
 * methods fall back to FindRandLocation. DetermineSwimInfo writes waterEdge flags into tileArray
 * and swim targets onto agents, and FindWanderLocation later reads both. DirtyWalls keeps a shared
 * counter of pending timers behind the wallsDirtied flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class TileInfo : MonoBehaviour {

    /// <summary>
    /// Draws up to 50 random grid points anywhere in the level, keeping a 1.28 margin from each
    /// edge. It returns the first point that passes the tile tests and has a wall within
    /// awayFromObjectsRadius whose object name does not contain "Border". When a radius is given,
    /// the point must also be clear of the listed object kinds within that radius.
    /// </summary>
    public Vector2 FindRandLocationNearWall(float awayFromObjectsRadius) {
        for (int tries = 0; tries < 50; tries++) {
            // Pick the random destination.
            float posX = 1.28f;
            float posX2 = gc.loadLevel.levelSizePixels - 1.28f;
            float posY = 1.28f;
            float posY2 = gc.loadLevel.levelSizePixels - 1.28f;

            // Dividing by 0.64, truncating to int and multiplying back floors the coordinate to a
            // multiple of the 0.64 tile size. For example, 3.0 / 0.64 = 4.6875, which truncates to
            // 4 and gives 2.56.
            Vector2 pos = new Vector2((int)(UnityEngine.Random.Range(posX, posX2) / 0.64f) * 0.64f,
            (int) (UnityEngine.Random.Range(posY, posY2) / 0.64f) * 0.64f);

            bool invalid = false;
            
            TileData tileData = GetTileData(pos);
            if (awayFromObjectsRadius > 0) {
                // Any of the listed kinds within the radius rejects the point. The last test has
                // the opposite sense: the point is also rejected when no Wall is found within the
                // radius.
                if (IsOverlapping(pos, "ObjectReal", awayFromObjectsRadius) != null ||
                    IsOverlapping(pos, "ObjectRealSprite", awayFromObjectsRadius) != null ||
                    IsOverlapping(pos, "ItemImage", awayFromObjectsRadius) != null ||
                    IsOverlapping(pos, "Hole", awayFromObjectsRadius) != null ||
                    IsOverlapping(pos, "Water", awayFromObjectsRadius) != null ||
                    IsOverlapping(pos, "ConveyorBelt", awayFromObjectsRadius) != null ||
                    IsOverlapping(pos, "Wall", awayFromObjectsRadius) == null) {
                    invalid = true;
                }
            }
            // Only the first matching condition in this chain is evaluated. Owned tiles, prison
            // tiles, hazards, ice, solid objects, anything overlapping and a wall on the tile
            // itself all disqualify the point.
            if (tileData.owner > 0) {
                invalid = true;
            } else if (tileData.prison > 0) {
                invalid = true;
            } else if (tileData.hole) {
                invalid = true;
            } else if (tileData.water) {
                invalid = true;
            } else if (tileData.ice) {
                invalid = true;
            } else if (tileData.conveyorBelt) {
                invalid = true;
            } else if (tileData.dangerousToWalk) {
                invalid = true;
            } else if (tileData.solidObject) {
                invalid = true;
            } else if (IsOverlapping(pos, "Anything") != null) {
                invalid = true;
            } else if (WallExist(tileData)) {
                invalid = true;
            }
            // With a radius of zero or below, this overlap query may return null, and the spot is
            // then rejected.
            if (!invalid) {
                // This overlap query runs again even when the radius was positive. The nearest
                // wall hit must exist and must not be a border wall, so the chosen point hugs an
                // interior wall rather than the level edge.
                GameObject wallGO = IsOverlapping(pos, "Wall", awayFromObjectsRadius);
                if (wallGO != null && wallGO.name.Contains("Border") == false) {
                    return pos;
                }
            }
        }

        
        // Callers receive Vector2.zero when all 50 tries fail, so zero has to be treated as "no
        // location found".
        return Vector2.zero;
    }

    /// <summary>
    /// Offsets pos by a random amount on each axis and returns the first offset point that passes
    /// the walkability tests. If all 50 tries fail, it returns pos unchanged. The result is not
    /// snapped to the tile grid.
    /// </summary>
    public Vector2 FindLocationNearLocation(Vector2 pos, Agent myAgent = null, float rangeNear = 0.32f, float rangeFar = 1.28f, bool accountForObstacles = true, bool notInside = false) {
        for (int tries = 0; tries < 50; tries++) {
            // Pick the random destination.
            float posX = UnityEngine.Random.Range(rangeNear, rangeFar);
            float posY = UnityEngine.Random.Range(rangeNear, rangeFar);
            // Each axis magnitude lies in [rangeNear, rangeFar] and gets a random sign, so the
            // candidates fill a square ring around pos. With the defaults, each axis is offset by
            // 0.32 to 1.28 in either direction, so no candidate lies within 0.32 of pos on both
            // axes at once.
            if (gc.percentChance(50)) {
                posX = -posX;
            }
            if (gc.percentChance(50)) {
                posY = -posY;
            }

            bool invalid = false;

            Vector2 finalPos = new Vector2(pos.x + posX, pos.y + posY);

            TileData tileData = GetTileData(finalPos);
            if (tileData.hole) {
                invalid = true;
            } else if (tileData.water) {
                invalid = true;
            } else if (tileData.conveyorBelt) {
                invalid = true;
            } else if (tileData.dangerousToWalk) {
                invalid = true;
            } else if (tileData.solidObject) {
                invalid = true;
            } else if (WallExist(tileData) && accountForObstacles == true) {
                invalid = true;
            } else if (IsOverlapping(finalPos, "Anything") != null && accountForObstacles == true) {
                invalid = true;
            } else if (IsOverlapping(finalPos, "Danger2") != null && accountForObstacles == true) {
                invalid = true;
            } else if (myAgent != null && accountForObstacles == true) {
                if (tileData.prison != myAgent.prisoner && tileData.prisonOpened == false) {
                    invalid = true;
                } else if (myAgent.movement.HasLOSPosition360IncludingObjects(finalPos) == false) {
                    invalid = true;
                }
            } else if (accountForObstacles == false) {
                if (GetWallMaterial(finalPos.x, finalPos.y) == wallMaterialType.Border || IsOverlapping(finalPos, "Hole") != null ||
                    IsOverlapping(finalPos, "Water") != null || IsOverlapping(finalPos, "ConveyorBelt") != null) {
                    invalid = true;
                }
            }
            if (notInside == true) {
                // This test runs after the chain regardless of its outcome. It rejects indoor
                // points, tiles with owner 55, and ClearFloor tiles that have any nonzero owner.
                if (IsIndoors(finalPos) == true || tileData.owner == 55 || (tileData.floorMaterial == floorMaterialType.ClearFloor && tileData.owner != 0)) {
                    invalid = true;
                }
            }
            if (!invalid) {
                return finalPos;
            }
        }
        return pos;
    }

    /// <summary>
    /// Returns the object's observeLocation when one is set, otherwise its current position.
    /// Assigning the Vector3 to a Vector2 drops the z component.
    /// </summary>
    public Vector2 FindCuriousObjectLocation(PlayfieldObject myObject) {
        Vector2 finalPos = myObject.curPosition;
        // A zero observeLocation stands for "not set", so an object can never direct observation
        // to the exact origin.
        if (myObject.observeLocation != Vector3.zero) {
            finalPos = myObject.observeLocation;
        }

        return (finalPos);
    }
    /// <summary>
    /// Projects candidate points ahead of the searcher in the direction where it last saw the
    /// fugitive, using the searcher's relationship record. The search range shrinks when line of
    /// sight is blocked, and after repeated blocks the last sighting position is used instead.
    /// </summary>
    public Vector2 FindSearchLocation(Agent searcher, Agent fugitive) {
        // In this level feeling the search becomes a plain wander, and FindWanderLocation then
        // also limits itself to indoor points.
        if (gc.levelFeeling == "HarmAtIntervals") {
            return FindWanderLocation(searcher, false);
        }
        
        searcher.SetFinalDestObject(null);

        Relationship rel = searcher.relationships.RelList2[fugitive.agentID];

        float angle = rel.lastSawAngle;
        Vector2 fallbackLocation = rel.lastSawPosition;
        // Candidates start between 5.4 and 10 units from the searcher. Each line-of-sight failure
        // divides both bounds by 1.4.
        float tryNearX = 5.4f;
        float tryNearY = 10;
        int numInvalid = 0;

        for (int tries = 0; tries < 50; tries++) {

            float rangeAway = UnityEngine.Random.Range(tryNearX, tryNearY);

            
            // The helper transform is moved to the searcher, rotated to lastSawAngle - 90 on z,
            // and then moved along its local up axis. Rotating local up by that angle points it
            // along lastSawAngle measured from the +x axis, so the candidate lies rangeAway units
            // in that direction.
            searcher.agentHelperTr.position = searcher.curPosition;
            searcher.agentHelperTr.eulerAngles = new Vector3(0, 0, angle-90);
            searcher.agentHelperTr.Translate(Vector2.up * rangeAway, Space.Self);
            Vector2 foundLocation = searcher.agentHelperTr.position;

            Vector2 finalPos = new Vector2(foundLocation.x, foundLocation.y);
            bool invalid = false;
            TileData tileData = GetTileData(finalPos);
            if (tileData.hole) {
                invalid = true;
            } else if (tileData.water) {
                invalid = true;
            } else if (tileData.conveyorBelt) {
                invalid = true;
            } else if (tileData.dangerousToWalk) {
                invalid = true;
            } else if (tileData.solidObject) {
                invalid = true;
            } else if (tileData.owner == 88 && searcher.ownerID == 0) {
                invalid = true;
            } else if (tileData.owner == 88 && searcher.ownerID != 0 && tileData.chunkID != searcher.startingChunk) {
                invalid = true;
            } else if (tileData.owner > 0 && tileData.owner != 88 &&
                tileData.owner != searcher.ownerID) {
                invalid = true;
            } else if (tileData.owner > 0 && tileData.owner != 88 &&
                tileData.owner == searcher.ownerID && tileData.chunkID != searcher.startingChunk) {
                invalid = true;
            } else if (DifferentLockdownZones(tileData, searcher.curTileData)) {
                invalid = true;
            } else if (tileData.prison > 0 && tileData.prison != searcher.prisoner) {
                invalid = true;
            } else if (tileData.prison > 0 && tileData.prison == searcher.prisoner && tileData.chunkID != searcher.startingChunk) {
                invalid = true;
            } else if (WallExist(tileData)) {
                invalid = true;
            } else if (IsOverlapping(finalPos, "Anything") != null) {
                invalid = true;
            } else if (searcher.movement.HasLOSPositionNormal(finalPos) == false) {
                if (numInvalid < 2) {
                    tryNearX = tryNearX / 1.4f;
                    tryNearY = tryNearY / 1.4f;
                    numInvalid++;
                    invalid = true;
                } else {
                    finalPos = fallbackLocation;
                }
            }
            if (!invalid) {
                return finalPos;
            }
        }
        // If 50 tries fail, the searcher stays where it is. Its transform position is converted to
        // a Vector2.
        return searcher.tr.position;
    }
    /// <summary>
    /// These overloads all forward to the five-argument version. Note that a call with two bools
    /// binds to (mustStayIndoors, wanderInOwnedProperty), not to mustBeOutdoors. A zero
    /// customPosition means "center on the starting position".
    /// </summary>
    public Vector2 FindWanderLocation(Agent searcher, bool wanderInOwnedProperty = false) {
        return FindWanderLocation(searcher, false, false, wanderInOwnedProperty, Vector2.zero);
    }
    public Vector2 FindWanderLocation(Agent searcher, bool wanderInOwnedProperty, Vector2 customPosition) {
        return FindWanderLocation(searcher, false, false, wanderInOwnedProperty, customPosition);
    }
    public Vector2 FindWanderLocation(Agent searcher, bool mustStayIndoors, bool mustBeOutdoors, bool wanderInOwnedProperty) {
        return FindWanderLocation(searcher, mustStayIndoors, mustBeOutdoors, wanderInOwnedProperty, Vector2.zero);
    }
    public Vector2 FindWanderLocation(Agent searcher, bool mustStayIndoors, bool wanderInOwnedProperty) {
        return FindWanderLocation(searcher, mustStayIndoors, false, wanderInOwnedProperty, Vector2.zero);
    }
    public Vector2 FindWanderLocation(Agent searcher, bool mustStayIndoors, bool wanderInOwnedProperty, Vector2 customPosition) {
        return FindWanderLocation(searcher, mustStayIndoors, false, wanderInOwnedProperty, customPosition);
    }
    /// <summary>
    /// Draws up to 50 grid points within 5.4 units of a center point and returns the first one that
    /// passes the tile, ownership, activity and visibility tests. Otherwise it returns the
    /// searcher's current transform position. The swim test relies on waterEdge and swimWaterID,
    /// which DetermineSwimInfo sets.
    /// </summary>
    public Vector2 FindWanderLocation(Agent searcher, bool mustStayIndoors, bool mustBeOutdoors, bool wanderInOwnedProperty, Vector2 customPosition) {
        searcher.SetFinalDestObject(null);

        bool searching = false;
        bool iceSkating = false;
        bool swimming = false;
        // The searcher counts as searching when the first subgoal of its first goal is named
        // "Search". That flag only adds the minor-danger test further down.
        if (searcher.brain.Goals[0].SubGoals.Count > 0) {
            if (searcher.brain.Goals[0].SubGoals[0].goalName == "Search") {
                searching = true;
            }
        }
        if (searcher.mostRecentGoalCode == goalType.IceSkate) {
            iceSkating = true;
        } else if (searcher.mostRecentGoalCode == goalType.Swim) {
            swimming = true;
        }

        bool indoorsOnly = false;
        // The HarmAtIntervals feeling forces indoor-only wandering, just as mustStayIndoors does.
        if (gc.levelFeeling == "HarmAtIntervals" || mustStayIndoors == true) {
            indoorsOnly = true;
        }

        // Because zero is the "no custom center" value, a customPosition at exactly the origin
        // falls back to startingPosition.
        Vector2 posCenter = searcher.startingPosition;
        if (customPosition != Vector2.zero) {
            posCenter = customPosition;
        }
        
        for (int tries = 0; tries < 50; tries++) {
            // Pick the random destination.
            float posX = Mathf.Clamp(posCenter.x - 5.4f, 1.28f, gc.loadLevel.levelSizePixels - 1.28f);
            float posX2 = Mathf.Clamp(posCenter.x + 5.4f, 1.28f, gc.loadLevel.levelSizePixels - 1.28f);
            float posY = Mathf.Clamp(posCenter.y - 5.4f, 1.28f, gc.loadLevel.levelSizePixels - 1.28f);
            float posY2 = Mathf.Clamp(posCenter.y + 5.4f, 1.28f, gc.loadLevel.levelSizePixels - 1.28f);

            Vector2 pos = new Vector2((int)(UnityEngine.Random.Range(posX, posX2) / 0.64f) * 0.64f,
            (int) (UnityEngine.Random.Range(posY, posY2) / 0.64f) * 0.64f);
            bool invalid = false;
            TileData tileData = GetTileData(pos);
            if (tileData.hole) {
                invalid = true;
            } else if (swimming == false && tileData.water) {
                invalid = true;
            } else if (tileData.conveyorBelt) {
                invalid = true;
            } else if (tileData.dangerousToWalk && !(tileData.spillOoze && searcher.preventStatusEffects)) {
                invalid = true;
            } else if (tileData.solidObject) {
                invalid = true;
            } else if (iceSkating == true && tileData.ice == false) {
                invalid = true;
            } else if (swimming == true && (tileData.water == false || tileData.waterEdge == true ||
                tileData.waterRealID != searcher.swimWaterID)) {
                invalid = true;
            } else if (tileData.owner == 88 && searcher.ownerID == 0) {
                invalid = true;
            } else if (tileData.owner == 88 && searcher.ownerID != 0 && tileData.chunkID != searcher.startingChunk) {
                invalid = true;
            } else if (tileData.owner > 0 && tileData.owner != 88 &&
                tileData.owner != searcher.ownerID && wanderInOwnedProperty == false) {
                invalid = true;
            } else if (tileData.owner > 0 && tileData.owner != 88 &&
                tileData.owner == searcher.ownerID && tileData.chunkID != searcher.startingChunk) {
                invalid = true;
            } else if (DifferentLockdownZones(tileData, searcher.curTileData)) {
                invalid = true;
            } else if (tileData.prison > 0 && tileData.prison != searcher.prisoner) {
                invalid = true;
            } else if (tileData.prison > 0 && tileData.prison == searcher.prisoner && tileData.chunkID != searcher.startingChunk) {
                invalid = true;
            } else if (WallExist(tileData)) {
                invalid = true;
            } else if (IsOverlapping(pos, "Anything") != null && swimming == false) {
                invalid = true;
            } else if (searching == true) {
                GameObject dangerGO = IsOverlapping(pos, "Danger");
                if (dangerGO != null && dangerGO.GetComponent<Danger>().dangerType == "Minor") {
                    invalid = true;
                }
            }
            // Outside ice skating, swimming or a retreat indoors, the searcher rejects points it
            // can already see in 360 degrees, so walkers head somewhere currently out of view.
            if (invalid == false && iceSkating == false && swimming == false && searcher.retreatedIndoors == false &&
                searcher.movement.HasLOSPosition360(pos) == true) {
                invalid = true;
            }
            if (indoorsOnly == true && IsIndoors(pos) == false) {
                invalid = true;
            }
            if (mustBeOutdoors == true && IsIndoors(pos) == true) {
                invalid = true;
            }
            if (!invalid) {
                return pos;
            }
        }

        return (searcher.tr.position);
    }
    /// <summary>
    /// Draws wander points within 5.4 units of the cop's starting position, with stricter rules:
    /// any owned or prison tile is refused. When canBeInView is false, the point must be out of
    /// sight. When it is true, the point may be visible but must be at least 4 units away.
    /// </summary>
    public Vector2 FindWanderLocationCop(Agent searcher, bool canBeInView) {
        searcher.SetFinalDestObject(null);

       
        for (int tries = 0; tries < 50; tries++) {
            // Pick the random destination.
            float posX = Mathf.Clamp(searcher.startingPosition.x - 5.4f, 1.28f, gc.loadLevel.levelSizePixels - 1.28f);
            float posX2 = Mathf.Clamp(searcher.startingPosition.x + 5.4f, 1.28f, gc.loadLevel.levelSizePixels - 1.28f);
            float posY = Mathf.Clamp(searcher.startingPosition.y - 5.4f, 1.28f, gc.loadLevel.levelSizePixels - 1.28f);
            float posY2 = Mathf.Clamp(searcher.startingPosition.y + 5.4f, 1.28f, gc.loadLevel.levelSizePixels - 1.28f);

            Vector2 pos = new Vector2((int)(UnityEngine.Random.Range(posX, posX2) / 0.64f) * 0.64f,
            (int)(UnityEngine.Random.Range(posY, posY2) / 0.64f) * 0.64f);
            bool invalid = false;
            TileData tileData = GetTileData(pos);
            // Landing a candidate on spilled ooze ends the search at once. Unless the cop is
            // protected by preventStatusEffects, it retreats indoors and stays at its current
            // position.
            if (tileData.spillOoze == true && searcher.preventStatusEffects == false) {
                // Retreat indoors
                searcher.RetreatIndoors();
                return searcher.curPosition;
            } else if (tileData.hole) {
                invalid = true;
            } else if (tileData.water) {
                invalid = true;
            } else if (tileData.conveyorBelt) {
                invalid = true;
            } else if (tileData.dangerousToWalk && !(tileData.spillOoze && searcher.preventStatusEffects)) {
                invalid = true;
            } else if (tileData.solidObject) {
                invalid = true;
            } else if (tileData.owner > 0) {
                invalid = true;
            } else if (tileData.prison > 0) {
                invalid = true;
            } else if (DifferentLockdownZones(tileData, searcher.curTileData)) {
                invalid = true;
            } else if (IsOverlapping(pos, "Anything") != null) {
                invalid = true;
            } else if (WallExist(tileData)) {
                invalid = true;
            } else if (canBeInView == false) {
                if (searcher.movement.HasLOSPosition360(pos) == true) {
                    invalid = true;
                }
            } else if (canBeInView == true) {
                if (Vector2.Distance(searcher.curPosition, pos) <4) {
                    invalid = true;
                }
            }
            if (!invalid) {
                return pos;
            }
        }
        // After 50 failed out-of-view tries, the search runs once more accepting visible points.
        // That second call has canBeInView true, so the recursion stops there and falls back to
        // curPosition.
        if (canBeInView == false) {
            return FindWanderLocationCop(searcher, true);
        }

        return searcher.curPosition;
    }
    /// <summary>
    /// Scores up to 50 candidates against a danger source and keeps the best one in
    /// fallbackLocation. It does not return early. Without runFar, candidates come from
    /// GetFleeLocation. With runFar, or when dangerSource is null, they are random grid points over
    /// the whole level.
    /// </summary>
    public Vector2 FindFleeDangerLocation(Agent searcher, Danger dangerSource, bool runFar) {
        searcher.SetFinalDestObject(null);

        // With runFar, the current position serves as the starting fallback. Without runFar, the
        // start is the origin, which also acts as the "nothing chosen" marker tested at the end.
        Vector2 fallbackLocation = Vector2.zero;
        if (runFar == true) {
            fallbackLocation = searcher.curPosition;
        }

        bool sourceValid = false;
        Vector2 dangerSourcePos = Vector2.zero;
        float fleeRange = 0;
        if (dangerSource != null) {
            sourceValid = true;
            dangerSourcePos = dangerSource.tr.position;
            // Only "ReallyMinor" dangers use half their dangerRadius as the minimum clearance.
            // Every other danger type requires 10 units. A null source leaves fleeRange at 0 and
            // skips the clearance test.
            fleeRange = dangerSource.dangerRadius/2f;
            if (dangerSource.dangerType != "ReallyMinor") {
                fleeRange = 10;
            }
        }
        
        for (int tries = 0; tries < 50; tries++) {
            // Pick the random destination.
            Vector2 pos = Vector2.zero;
            
            if (sourceValid == true) {
                if (runFar == false) {
                    pos = GetFleeLocation(searcher, dangerSourcePos);
                } else {
                    pos = new Vector2((int)(UnityEngine.Random.Range(0.64f, gc.loadLevel.levelSizePixels-0.64f) / 0.64f) * 0.64f,
                        (int)(UnityEngine.Random.Range(0.64f, gc.loadLevel.levelSizePixels-0.64f) / 0.64f) * 0.64f);
                }
            } else {
                pos = new Vector2((int)(UnityEngine.Random.Range(0.64f, gc.loadLevel.levelSizePixels - 0.64f) / 0.64f) * 0.64f,
                        (int)(UnityEngine.Random.Range(0.64f, gc.loadLevel.levelSizePixels - 0.64f) / 0.64f) * 0.64f);
            }
            bool invalid = false;
            TileData tileData = GetTileData(pos);
            if (tileData.hole) {
                invalid = true;
            } else if (tileData.water) {
                invalid = true;
            } else if (tileData.conveyorBelt) {
                invalid = true;
            } else if (tileData.dangerousToWalk) {
                invalid = true;
            } else if (tileData.solidObject) {
                invalid = true;
            } else if (tileData.owner == 88 && searcher.ownerID == 0) {
                invalid = true;
            } else if (tileData.owner == 88 && searcher.ownerID != 0 && tileData.chunkID != searcher.startingChunk) {
                invalid = true;
            } else if (tileData.owner > 0 && tileData.owner != 88 &&
                tileData.owner != searcher.ownerID) {
                invalid = true;
            } else if (tileData.owner > 0 && tileData.owner != 88 &&
                tileData.owner == searcher.ownerID && tileData.chunkID != searcher.startingChunk) {
                invalid = true;
            } else if (DifferentLockdownZones(tileData, searcher.curTileData)) {
                invalid = true;
            } else if (tileData.prison > 0 && tileData.prison != searcher.prisoner) {
                invalid = true;
            } else if (tileData.prison > 0 && tileData.prison == searcher.prisoner && tileData.chunkID != searcher.startingChunk) {
                invalid = true;
            } else if (WallExist(tileData)) {
                invalid = true;
            } else if (IsOverlapping(pos, "Anything") != null) {
                invalid = true;
            } else if (runFar == true && Vector2.Distance(searcher.curPosition, pos) < 30) {
                invalid = true;
            }
            if (invalid == false) {
                bool valid2 = true;
                // Sources with usingBox skip the radial clearance test entirely. Otherwise the
                // point must be strictly farther than fleeRange from the source center.
                if (sourceValid == true && dangerSource.usingBox == false) {
                    float distToCenterOfSource = Vector2.Distance(pos, dangerSourcePos);
                    if (distToCenterOfSource > fleeRange) {
                        valid2 = true;
                    } else {
                        valid2 = false;
                    }
                }

                if (valid2 == true) {
                    // Without runFar, a candidate replaces the fallback when it is closer to the
                    // searcher than the current fallback. The first comparison is against the
                    // distance to the origin. With runFar, the fallback starts at distance 0, so
                    // the first passing point is taken, and after that only points at least as far
                    // as the current fallback replace it. The result is the farthest passing
                    // point.
                    if (Vector2.Distance(searcher.curPosition, pos) < Vector2.Distance(searcher.curPosition, fallbackLocation)) {
                        if (runFar == false) {
                            fallbackLocation = pos;
                        }
                    } else {
                        if (runFar == true) {
                            fallbackLocation = pos;
                        }
                    }
                }
            }
        }
        // A fallback still at zero means no candidate passed, or that the searcher started at the
        // origin with runFar. Either way a random location is used instead.
        if (fallbackLocation == Vector2.zero) {
            return FindRandLocation(searcher);
        }
        return fallbackLocation;
    }
    /// <summary>
    /// Samples flee points from GetFleeLocation away from the pursuer and accepts the first that
    /// passes the usual walkability, ownership, prison and lockdown tests. If none passes in 50
    /// tries, it falls back to FindRandLocation.
    /// </summary>
    public Vector2 FindFleeAgentLocation(Agent searcher, PlayfieldObject pursuer) {
        searcher.SetFinalDestObject(null);

        for (int tries = 0; tries < 50; tries++) {
            // Pick the random destination.
            Vector2 pos = Vector2.zero;

            pos = GetFleeLocation(searcher, pursuer.curPosition);

            bool invalid = false;
            TileData tileData = GetTileData(pos);
            if (tileData.hole) {
                invalid = true;
            } else if (tileData.water) {
                invalid = true;
            } else if (tileData.conveyorBelt) {
                invalid = true;
            } else if (tileData.dangerousToWalk) {
                invalid = true;
            } else if (tileData.solidObject) {
                invalid = true;
            } else if (tileData.owner == 88 && searcher.ownerID == 0) {
                invalid = true;
            } else if (tileData.owner == 88 && searcher.ownerID != 0 && tileData.chunkID != searcher.startingChunk) {
                invalid = true;
            } else if (tileData.owner > 0 && tileData.owner != 88 &&
                tileData.owner != searcher.ownerID) {
                invalid = true;
            } else if (tileData.owner > 0 && tileData.owner != 88 &&
                tileData.owner == searcher.ownerID && tileData.chunkID != searcher.startingChunk) {
                invalid = true;
            } else if (DifferentLockdownZones(tileData, searcher.curTileData)) {
                invalid = true;
            } else if (tileData.prison > 0 && tileData.prison != searcher.prisoner) {
                invalid = true;
            } else if (tileData.prison > 0 && tileData.prison == searcher.prisoner && tileData.chunkID != searcher.startingChunk) {
                invalid = true;
            } else if (WallExist(tileData)) {
                invalid = true;
            } else if (IsOverlapping(pos, "Anything") != null) {
                invalid = true;
            } else {
                // An accepted point must be at least 6 units from the pursuer and no closer to it
                // than the searcher is now. This ensures the move actually increases separation.
                float distFromSource = Vector2.Distance(pursuer.curPosition, pos);
                if (distFromSource < 6) {
                    invalid = true;
                } else if (distFromSource < Vector2.Distance(pursuer.curPosition, searcher.curPosition)) {
                    invalid = true;
                }
            }
            if (!invalid) {
                return pos;
            }
        }
        return FindRandLocation(searcher);
    }

    /// <summary>
    /// Finds an indoor chunk the searcher may shelter in. It samples up to 100 grid points indoors
    /// in the searcher's lockdown zone, then looks for a living agent with an owner ID whose
    /// starting chunk matches the tile. It returns a chunk position, an owner's starting position,
    /// or Vector2.zero when nothing fits.
    /// </summary>
    public Vector2 FindSafeIndoorChunk(Agent searcher, int thisTry) {
        for (int tries = 0; tries < 100; tries++) {
            // Pick the random destination.
            float posX;
            float posX2;
            float posY;
            float posY2 = 0;
            // thisTry widens the search area. Try 0 uses ±4 around the starting chunk, but only
            // when one exists, and otherwise falls through to the whole level. Try 1 uses ±20
            // around the starting position. Any other value uses the whole level.
            if (thisTry == 0 && searcher.hasStartingChunkReal) {
                posX = Mathf.Clamp(searcher.startingChunkReal.transform.position.x - 4f, 1.28f, gc.loadLevel.levelSizePixels - 1.28f);
                posX2 = Mathf.Clamp(searcher.startingChunkReal.transform.position.x + 4f, 1.28f, gc.loadLevel.levelSizePixels - 1.28f);
                posY = Mathf.Clamp(searcher.startingChunkReal.transform.position.y - 4, 1.28f, gc.loadLevel.levelSizePixels - 1.28f);
                posY2 = Mathf.Clamp(searcher.startingChunkReal.transform.position.y + 4, 1.28f, gc.loadLevel.levelSizePixels - 1.28f);
            } else if (thisTry == 1) {
                posX = Mathf.Clamp(searcher.startingPosition.x - 20f, 1.28f, gc.loadLevel.levelSizePixels - 1.28f);
                posX2 = Mathf.Clamp(searcher.startingPosition.x + 20f, 1.28f, gc.loadLevel.levelSizePixels - 1.28f);
                posY = Mathf.Clamp(searcher.startingPosition.y - 20f, 1.28f, gc.loadLevel.levelSizePixels - 1.28f);
                posY2 = Mathf.Clamp(searcher.startingPosition.y + 20f, 1.28f, gc.loadLevel.levelSizePixels - 1.28f);
            } else {
                posX = 1.28f;
                posX2 = gc.loadLevel.levelSizePixels - 1.28f;
                posY = 1.28f;
                posY2 = gc.loadLevel.levelSizePixels - 1.28f;
            }
            

            Vector2 pos = new Vector2((int)(UnityEngine.Random.Range(posX, posX2) / 0.64f) * 0.64f,
            (int)(UnityEngine.Random.Range(posY, posY2) / 0.64f) * 0.64f);

            bool validLocationFound = false;
            TileData tileData = GetTileData(pos);

            Agent ownerAgent = null;

            if (IsIndoors(pos, false) && DifferentLockdownZones(tileData, searcher.curTileData) == false) {
                int numOwnersFound = 0;
                for (int j = 0; j < gc.agentList.Count; j++) {
                    Agent ownerPotential = gc.agentList[j];

                    if (ownerPotential.startingChunk == tileData.chunkID && ownerPotential.ownerID != 0 && ownerPotential.dead == false) {
                        // An owner is accepted outright when it does not protect property, or on
                        // try 3 and later. A protective owner is accepted only if its relationship
                        // to the searcher is Aligned, Loyal or Friendly. Otherwise it is counted.
                        if (ownerPotential.objectMult.modProtectsProperty == 0 || thisTry >= 3) {
                            validLocationFound = true;
                            ownerAgent = ownerPotential;
                            break;
                        } else {
                            relStatus myRel = ownerPotential.relationships.GetRelCode(searcher);
                            if (myRel == relStatus.Aligned || myRel == relStatus.Loyal || myRel == relStatus.Friendly) {
                                validLocationFound = true;
                                ownerAgent = ownerPotential;
                                break;
                            } else {
                                numOwnersFound++;
                            }
                        }

                    }
                }
                // This branch runs whenever no unfriendly protective owner was counted, which
                // includes the case where the first matching owner was accepted. It returns the
                // matching chunk's position before the owner's starting position is reached. The
                // owner path below is therefore taken only after a counted owner, or when the
                // chunk is not listed.
                if (numOwnersFound == 0) {
                    for (int j = 0; j < gc.loadLevel.levelChunks.Count; j++) {
                        Chunk isChunk = gc.loadLevel.levelChunks[j];

                        if (isChunk.chunkID == tileData.chunkID) {
                            return (isChunk.gameObject.transform.position);
                        }
                    }
                }
            }
            if (validLocationFound) {
                return ownerAgent.startingPosition;
            }
        }

        // Callers get Vector2.zero when all 100 samples fail.
        return Vector2.zero;
    }


    public void DirtyWalls() {
        DirtyWalls(0.1f);
    }

    /// <summary>
    /// numWallsDirtied counts pending timers, so overlapping calls keep wallsDirtied true until the
    /// last one expires. For example, calls at 0 and 0.05 with 0.1 each raise the count to 2. It
    /// drops to 1 at 0.1 while the flag stays set, and to 0 at 0.15, when the flag clears.
    /// </summary>
    public void DirtyWalls(float timeLength) {
        wallsDirtied = true;
        numWallsDirtied++;
        StartCoroutine(DirtyWalls2(timeLength));
    }

    public IEnumerator DirtyWalls2(float timeLength) {
        yield return new WaitForSeconds(timeLength);
        numWallsDirtied--;
        if (numWallsDirtied == 0) {
            wallsDirtied = false;
        }
    }

    /// <summary>
    /// Marks each water tile that has a non-water tile directly above, below, left or right as
    /// waterEdge. It then binds every agent whose default goal is Swim to a Water body: the one
    /// under it, or otherwise the nearest entry in watersList by transform distance.
    /// </summary>
    public void DetermineSwimInfo() {
        // Indices run from 1 to 158, so the border row and column are never tested and the i±1 and
        // j±1 lookups stay within indices 0 to 159.
        for (int i = 1; i < 159; i++) {
            for (int j = 1; j < 159; j++) {
                if (tileArray[i, j].water == true) {
                    if (tileArray[i + 1, j].water == false || tileArray[i - 1, j].water == false ||
                        tileArray[i, j + 1].water == false || tileArray[i, j - 1].water == false) {
                        tileArray[i,j].waterEdge = true;
                    }
                }
            }
        }


        for (int i = 0; i < gc.agentList.Count; i++) {
            Agent isAgent = gc.agentList[i];

            if (isAgent.defaultGoalCode == goalType.Swim) {
                Water waterReal = gc.tileInfo.GetTileData(isAgent.tr.position).waterReal;
                if (waterReal != null) {
                    isAgent.swimWater = waterReal;
                    isAgent.swimWaterID = waterReal.UID;
                } else {
                    Water closestWater = null;
                    // 9999 serves as the starting best distance. Any water closer than that wins.
                    // If watersList is empty, an error is logged and the agent's swim fields are
                    // left untouched.
                    float closestDist = 9999;
                    for (int j = 0; j < gc.watersList.Count; j++) {
                        Water isWater = gc.watersList[j];

                        float distToWater = Vector2.Distance(isAgent.tr.position, isWater.tr.position);
                        if (distToWater < closestDist) {
                            closestWater = isWater;
                            closestDist = distToWater;
                        }
                    }
                    if (closestWater != null) {
                        isAgent.swimWater = closestWater;
                        isAgent.swimWaterID = closestWater.UID;
                    } else {
                        Debug.LogError(isAgent + " - NO WATER");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns true if any of the tiles listed below, each one 0.64-unit tile step from myPos, is
    /// water. On levelTheme values below 2, it returns false without looking up any tiles.
    /// </summary>
    public bool WaterNearby(Vector3 myPos) {
        if (gc.levelTheme >= 2) {
            // Check neighbouring tiles
            if (gc.tileInfo.GetTileData(new Vector2(myPos.x, myPos.y + 0.64f)).water ||
                gc.tileInfo.GetTileData(new Vector2(myPos.x + 0.64f, myPos.y + 0.64f)).water ||
                gc.tileInfo.GetTileData(new Vector2(myPos.x + 0.64f, myPos.y + 0.64f)).water ||
                gc.tileInfo.GetTileData(new Vector2(myPos.x + 0.64f, myPos.y)).water ||
                gc.tileInfo.GetTileData(new Vector2(myPos.x, myPos.y - 0.64f)).water ||
                gc.tileInfo.GetTileData(new Vector2(myPos.x - 0.64f, myPos.y - 0.64f)).water ||
                gc.tileInfo.GetTileData(new Vector2(myPos.x - 0.64f, myPos.y - 0.64f)).water ||
                gc.tileInfo.GetTileData(new Vector2(myPos.x - 0.64f, myPos.y)).water) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Performs the same test as WaterNearby but at offsets of 1.28, two tile steps away. It also
    /// returns false outright below levelTheme 2.
    /// </summary>
    public bool WaterNearby2(Vector3 myPos) {
        if (gc.levelTheme >= 2) {
            // Check tiles two steps away
            if (gc.tileInfo.GetTileData(new Vector2(myPos.x, myPos.y + 1.28f)).water ||
                gc.tileInfo.GetTileData(new Vector2(myPos.x + 1.28f, myPos.y + 1.28f)).water ||
                gc.tileInfo.GetTileData(new Vector2(myPos.x + 1.28f, myPos.y + 1.28f)).water ||
                gc.tileInfo.GetTileData(new Vector2(myPos.x + 1.28f, myPos.y)).water ||
                gc.tileInfo.GetTileData(new Vector2(myPos.x, myPos.y - 1.28f)).water ||
                gc.tileInfo.GetTileData(new Vector2(myPos.x - 1.28f, myPos.y - 1.28f)).water ||
                gc.tileInfo.GetTileData(new Vector2(myPos.x - 1.28f, myPos.y - 1.28f)).water ||
                gc.tileInfo.GetTileData(new Vector2(myPos.x - 1.28f, myPos.y)).water) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Performs the same neighbour pattern as WaterNearby but tests the ice flag. It is likewise
    /// gated on levelTheme 2 or higher.
    /// </summary>
    public bool IceNearby(Vector3 myPos) {
        if (gc.levelTheme >= 2) {
            // Check neighbouring tiles
            if (gc.tileInfo.GetTileData(new Vector2(myPos.x, myPos.y + 0.64f)).ice ||
                gc.tileInfo.GetTileData(new Vector2(myPos.x + 0.64f, myPos.y + 0.64f)).ice ||
                gc.tileInfo.GetTileData(new Vector2(myPos.x + 0.64f, myPos.y + 0.64f)).ice ||
                gc.tileInfo.GetTileData(new Vector2(myPos.x + 0.64f, myPos.y)).ice ||
                gc.tileInfo.GetTileData(new Vector2(myPos.x, myPos.y - 0.64f)).ice ||
                gc.tileInfo.GetTileData(new Vector2(myPos.x - 0.64f, myPos.y - 0.64f)).ice ||
                gc.tileInfo.GetTileData(new Vector2(myPos.x - 0.64f, myPos.y - 0.64f)).ice ||
                gc.tileInfo.GetTileData(new Vector2(myPos.x - 0.64f, myPos.y)).ice) {
                return true;
            }
        }
        return false;
    }
}
