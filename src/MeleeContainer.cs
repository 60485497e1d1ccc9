/*
 * Relays animation events to a Melee component, switching its damage, movement and attack flags.
 * Start must run before any callback, since each one reads melee.
 */
using UnityEngine;
// MeleeContainer holds melee animation callbacks.
public class MeleeContainer : MonoBehaviour
{
	// Unity lifecycle methods.
	private void Start()
	{
		// Depends on child order: the second child, then that child's first child.
		this.melee = base.transform.GetChild(1).transform.GetChild(0).GetComponent<Melee>();
	}
	// Callbacks.
	public void stopMeleeAnim()
	{
		// A successful backstab keeps the limited invisibility.
		if (this.melee.successfullyBackstabbed)
		{
		}
		else if (this.melee.agent.isPlayer == 0 || this.melee.agent.localPlayer)
		{
			this.melee.agent.statusEffects.RemoveInvisibleLimited();
		}
		this.melee.meleeHitbox.SetDisabled();
	}
	public void SetCanDamage()
	{
		if (this.melee.throwing)
		{
			// While throwing, the collider is never enabled here.
			return;
		}
		this.melee.canDamage = true;
		this.melee.boxCollider2D.enabled = true;
	}
	public void SetCantDamage()
	{
		this.melee.canDamage = false;
		this.melee.canMove = true;
		this.melee.specialLunge = false;
	}
	public void SetCanAttackAgain()
	{
		this.melee.agent.weaponCooldown = 0f;
		this.melee.canAttackAgain = true;
	}
	public void SetCanMove()
	{
		this.melee.canMove = true;
	}
	public Melee melee;
}
