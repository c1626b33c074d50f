/// <summary>
/// Four input modes, numbered 0 to 3 in the order listed.
/// </summary>
public enum InputMode
{
	TILT,
	LEFT_SLIDE,
	RIGHT_SLIDE,
	LEFT_PAD
}
