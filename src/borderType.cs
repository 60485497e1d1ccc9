/// <summary>
/// Twelve border kinds, from None and All to letter combinations like ME and MAll.
/// </summary>
public enum borderType
{
	None,
	All,
	M,
	ME,
	MW,
	E,
	W,
	EW,
	MS,
	MN,
	MAll,
	S,
}
