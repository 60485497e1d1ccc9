using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-screen cover of the main GUI ("Fader" for level starts and camera cuts, "Fader2" for level
/// ends). Its CanvasGroup alpha is the cover: 1 hides the game, 0 shows it. Fades run on real time,
/// so they also play while the game is paused, and a new fade replaces the one running. The
/// animator is kept on the matching state ("FadeIn", "FadedIn", "FadeOut", "FadedOut").
/// </summary>
public class Fader : MonoBehaviour
{
	private GameController gc;
	private Canvas canvas;
	private CanvasGroup canvasGroup;
	private Animator animator;
	private Image image;
	private Coroutine fadeCoroutine;

	public float fadeInTime = 0.5f;
	public float fadeOutTime = 0.5f;
	public float splitFadeTime = 0.3f;
	public float explosionFlashTime = 0.15f;
	public float explosionToBlackTime = 2f;

	private void Awake()
	{
		gc = GameController.gameController;
		canvas = GetComponent<Canvas>();
		canvasGroup = GetComponent<CanvasGroup>();
		animator = GetComponent<Animator>();
		image = GetComponent<Image>();
	}

	private void Show(string animState)
	{
		gameObject.SetActive(true);
		if (canvas != null)
		{
			canvas.enabled = true;
		}
		if (animator != null)
		{
			animator.enabled = true;
			animator.Play(animState, -1, 0f);
		}
	}

	private void StartFade(IEnumerator fade)
	{
		if (fadeCoroutine != null)
		{
			StopCoroutine(fadeCoroutine);
		}
		fadeCoroutine = StartCoroutine(fade);
	}

	/// <summary>
	/// Moves the alpha to target over the given real seconds.
	/// </summary>
	private IEnumerator FadeAlpha(float target, float duration)
	{
		float start = canvasGroup.alpha;
		float t = 0f;
		while (t < duration)
		{
			t += Time.unscaledDeltaTime;
			canvasGroup.alpha = Mathf.Lerp(start, target, t / duration);
			yield return null;
		}
		canvasGroup.alpha = target;
	}

	/// <summary>
	/// Uncovers the screen from wherever the cover is.
	/// </summary>
	public void FadeIn()
	{
		Show("FadeIn");
		StartFade(FadeIn2(fadeInTime));
	}

	private IEnumerator FadeIn2(float duration)
	{
		yield return FadeAlpha(0f, duration);
		if (animator != null)
		{
			animator.Play("FadedIn", -1, 0f);
		}
		if (canvas != null)
		{
			canvas.enabled = false;
		}
		fadeCoroutine = null;
	}

	/// <summary>
	/// Hides the cut when the camera switches between shared and split screen: the screen goes
	/// black at once and clears again quickly.
	/// </summary>
	public void FadeSplit()
	{
		Show("FadeIn");
		canvasGroup.alpha = 1f;
		StartFade(FadeIn2(splitFadeTime));
	}

	/// <summary>
	/// The screen flashes white from the giant explosion, then darkens to black and stays covered
	/// for the end of the level.
	/// </summary>
	public void GiantExplosionFade()
	{
		Show("FadeOut");
		if (image != null)
		{
			image.color = Color.white;
		}
		StartFade(GiantExplosionFade2());
	}

	private IEnumerator GiantExplosionFade2()
	{
		yield return FadeAlpha(1f, explosionFlashTime);
		float t = 0f;
		while (t < explosionToBlackTime)
		{
			t += Time.unscaledDeltaTime;
			float shade = 1f - Mathf.Clamp01(t / explosionToBlackTime);
			if (image != null)
			{
				image.color = new Color(shade, shade, shade, 1f);
			}
			yield return null;
		}
		if (animator != null)
		{
			animator.Play("FadedOut", -1, 0f);
		}
		fadeCoroutine = null;
	}

	/// <summary>
	/// A client leaving the level: the curtains close and the screen fades to black.
	/// </summary>
	public void CurtainsClose()
	{
		GameObject curtains = gc.mainGUI.curtains;
		if (curtains != null)
		{
			curtains.SetActive(true);
			curtains.GetComponent<Canvas>().enabled = true;
			Animator curtainsAnimator = curtains.GetComponent<Animator>();
			curtainsAnimator.enabled = true;
			curtainsAnimator.Play("CurtainsClose", -1, 0f);
		}
		Show("FadeOut");
		StartFade(FadeOut2());
	}

	private IEnumerator FadeOut2()
	{
		yield return FadeAlpha(1f, fadeOutTime);
		if (animator != null)
		{
			animator.Play("FadedOut", -1, 0f);
		}
		fadeCoroutine = null;
	}

	/// <summary>
	/// When the GUI scales by height on a wide screen, the cover is stretched to the whole canvas
	/// so no uncovered bars are left at the sides.
	/// </summary>
	public void RemoveLetterboxSides()
	{
		RectTransform rectTransform = GetComponent<RectTransform>();
		if (rectTransform == null)
		{
			return;
		}
		rectTransform.anchorMin = Vector2.zero;
		rectTransform.anchorMax = new Vector2(1f, 1f);
		rectTransform.offsetMin = Vector2.zero;
		rectTransform.offsetMax = Vector2.zero;
	}
}
