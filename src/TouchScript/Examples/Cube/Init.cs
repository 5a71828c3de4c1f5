/*
 * Gives the TouchLayer on both Scene Camera and Camera this object's LayerDelegate, so one filter
 * decides which pointers each layer gets.
 */
using TouchScript.Layers;
using UnityEngine;

namespace TouchScript.Examples.Cube
{
    public class Init : MonoBehaviour
    {
        private void Start()
        {
            var obj = GetComponent<LayerDelegate>();

            var go = GameObject.Find("Scene Camera");
            go.GetComponent<TouchLayer>().Delegate = obj;
            go = GameObject.Find("Camera");
            go.GetComponent<TouchLayer>().Delegate = obj;
        }
    }
}
