/*
 * Drives one paw rigidbody from a gamepad stick. The stick is smoothed, mapped to a point in this
 * object's local space, and used to yaw the paw between 40 and 80 degrees, mirrored for the right
 * side.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class CatPaw : MonoBehaviour 
{
    public enum Side
    {
        Left,
        Right
    }

    public Side side;
    public Rigidbody paw;

    Cat cat;

    Vector2 input;
    float xVel;
    float yVel;

    void Awake()
    {
        // GetComponentInParent also checks this object, and Update needs the Cat it finds for
        // reach and smoothing.
        cat = GetComponentInParent<Cat>();
    }

    void Start()
    {
      
    }

    void Update()
    {
        var gamepad = Gamepad.current;
        if (gamepad == null) return;

        Vector2 rawInput;
        float dir;

        if (side == Side.Left)
        {
            dir = 1.0f;
            rawInput = gamepad.leftStick.ReadValue();
        }
        else
        {
            dir = -1.0f;
            rawInput = gamepad.rightStick.ReadValue();
        }

        input.x = Mathf.SmoothDamp(input.x, rawInput.x, ref xVel, cat.pawSmoothTime);
        input.y = Mathf.SmoothDamp(input.y, rawInput.y, ref yVel, cat.pawSmoothTime);

        paw.MovePosition(transform.TransformPoint(new Vector3(input.x * cat.maxPawX, 0, input.y * cat.maxPawY)));

        float startingAngle = 40;
        float endingAngle = 80;

        // Lerp clamps t to 0..1, so stick x with the wrong sign holds 40°. Left x=0.5 gives 60°,
        // and right x=-0.5 gives -60°.
        Quaternion pawRotation = Quaternion.Lerp(
            Quaternion.Euler(0, startingAngle * dir, 0),
            Quaternion.Euler(0, endingAngle * dir, 0),
            input.x * dir
        );

        paw.MoveRotation(pawRotation);
    }
}
