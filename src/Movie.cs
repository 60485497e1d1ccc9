using UnityEngine;

/// <summary>
/// Marks the scene's "Movie" object, which GameController looks up by name and keeps a reference
/// to.
/// </summary>
public class Movie : MonoBehaviour
{
}
