/// <summary>
/// Plus button size choices, numbered from SIZE_SMALL 0 to SIZE_STANDARD 3.
/// </summary>
public enum AN_PlusBtnSize
{
	SIZE_SMALL = 0,
	SIZE_MEDIUM = 1,
	SIZE_TALL = 2,
	SIZE_STANDARD = 3
}
