/*
 * Destroys its GameObject Delay seconds after Start. A Delay of 0 destroys it right away, with no
 * wait.
 */
using System.Collections;
using UnityEngine;

namespace TouchScript.Examples
{
    public class KillMe : MonoBehaviour
    {
        public float Delay = 1;

        IEnumerator Start()
        {
            if (Delay != 0) yield return new WaitForSeconds(Delay);
            Destroy(gameObject);
        }
    }
}
