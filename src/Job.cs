/// <summary>
/// A named job with its value, made by Agent.AddJob.
/// </summary>
[System.Serializable]
public class Job
{
	public string jobName;
	public int jobValue;
}
