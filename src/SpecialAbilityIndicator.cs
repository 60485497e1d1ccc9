/*
 * Floats an ability icon above one playfield object. ShowIndicator picks the sprite and tint,
 * records the owner and replays the popup animation; LateUpdate keeps the icon above that owner
 * while it is shown; Revert hides it and forgets the owner. Awake loads the icons by item name
 * into static fields, so all instances share them, and each Awake reloads them.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SpecialAbilityIndicator : MonoBehaviour
{
    GameController gc;
    GameResources gr;

    public PlayfieldObject playfieldObject;

    public tk2dSprite spr;
    public SpriteRenderer spriteRenderer;
    public MeshRenderer meshRenderer;

    public Image image;

    public static Sprite chloroformSpr;
    public static Sprite arrestSpr;
    public static Sprite biteSpr;
    public static Sprite cannibalizeSpr;
    public static Sprite tossSpr;
    public static Sprite possessSpr;
    public static Sprite stealSpr;
    public static Sprite enslaveSpr;

    public Transform tr;

    public Canvas canvas;

    public Animator animator;

    void Awake()
    {
        gc = GameController.gameController;
        gr = gc.gameResources;

        chloroformSpr = gr.itemDic["ChloroformHankie"];
        arrestSpr = gr.itemDic["Handcuffs"];
        biteSpr = gr.itemDic["Bite"];
        cannibalizeSpr = gr.itemDic["Cannibalize"];
        tossSpr = gr.itemDic["Toss"];
        possessSpr = gr.itemDic["Possess"];
        stealSpr = gr.itemDic["StealingGlove"];
        enslaveSpr = gr.itemDic["Enslave"];

        animator = GetComponent<Animator>();
        tr = transform;

        // The first child holds the icon, and whether that image is enabled is what ShowIndicator
        // and LateUpdate treat as the indicator being shown.
        image = tr.GetChild(0).GetComponent<Image>();

        image.enabled = false;

        animator.enabled = false;
    }

    public void ShowIndicator(PlayfieldObject myObject, string specialAbilityType)
    {
        // Shorthand with no extra info, which gives the default white tint.
        ShowIndicator(myObject, specialAbilityType, "");
    }

    public void ShowIndicator(PlayfieldObject myObject, string specialAbilityType, string extraInfo)
    {
        // A repeated call for the same visible owner returns without restarting the popup, so
        // callers can make this call every frame.
        if(playfieldObject != myObject || !image.enabled) //ONLY CHANGE TYPE AND POSITION IF IT'S A NEW OWNER OR THE INDICATOR IS HIDDEN
        {
            // An ability name not listed here keeps whatever sprite was shown last.
            switch (specialAbilityType)
            {
                case "Chloroform":
                    image.sprite = chloroformSpr;
                    break;
                case "Handcuffs":
                    image.sprite = arrestSpr;
                    break;
                case "Bite":
                    image.sprite = biteSpr;
                    break;
                case "Cannibalize":
                    image.sprite = cannibalizeSpr;
                    break;
                case "Toss":
                    image.sprite = tossSpr;
                    break;
                case "Possess":
                    image.sprite = possessSpr;
                    break;
                case "Steal":
                    image.sprite = stealSpr;
                    break;
                case "Enslave":
                    image.sprite = enslaveSpr;
                    break;
            }

            switch (extraInfo)
            {
                case "Innocent":
                    // Innocent tints the icon reddish; Guilty and every other value, including the
                    // empty default, set it back to white.
                    image.color = new Color32(255, 128, 128, 255);
                    break;
                case "Guilty":
                    image.color = Color.white;
                    break;
                default:
                    image.color = Color.white;
                    break;
            }

            image.enabled = true;

            playfieldObject = myObject;

            animator.enabled = true;

            // Restarts the popup animation from its first frame on layer 0.
            animator.Play("SpecialAbilityPopup", 0, 0f);
        }
    }

    public void Revert()
    {
        image.enabled = false;
        animator.enabled = false;
        // Clearing the owner means the next ShowIndicator call always takes the update path, even
        // for the same object.
        playfieldObject = null;
    }

    /// <summary>
    /// Runs after all Update calls, so the icon follows the owner's position after its movement
    /// this frame.
    /// </summary>
    void LateUpdate()
    {
        if (image.enabled)
        {
            if (playfieldObject.playfieldObjectType == "Agent")
            {
                Agent ag = (Agent)playfieldObject;

                // For agents the height is scaled by the sprite's x scale; for example, scale 1.5
                // puts the icon 1.2 units above the agent. Other objects use a fixed 0.64.
                tr.position = new Vector3(playfieldObject.tr.position.x, playfieldObject.tr.position.y + (0.8f * ag.agentSpriteTransform.localScale.x), playfieldObject.tr.position.z);
            }
            else
            {
                tr.position = new Vector3(playfieldObject.tr.position.x, playfieldObject.tr.position.y + (0.64f), playfieldObject.tr.position.z);
            }
        }
    }
}
