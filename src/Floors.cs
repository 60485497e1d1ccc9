/// <summary>
/// Floor materials by meaning, for comparing a tile's floorMaterial: Void is a tile with no floor,
/// the unset value of a new TileData.
/// </summary>
public static class Floors
{
	public const floorMaterialType Void = floorMaterialType.None;
}
