// Stand-in for a gamepad of Unity's Input System: current stays null until the host connects one,
// and the host sets what each stick reads.
namespace UnityEngine.InputSystem
{
    public class Gamepad
    {
        public static Gamepad current;
        public StickControl leftStick = new StickControl(), rightStick = new StickControl();
    }

    public class StickControl
    {
        public Vector2 value;
        public Vector2 ReadValue() => value;
    }
}
