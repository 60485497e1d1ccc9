global using tileExistType = TileInfo.tileExistType;

public partial class TileInfo
{
	/// <summary>
	/// Which kind of wall or floor counts as present for WallExist and FloorExist. Named
	/// TileInfo.tileExistType in TileInfo and tileExistType elsewhere, hence the global alias above.
	/// </summary>
	public enum tileExistType
	{
		None,
		SameType,
		Shadow,
		ShadowOtherWall,
	}
}
