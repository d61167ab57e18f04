using UnityEngine;
namespace ET
{
    public class TopOnSdk : MonoBehaviour
    {
        void Awake()
        {
          
        }
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
