/// <summary>
/// The state of a Goal (goalStateCode): not yet activated, running, done or given up.
/// </summary>
public enum goalStatus
{
	Inactive,
	Active,
	Completed,
	Failed,
}
