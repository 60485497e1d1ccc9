/*
 * Drives the lighting hardware through the AlienFX wrapper in response to game events. Start sets
 * up the wrapper once, except on console builds, and then applies the steady "Normal" color. Each
 * gameplay hook checks CanDoEffect and the importantEffect flag, then starts a short coroutine
 * that flashes a color and returns to Normal. Most writes go through ChangeColor, which maps a
 * color name to a packed value and sends it to all lights. The longer sequences raise
 * importantEffect so the short per-hit flashes skip while they run.
 */
using UnityEngine;
using AlienFXManagedWrapper;
using System.Collections;
using System;

public class AlienFX : MonoBehaviour
{
	private GameController gc;
	/// <summary>
	/// Calls on this instance in the effect paths are gated by initializedAlienFX, through
	/// CanDoEffect or ReturnToNormal.
	/// </summary>
	private ILightFXController lightFX = new LightFXController();
	/// <summary>
	/// Set only after LFX_Initialize reports success; while false, every effect hook,
	/// ReturnToNormal and TestAlienFX do nothing.
	/// </summary>
	public bool initializedAlienFX;
	/// <summary>
	/// True while GainLevel2 or Death2 runs; the per-hit hooks check it, but Death and GainLevel do
	/// not.
	/// </summary>
	private bool importantEffect;
	/// <summary>
	/// Read only by the Pulse case of ChangeColor: "High" picks one value, anything else, including
	/// null, picks the other.
	/// </summary>
	private string lightSetting;

	void Start ()
	{
		gc = GameController.gameController;
		// Console builds never touch the hardware, so initializedAlienFX stays false there.
		if (!gc.consoleVersion)
		{
			InitializeAlienFX ();
			ReturnToNormal ();
		}
	}

	public void InitializeAlienFX ()
	{
		// The guard makes repeated calls harmless, and after a failed initialize a later call
		// tries again.
		if (!initializedAlienFX)
		{
			LFX_Result lfx_resultinitialize = lightFX.LFX_Initialize ();
			if (lfx_resultinitialize == LFX_Result.LFX_Success)
			{
				initializedAlienFX = true;
				lightFX.LFX_Reset ();
			}
		}
	}

	/// <summary>
	/// A null agent marks a global event such as death or level-up, where only the setting and
	/// initialization matter; otherwise the agent must also have isPlayer == 1.
	/// </summary>
	public bool CanDoEffect (Agent agent)
	{
		if (agent == null)
		{
			if (gc.sessionDataBig.alienFXEnabled && initializedAlienFX)
			{
				return true;
			}
			return false;
		}
		else if (agent.isPlayer == 1 && gc.sessionDataBig.alienFXEnabled && initializedAlienFX)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	public void ChangeColor (string colorName)
	{
		// Stays 0 for a null name or any name not in the switch, and that 0 is still sent to all
		// lights.
		uint alpha = 0x0;

		if (colorName != null)
		{
			switch (colorName)
			{
				case "Red":
				alpha = 0xffff0000;
				break;
                case "Yellow":
                alpha = 0xff7f8000;
                break;
                case "Green":
                alpha = 0xff00ff00;
                break;
                case "Blue":
                alpha = 0xff0000ff;
                break;
                case "White":
                alpha = 0xffffffff;
                break;
                case "Normal":
				alpha = 0xff00007f;
				break;
				case "Pulse":
				if (lightSetting == "High")
				{
					alpha = 0xff0000e0;
				}
				else
				{
					alpha = 0xff0000c0;
				}
				break;
				case "Off":
				alpha = 0x00bf00ff;
				break;
			}
		}

		// Every write in this class targets LFX_ALL and is followed by LFX_Update.
		lightFX.LFX_Light (LFX_Position.LFX_ALL, alpha);
		lightFX.LFX_Update ();
	}

	/// <summary>
	/// Shows the Pulse color, then fades the low byte down by 4 per fixed update while it is above
	/// 127: 193, 189, and so on down to 129, which is 17 steps. myVal ends at 125, but the last
	/// color written, and written again after the loop, is 0xff000081.
	/// </summary>
	IEnumerator PulseAndFade ()
	{
		ChangeColor ("Pulse");
		uint myColor = 0xff0000c1;
		int myVal = 193;

		while (myVal > 0x7f)
		{
			// Puts myVal in the low byte and 0xff in the top byte; for example, 193 gives
			// 0xff0000c1.
			myColor = (uint)(myVal << 0 | 0xff << 24);
			lightFX.LFX_Light (LFX_Position.LFX_ALL, myColor);
			lightFX.LFX_Update ();
			myVal = myVal - 4;
			yield return new WaitForFixedUpdate ();
		}

		lightFX.LFX_Light (LFX_Position.LFX_ALL, myColor);
		lightFX.LFX_Update ();
	}

	public void ReturnToNormal ()
	{
		if (initializedAlienFX)
		{
			ChangeColor ("Normal");
		}
	}

	public void PlayerHitEnemy (Agent agent)
	{
		if (CanDoEffect (agent) && !importantEffect)
		{
			// Fire-and-forget, so overlapping calls start overlapping coroutines, and each of them
			// ends by setting Normal.
			StartCoroutine (PlayerHitEnemy2 ());
		}
	}

	/// <summary>
	/// Every short flash has this shape: Pulse, then 0.05 s of unscaled time, then Normal.
	/// WaitForSecondsRealtime ignores Time.timeScale, so the flash also completes while time is
	/// scaled to zero.
	/// </summary>
	IEnumerator PlayerHitEnemy2 ()
	{
		ChangeColor ("Pulse");
		yield return new WaitForSecondsRealtime (0.05f);
		ChangeColor ("Normal");
	}

	public void PlayerHurt (Agent agent)
	{
		if (CanDoEffect (agent) && !importantEffect)
		{
			StartCoroutine (EnemyHitPlayer2 ());
		}
	}

	IEnumerator EnemyHitPlayer2 ()
	{
		ChangeColor ("Pulse");
		yield return new WaitForSecondsRealtime (0.05f);
		ChangeColor ("Normal");
	}

	public void BlockAttack (Agent agent)
	{
		if (CanDoEffect (agent) && !importantEffect)
		{
			StartCoroutine (BlockAttack2 ());
		}
	}

	IEnumerator BlockAttack2 ()
	{
		ChangeColor ("Pulse");
		yield return new WaitForSecondsRealtime (0.05f);
		ChangeColor ("Normal");
	}

	public void HitObject (Agent agent)
	{
		if (CanDoEffect (agent) && !importantEffect)
		{
			StartCoroutine (HitObject2 ());
		}
	}

	IEnumerator HitObject2 ()
	{
		ChangeColor ("Pulse");
		yield return new WaitForSecondsRealtime (0.05f);
		ChangeColor ("Normal");
	}

	public void FireGun (Agent agent)
	{
		if (CanDoEffect (agent) && !importantEffect)
		{
			StartCoroutine (FireGun2 ());
		}
	}

	IEnumerator FireGun2 ()
	{
		ChangeColor ("Pulse");
		yield return new WaitForSecondsRealtime (0.05f);
		ChangeColor ("Normal");
	}

	public void ExplosionHit (Agent agent)
	{
		if (CanDoEffect (agent) && !importantEffect)
		{
			StartCoroutine (ExplosionHit2 ());
		}
	}

	IEnumerator ExplosionHit2 ()
	{
		ChangeColor ("Pulse");
		yield return new WaitForSecondsRealtime (0.05f);
		ChangeColor ("Normal");
	}

	public void GainHealth (Agent agent)
	{
		if (CanDoEffect (agent) && !importantEffect)
		{
			StartCoroutine (GainHealth2 ());
		}
	}

	IEnumerator GainHealth2 ()
	{
		ChangeColor ("Pulse");
		yield return new WaitForSecondsRealtime (0.05f);
		ChangeColor ("Normal");
	}

	public void Death ()
	{
		// Sets Red and leaves it there, with no timer back to Normal, until something else calls
		// ChangeColor.
		if (CanDoEffect (null))
		{
			ChangeColor ("Red");
		}
	}

	/// <summary>
	/// Holds importantEffect for 0.1 s of real time, which blocks the per-hit flashes meanwhile.
	/// </summary>
	IEnumerator Death2 ()
	{
		importantEffect = true;
		yield return new WaitForSecondsRealtime (0.1f);
		importantEffect = false;
	}

	public void GainLevel ()
	{
		if (CanDoEffect (null))
		{
			StartCoroutine (GainLevel2 ());
		}
	}

	/// <summary>
	/// Five Yellow/Off pairs of 0.05 s each, about 0.5 s in total, with importantEffect raised for
	/// the whole sequence.
	/// </summary>
	IEnumerator GainLevel2 ()
	{
		importantEffect = true;
		ChangeColor ("Yellow");
		yield return new WaitForSecondsRealtime (0.05f);
		ChangeColor ("Off");
		yield return new WaitForSecondsRealtime (0.05f);
		ChangeColor ("Yellow");
		yield return new WaitForSecondsRealtime (0.05f);
		ChangeColor ("Off");
		yield return new WaitForSecondsRealtime (0.05f);
		ChangeColor ("Yellow");
		yield return new WaitForSecondsRealtime (0.05f);
		ChangeColor ("Off");
		yield return new WaitForSecondsRealtime (0.05f);
		ChangeColor ("Yellow");
		yield return new WaitForSecondsRealtime (0.05f);
		ChangeColor ("Off");
		yield return new WaitForSecondsRealtime (0.05f);
		ChangeColor ("Yellow");
		yield return new WaitForSecondsRealtime (0.05f);
		ChangeColor ("Off");
		yield return new WaitForSecondsRealtime (0.05f);
		importantEffect = false;
	}

	/// <summary>
	/// Enumerates the devices and prints each one's description, type and light count with
	/// Console.WriteLine, then repeatedly writes one color to all lights. It then blocks on
	/// Console.ReadLine and finally calls LFX_Release.
	/// </summary>
	public void TestAlienFX ()
	{
		if (initializedAlienFX)
		{
			uint deviceCount;
			lightFX.LFX_GetNumDevices (out deviceCount);

			// Print out the descriptions of the connecting devices
			for (uint i = 0; i < deviceCount; ++i)
			{
				// 255 is both the builder's capacity and the size passed to
				// LFX_GetDeviceDescription, so the two must change together.
				var deviceDescription = new System.Text.StringBuilder (255);
				LFX_DeviceType deviceType = default(LFX_DeviceType);
				lightFX.LFX_GetDeviceDescription (i, deviceDescription, 255, ref deviceType);
				uint lightCount = 0;
				lightFX.LFX_GetNumLights (i, ref lightCount);
				Console.WriteLine ("Device Index: {0}, Description: {1}, Type: {2}, Lights: {3}", i, deviceDescription, deviceType, lightCount);

				LFX_ColorStruct colorRed = new LFX_ColorStruct () { red = 255, brightness = 255 };
				LFX_ColorStruct colorGreen = new LFX_ColorStruct () { green = 255, brightness = 255 };
				LFX_ColorStruct colorBlue = new LFX_ColorStruct () { blue = 255, brightness = 255 };

				Debug.Log (colorRed.red + " - " + colorGreen.red);
				for (uint j = 0; j < 0xffffffff; ++j)
				{
					uint myColor = 0xFF0000FF;
					lightFX.LFX_Light (LFX_Position.LFX_ALL, myColor);
					lightFX.LFX_Update ();
				}
			}

			Console.WriteLine ("Press ENTER key to finish ...");
			Console.ReadLine ();

			lightFX.LFX_Release ();
		}
	}
}
