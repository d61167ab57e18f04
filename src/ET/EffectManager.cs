/*
 * The reward effect: StartPlay shows the child "Effect" for one second.
 */
using System.Collections;
using UnityEngine;

namespace ET
{
    public class EffectManager : MonoBehaviour
    {
        public static EffectManager Instance;

        private void Awake()
        {
            Instance = this;
        }

        public void StartPlay()
        {
            // Stopping the running Play restarts the one-second window, so a second StartPlay
            // keeps the effect on until a full second after the latest call.
            StopAllCoroutines();
            StartCoroutine(Play());
        }

        private IEnumerator Play()
        {
            GameObject effect = transform.Find("Effect").gameObject;
            effect.SetActive(true);
            yield return new WaitForSeconds(1f);
            effect.SetActive(false);
        }
    }
}
