/// <summary>
/// An obstacle's kind: RunningStrutGame gives the low obstacle DOWN and the high one UP.
/// </summary>
public enum ObstacleTypeEnum
{
	UP,
	DOWN
}
