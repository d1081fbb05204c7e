/// <summary>
/// Board time spans, with values rising from TODAY 0 to ALL_TIME 2.
/// </summary>
public enum GPBoardTimeSpan
{
	ALL_TIME = 2,
	WEEK = 1,
	TODAY = 0
}
