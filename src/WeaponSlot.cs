/*
 * Shows the agent's equipped weapon icon and count in a HUD slot. Awake caches the child widgets,
 * Start finds the agent through the parent NonClickableGUI, and Update copies
 * database.equippedWeapon every frame. Counts appear only for projectile, thrown or melee weapons
 * other than Fist. They turn red and larger at or below the item's low-count threshold.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WeaponSlot : MonoBehaviour
{
    private GameController gc;

    public InvItem item;
    private Agent agent;
    public InvDatabase database;
    public InvInterface invInterface;

    private Image itemImage;
    private Text countText;

    private int previousCount;

    private void Awake()
    {
        // The first child must hold an Image and the second a Text.
        itemImage = gameObject.transform.GetChild(0).GetComponent<Image>();
        countText = gameObject.transform.GetChild(1).GetComponent<Text>();
    }

    // Start is called before the first frame update
    void Start()
    {
        agent = transform.GetComponentInParent<NonClickableGUI>().agent;

        database = agent.GetComponent<InvDatabase>();
        invInterface = agent.mainGUI.invInterface;
    }

    /// <summary>
    /// The count shows white for two frames, then turns red again.
    /// </summary>
    public IEnumerator itemCountFlash()
    {
        countText.color = Color.white;
        yield return null;
        yield return null;
        countText.color = Color.red;
    }

    // Update is called once per frame
    void Update()
    {
        if(database.equippedWeapon != null)
        {
            item = database.equippedWeapon;
            itemImage.enabled = true;
            itemImage.sprite = item.itemIcon;

            if (item.itemType == "WeaponProjectile" || item.itemType == "WeaponThrown" || item.itemType == "WeaponMelee")
            {
                if (item.invItemName != "Fist")
                {
                    // The text is rewritten only when the count changed or the text was hidden.
                    if(item.invItemCount != previousCount || !countText.enabled)
                    {
                        countText.text = item.invItemCount.ToString();
                    }

                    countText.enabled = true;

                    // With threshold 3, a count of 3 is red at scale 0.2; a count of 4 is white at
                    // 0.15.
                    if(item.lowCountThreshold >= item.invItemCount)
                    {
                        countText.color = Color.red;
                        countText.rectTransform.localScale = new Vector3(20 * 0.01f, 20 * 0.01f, 1f);

                        // previousCount carries over from the last equipped item, so switching to
                        // a weapon with a lower, low count also flashes.
                        if(item.invItemCount < previousCount)
                        {
                            StartCoroutine(itemCountFlash());
                        }
                    }
                    else
                    {
                        countText.color = Color.white;
                        countText.rectTransform.localScale = new Vector3(15 * 0.01f, 15 * 0.01f, 1f);
                    }
                }
                else
                {
                    countText.enabled = false;
                }
            }
            else
            {
                countText.enabled = false;
            }

            previousCount = item.invItemCount;
        }
        else
        {
            item = null;
            itemImage.enabled = false;
            countText.enabled = false;
        }
    }
}
