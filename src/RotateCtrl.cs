/*
 * Spins its object every frame around one chosen axis, starting from the Euler angles it had at
 * Start.
 */
using UnityEngine;

public class RotateCtrl : MonoBehaviour
{

    public enum RotateMode
    {
        X, Y, Z
    }
    public RotateMode axis = RotateMode.Y;

    public float speed;

    private Vector3 angle;

    /// <summary>
    /// speed is reset to 0 here, so a Z spin stays still until speed is set after Awake; X and Y
    /// ignore speed.
    /// </summary>
    public void Awake()
    {
        speed = 0;
    }

    void Start()
    {
        angle = transform.eulerAngles;
    }

    void Update()
    {
        if (axis == RotateMode.X)
        {
            // Adding 360 once the angle reaches -360 keeps the value bounded without changing the
            // pose.
            if (angle.x <= -360)
            {
                angle.x = angle.x + 360;
            }
            angle.x -= Time.deltaTime * 100;
            transform.eulerAngles = angle;
        }
        else if (axis == RotateMode.Y)
        {
            if (angle.y <= -360)
            {
                angle.y = angle.y + 360;
            }
            angle.y -= Time.deltaTime * 100;
            transform.eulerAngles = angle;
        }
        else
        {
            if (angle.z <= -360)
            {
                angle.z = angle.z + 360;
            }
            // Z turns at 1000 × speed degrees per second, for example 500 at a speed of 0.5, while
            // X and Y turn at a fixed 100.
            angle.z -= Time.deltaTime * 1000 * speed;
            transform.eulerAngles = angle;
        }
    }
}
