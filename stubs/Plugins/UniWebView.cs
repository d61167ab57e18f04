// Stand-in for the UniWebView plug-in (an in-app web view): a plain component; the game calls nothing of it.
using UnityEngine;

public class UniWebView : MonoBehaviour
{
}
