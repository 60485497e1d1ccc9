using System;

/// <summary>
/// Pairs a syringe colour with the status effect that colour holds in this run. The colour names
/// the sprite ("Syringe" + myColor); the list is saved with the run and sent to clients.
/// </summary>
[Serializable]
public class SyringeReference
{
	public string myColor;
	public string myEffect;
}
