/*
 * Picks the hardware cursor from the game state. Start waits until gc.gameEventsStarted, then
 * RealStart stores player one's GUIs and the cursor textures. LateUpdatMouseCursorSet does nothing
 * before that or on console builds. SetCursor changes the cursor and cursor lock only when the
 * requested type differs from curCursor.
 */
using UnityEngine;
using System.Collections;

public class MouseCursorSet : MonoBehaviour
{
	public GameController gc;
	public GameResources gr;
	public bool showingInterface;
	public bool overInterface;
	public bool itemTargeting;
	public MainGUI mainGUI;
	public WorldSpaceGUI worldSpaceGUI;
	private Texture2D cursorNormal;
	private Texture2D cursorTarget;
	private Texture2D cursorTarget2;
	private Texture2D cursorTargetHighlight;
	public string curCursor;
	private bool realStarted;

	private void Start()
	{
		gc = GameController.gameController;
		gr = gc.gameResources;
		StartCoroutine(YieldUntilMultStart());
	}

	private IEnumerator YieldUntilMultStart()
	{
		while (!gc.gameEventsStarted)
		{
			yield return null;
		}
		RealStart();
	}

	public void RealStart()
	{
		realStarted = true;
		mainGUI = gc.playerAgent.mainGUI;
		worldSpaceGUI = gc.playerAgent.worldSpaceGUI;
		cursorNormal = gr.mouseCursors[0];
		cursorTarget = gr.mouseCursors[1];
		cursorTarget2 = gr.mouseCursors[2];
		cursorTargetHighlight = gr.mouseCursors[3];
	}

	/// <summary>
	/// An unknown type is still stored in curCursor but changes nothing. Target cursors use the
	/// (32, 32) hotspot and lock the cursor; Normal uses the top-left hotspot and unlocks it.
	/// </summary>
	public void SetCursor(string cursorType)
	{
		if (curCursor != cursorType)
		{
			curCursor = cursorType;
			switch (cursorType)
			{
				case "Normal":
					Cursor.SetCursor(cursorNormal, Vector2.zero, CursorMode.Auto);
					gc.SetCursorLocked(false);
					break;
				case "Target":
					Cursor.SetCursor(cursorTarget, new Vector2(32f, 32f), CursorMode.Auto);
					gc.SetCursorLocked(true);
					break;
				case "Target2":
					Cursor.SetCursor(cursorTarget2, new Vector2(32f, 32f), CursorMode.Auto);
					gc.SetCursorLocked(true);
					break;
				case "TargetHighlight":
					Cursor.SetCursor(cursorTargetHighlight, new Vector2(32f, 32f), CursorMode.Auto);
					gc.SetCursorLocked(true);
					break;
			}
		}
	}

	public void LateUpdatMouseCursorSet()
	{
		if (!gc.gameEventsStarted || !realStarted || gc.consoleVersion)
		{
			return;
		}
		// Cinematics and menus force Normal. While a target is shown, the cursor is Target2 with a
		// red background, or TargetHighlight with a green one. With no interface open, the cursor
		// is Normal over GUI or an open control mapper, otherwise Target.
		if (gc.cinematic)
		{
			SetCursor("Normal");
		} else if (gc.menuGUI.onMenu)
		{
			SetCursor("Normal");
		} else if (mainGUI.showingTarget)
		{
			if (!mainGUI.invInterface.cursorHighlight)
			{
				SetCursor("Target2");
				mainGUI.invInterface.cursorTextBackgroundImage2.color = mainGUI.invInterface.backgroundColorRed;
			} else
			{
				SetCursor("TargetHighlight");
				mainGUI.invInterface.cursorTextBackgroundImage2.color = mainGUI.invInterface.backgroundColorGreen;
			}
		} else if (!mainGUI.showingInterface)
		{
			if ((mainGUI.overInterface || worldSpaceGUI.overInterface) || mainGUI.menuGUI.controlMapper.isOpen || mainGUI.menuGUI.controlMapper2.isOpen)
			{
				SetCursor("Normal");
			} else
			{
				SetCursor("Target");
			}
		} else
		{
			SetCursor("Normal");
		}
		// Cleared at the end of every full pass; this method never reads them.
		showingInterface = false;
		overInterface = false;
		itemTargeting = false;
	}
}
