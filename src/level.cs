/// <summary>
/// Five level areas in declared order, Slums as 0 through Uptown as 4.
/// </summary>
public enum level
{
	Slums,
	Industrial,
	Park,
	Downtown,
	Uptown,
}
