/*
 * While the object is active, snaps it to a uniformly random orientation every third frame, which
 * makes it jitter.
 */
using UnityEngine;

public class RotationUniform : MonoBehaviour
{
    int index;
    void Start()
    {
        
    }

    void Update()
    {
        if (gameObject.activeSelf)
        {
            index += 1;
            if (index >= 3)
            {
                transform.localRotation = Random.rotationUniform;
                index = 0;
            }
        }
    }
}
