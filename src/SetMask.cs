/*
 * Every frame copies a, on a 0–255 scale, into the sprite's alpha, so 255 is opaque and 128 is
 * about half transparent.
 */
using UnityEngine;

public class SetMask : MonoBehaviour
{
    public float a = 255;
    public UISprite u;
    void Awake()
    {
        u = GetComponent<UISprite>();
    }

    void Start()
    {
        
    }

    void Update()
    {
        u.color = new Color(u.color.r, u.color.g, u.color.b, a/255);
    }
}
