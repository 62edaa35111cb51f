/// <summary>
/// A sheep's colour, one of two values: WHITE or BLACK.
/// </summary>
public enum SheepType
{
	WHITE,
	BLACK
}
