/*
 * Finds the Gun on the first child of its first child at start; stopShootAnim clears that gun's
 * shot flags and plays "GunContainerNoAnim".
 */
using UnityEngine;
using UnityEngine.UI;

public class GunContainer : MonoBehaviour
{
    public Gun gun;

	public GunContainer()
	{
	}

    void Start()
    {
        gun = transform.GetChild(0).transform.GetChild(0).GetComponent<Gun>();
    }

    public void stopShootAnim()
    {
        gun.shootAnimPlaying = false;
        gun.gunContainerAnim.Play("GunContainerNoAnim");
        gun.firstShotCompleted = false;
    }
}
