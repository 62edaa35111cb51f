/// <summary>
/// Two members, LEFT and RIGHT, holding the default values 0 and 1.
/// </summary>
public enum FaceLookEnum
{
	LEFT,
	RIGHT
}
