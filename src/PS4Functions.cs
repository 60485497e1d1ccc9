using UnityEngine;

/// <summary>
/// The PS4 build's platform object: StartScreen and GameController keep a prefab of it for a
/// console build, and nothing in the game calls a member of it; the game's console work goes
/// through ConsoleFunctions.
/// </summary>
public class PS4Functions : MonoBehaviour
{
}
