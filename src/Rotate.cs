/*
 * Spins the object about one chosen axis by lowering that Euler angle each frame, starting from
 * its rotation at Start; X and Y turn at 100 degrees per second, Z at 50.
 */
using UnityEngine;

public class Rotate:MonoBehaviour
{

    public enum RotateMode
    {
        X,
        Y,
        Z,
    }

    public RotateMode axis = RotateMode.Y;

    Vector3 angle;
    public void Awake()
	{
      
        
    }

    void Start()
    {
        angle = transform.eulerAngles;   
    }

    void Update()
    {
        if (axis==RotateMode.X)
        {
            // Wrapping at -360 keeps the stored angle small without changing orientation; e.g.
            // -360.4 becomes -0.4.
            if (angle.x<=-360)
            {
                angle.x = angle.x + 360;
            }
            angle.x-=Time.deltaTime*100f;
            transform.eulerAngles = angle;
        }
        else if(axis==RotateMode.Y)
        {
            if (angle.y <= -360)
            {
                angle.y = angle.y + 360;
            }
            angle.y -= Time.deltaTime * 100f;
            transform.eulerAngles = angle;
        }
        else
        {
            if (angle.z <= -360)
            {
                angle.z = angle.z + 360;
            }
            angle.z -= Time.deltaTime * 50f;
            transform.eulerAngles = angle;
        }
     
    }
}
