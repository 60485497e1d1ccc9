/// <summary>
/// Six quest states; None is 0, so an unset value means None.
/// </summary>
public enum questStatusType
{
	None,
	Offered,
	Accepted,
	Completed,
	Failed,
	Done,
}
