/*
 * Handles trigger contacts for a bullet's child collider and decides whether the parent Bullet is
 * stopped and destroyed. Awake takes the Bullet from the parent and copies its gc reference. Both
 * trigger callbacks pass into CollideWithWall, which applies the per-type rules, plays the hit
 * effect, may spawn fire on wooden walls, and then calls DestroyMe.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BulletCollider : MonoBehaviour
{
  public Bullet myBullet;

  private void Awake()
  {
    // Needs the collider to sit directly under a GameObject that has a Bullet; gc holds whatever
    // that Bullet's gc was at this moment.
    this.myBullet = this.transform.parent.GetComponent<Bullet>();
    this.gc = this.myBullet.gc;
  }

  private void OnTriggerEnter2D(UnityEngine.Collider2D other)
  {
    if (this.myBullet.destroying)
    {
      return;
    }
    this.CollideWithWall(other);
  }

  private void OnTriggerStay2D(UnityEngine.Collider2D other)
  {
    // Overlaps that are still going on are re-tested only for bullets flagged needsOnTriggerStay.
    if (!this.myBullet.destroying && this.myBullet.needsOnTriggerStay)
    {
      this.CollideWithWall(other);
    }
  }

  public void CollideWithWall(UnityEngine.Collider2D other)
  {
    // Walls stop every bullet type except GhostBlaster, and ObjectRealSprite objects count only
    // for LeafBlower; fake-destroyed bullets ignore all contacts.
    if (!this.myBullet.fakeDestroyed && ((other.CompareTag("Wall") && this.myBullet.bulletType != bulletStatus.GhostBlaster) || (other.CompareTag("ObjectRealSprite") && this.myBullet.bulletType == bulletStatus.LeafBlower)))
    {
      bool shouldDestroy = true;
      UnityEngine.Vector3 position = other.transform.position;
      // A wall named with "Front" that lies above the bullet lets it pass, unless the bullet is
      // Fire.
      if (position.y > this.myBullet.tr.position.y && other.name.Contains("Front") && this.myBullet.bulletType != bulletStatus.Fire)
      {
        shouldDestroy = false;
      }
      // For a LeafBlower hitting an object, the object's state replaces the earlier decision:
      // objects that block view stop it, and open doors and broken windows let it through.
      if (this.myBullet.bulletType == bulletStatus.LeafBlower && other.CompareTag("ObjectRealSprite"))
      {
        ObjectReal component = other.GetComponent<ObjectSprite>().objectReal;
        if (component.blocksView)
        {
          shouldDestroy = true;
        }
        else
        {
          shouldDestroy = false;
        }
        if (component.objectName == "Door")
        {
          Door door = (Door)component;
          if (door.open)
          {
            shouldDestroy = false;
          }
          else
          {
            shouldDestroy = true;
          }
        }
        else if (component.objectName == "Window")
        {
          Window window = (Window)component;
          if (window.broken)
          {
            shouldDestroy = false;
          }
          else
          {
            shouldDestroy = true;
          }
        }
      }
      if (shouldDestroy)
      {
        this.myBullet.BulletHitEffect(other.gameObject);
        if (this.myBullet.bulletType == bulletStatus.Fire)
        {
          // Fire spawns only when the tile at the wall's position has a wooden wall material.
          TileData tileData = this.gc.tileInfo.GetTileData(other.transform.position);
          if (tileData.wallMaterial == wallMaterialType.Wood)
          {
            this.gc.spawnerMain.SpawnFire(this.myBullet, other.gameObject);
          }
        }
        this.myBullet.DestroyMe();
      }
    }
  }

  public GameController gc;
}
