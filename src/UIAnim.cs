/*
 * Pooled animated UI element: Awake caches its transform, GameObject, Animator and Image, and
 * every enable schedules DestroyMe to return it to the pool 0.9 seconds later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIAnim : MonoBehaviour
{
	public Transform tr;

	public GameObject go;

	public PlayfieldObject playfieldObject;

	public int textOffset;

    public Animator animator;

    public Image image;

    public bool hasSetParent;

	void Awake()
	{
		tr = transform;

		go = gameObject;

        animator = GetComponent<Animator>();

        image = GetComponent<Image>();
	}

	void OnEnable()
	{
		Invoke("DestroyMe", 0.9f);
	}

	void OnDisable()
	{
		// Resets the scale on each disable, so a reused instance starts at unit size.
		tr.localScale = new Vector3(1, 1, 1);
	}

	void Start()
	{
        
	}

	public void DestroyMe()
	{
		ObjectPoolExtensions.Recycle(gameObject);
	}

	void LateUpdate()
	{
	}
}
