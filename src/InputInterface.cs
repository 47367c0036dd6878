/// <summary>
/// Declares the input switches: all input, input through the HUD, and single-finger input.
/// </summary>
public interface InputInterface
{
    void EnableInput();
    void DisableInput();
    void InputEnabledHUD(bool enabled);
    void EnableSingleFingerInput(bool enable);
}
