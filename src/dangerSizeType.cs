/// <summary>
/// Twelve danger sizes: None, Normal to Huge, then special kinds like HoleSize.
/// </summary>
public enum dangerSizeType
{
	None,
	Normal,
	Medium,
	Large,
	Huge,
	Spooked,
	AnnoyedAgent,
	ChunkSize,
	ChunkSizePlus,
	HoleSize,
	ConveyorBeltSize,
	Varied,
}
