// Stand-in for the Reporter plug-in (an on-screen log viewer): a plain component that counts its draws.
using UnityEngine;

public class Reporter : MonoBehaviour
{
    public int drawCount;

    public void OnGUIDraw()
    {
        drawCount++;
    }
}
