/*
 * Maps player numbers 1 to 4 to movement input: fixed keyboard keys per player, and per-player
 * gamepad axes named "joistic" plus the number plus the stick axis. Keyboard reads return -1, 0 or
 * 1, and joypad reads return Unity's smoothed or raw axis values.
 */
using UnityEngine;

public class ControlHelper
{
    /// <summary>
    /// Keys per player are A/D, J/L, the arrows and keypad 4/6; when both keys are held, left wins,
    /// and any other player number gives 0.
    /// </summary>
    public static int GetHorizontalKeyboardValue(int playerIndex)
    {
        switch (playerIndex)
        {
            case 1:
                if (Input.GetKey(KeyCode.A))
                    return -1;
                else if (Input.GetKey(KeyCode.D))
                    return 1;
                break;
            case 2:
                if (Input.GetKey(KeyCode.J))
                    return -1;
                else if (Input.GetKey(KeyCode.L))
                    return 1;
                break;
            case 3:
                if (Input.GetKey(KeyCode.LeftArrow))
                    return -1;
                else if (Input.GetKey(KeyCode.RightArrow))
                    return 1;
                break;
            case 4:
                if (Input.GetKey(KeyCode.Keypad4))
                    return -1;
                else if (Input.GetKey(KeyCode.Keypad6))
                    return 1;
                break;
        }
        return 0;
    }

    /// <summary>
    /// Keys per player are S/W, K/I, the arrows and keypad 5/8; down gives -1 and up gives 1, and
    /// down wins when both are held.
    /// </summary>
    public static int GetVerticalKeyboardValue(int playerIndex)
    {
        switch (playerIndex)
        {
            case 1:
                if (Input.GetKey(KeyCode.S))
                    return -1;
                else if (Input.GetKey(KeyCode.W))
                    return 1;
                break;
            case 2:
                if (Input.GetKey(KeyCode.K))
                    return -1;
                else if (Input.GetKey(KeyCode.I))
                    return 1;
                break;
            case 3:
                if (Input.GetKey(KeyCode.DownArrow))
                    return -1;
                else if (Input.GetKey(KeyCode.UpArrow))
                    return 1;
                break;
            case 4:
                if (Input.GetKey(KeyCode.Keypad5))
                    return -1;
                else if (Input.GetKey(KeyCode.Keypad8))
                    return 1;
                break;
        }
        return 0;
    }

    public static float GetHorizontalJoypadValue(int playerIndex)
    {
        return Input.GetAxis("joistic" + playerIndex + "LeftAnalogHorizontal");
    }

    public static float GetVerticalJoypadValue(int playerIndex)
    {
        return Input.GetAxis("joistic" + playerIndex + "LeftAnalogVertical");
    }

    /// <summary>
    /// The cast truncates toward zero, so only a full deflection counts; a raw 0.9 becomes 0 while
    /// -1.0 stays -1.
    /// </summary>
    public static int GetHorizontalJoypadRaw(int playerIndex)
    {
        return (int)Input.GetAxisRaw("joistic" + playerIndex + "LeftAnalogHorizontal");
    }

    public static int GetVerticalJoypadRaw(int playerIndex)
    {
        return (int)Input.GetAxisRaw("joistic" + playerIndex + "LeftAnalogVertical");
    }

}
