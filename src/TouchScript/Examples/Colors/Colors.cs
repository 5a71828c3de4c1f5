/*
 * Spawns Total copies of Prefab under the child named Container. Each copy gets a random local
 * position from -100 to 100 on x and y, and a random colour from the list.
 */
using System.Collections.Generic;
using TouchScript.Gestures.TransformGestures;
using UnityEngine;

namespace TouchScript.Examples.Colors
{
    public class Colors : MonoBehaviour
    {
        public Transform Prefab;

        public int Total = 10;

        private List<Color> colors = new List<Color> {Color.blue, Color.cyan, Color.gray, Color.green, Color.magenta, Color.red, Color.white, Color.yellow, Color.black };

        private void Start()
        {
            var container = transform.Find("Container");
            for (var i = 0; i < Total; i++)
            {
                var go = Instantiate(Prefab);
                go.SetParent(container);
                go.localPosition = new Vector3(Random.Range(-100,100), Random.Range(-100,100));
                // Random.Range with int arguments excludes the maximum, so colors.Count picks any
                // index from 0 to 8.
                go.GetComponent<Renderer>().material.color = colors[Random.Range(0, colors.Count)];
            }
        }
    }
}
