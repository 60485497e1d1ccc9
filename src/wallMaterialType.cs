/// <summary>
/// Wall material of a tile. A new TileData holds 0; the tile code calls that "no wall" value None
/// in some places and Null in others, so both names stand for 0.
/// </summary>
public enum wallMaterialType
{
	None,
	Null = None,
	Normal,
	Border,
	Wood,
	Steel,
	Glass,
	Bars,
	BarbedWire,
	Door,
	DoorOpen,
	Window,
	LockdownWall,
	Disabled,
}
