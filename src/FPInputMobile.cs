/// <summary>
/// The player's input on a mobile device: how strafing is controlled, and the forward speed.
/// </summary>
public class FPInputMobile : vp_FPInput
{
	public static InputMode inputMode = InputMode.TILT;

	public static float advanceSpeed = 1f;
}
