using UnityEngine;

/// <summary>
/// Holds a scenario chunk identifier; Start does nothing.
/// </summary>
public class Scenario : MonoBehaviour
{
	/// <summary>
	/// Set in the Inspector; empty unless assigned.
	/// </summary>
	public string scenarioChunk;
	
	
    // Start is called before the first frame update
    private void Start()
    {
	}
}
