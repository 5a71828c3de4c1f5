/*
 * Splits pointers between layers. RenderTextureLayer takes only pointers from Source, and every
 * other layer takes all pointers except those.
 */
using TouchScript.Layers;
using TouchScript.Pointers;
using UnityEngine;

namespace TouchScript.Examples.Cube
{
    public class LayerDelegate : MonoBehaviour, ILayerDelegate
    {
        public RedirectInput Source;

        public TouchLayer RenderTextureLayer;

        public bool ShouldReceivePointer(TouchLayer layer, IPointer pointer)
        {
            if (layer == RenderTextureLayer) return pointer.InputSource == Source;
            return pointer.InputSource != Source;
        }
    }
}
