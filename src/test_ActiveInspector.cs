/*
 * Declares a serializable struct field and a nested serializable class so that Unity can serialize
 * them and show such data in the Inspector.
 */
using UnityEngine;

public class test_ActiveInspector : MonoBehaviour
{

    [System.Serializable]
    public struct dated{
        public int a;
        public string names;
    }
    public dated dd;

    [System.Serializable]
    public class PointPos
    {
        public int x, z;
        public PointPos(int x, int z)
        {
            this.x = x;
            this.z = z;
        }
    }

}
