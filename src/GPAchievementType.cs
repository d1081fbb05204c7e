/// <summary>
/// Achievement kinds: TYPE_STANDARD is 0 and TYPE_INCREMENTAL is 1.
/// </summary>
public enum GPAchievementType
{
	TYPE_STANDARD = 0,
	TYPE_INCREMENTAL = 1
}
