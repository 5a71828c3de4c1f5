/*
 * Merges two touching circles when one is being dragged. The dragged circle spawns a copy of
 * itself with the blended colour and the combined size, then kills both originals. isDestroyed
 * stops a circle that has already been killed from merging again in the same step.
 */
using TouchScript.Gestures.TransformGestures;
using UnityEngine;

namespace TouchScript.Examples.Colors
{
    public class Circle : MonoBehaviour
    {
        private bool isDestroyed;

        public Color Kill()
        {
            isDestroyed = true;
            GetComponent<TransformGesture>().Cancel(true, true);
            GetComponent<TransformGesture>().Cancel(true, true);
            var color = GetComponent<Renderer>().sharedMaterial.color;
            Destroy(gameObject);
            return color;
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (isDestroyed) return;

            var gesture = GetComponent<TransformGesture>();
            // Only the circle whose gesture is Began or Changed runs the merge, so a touching pair
            // merges once instead of from both sides.
            if (gesture.State != Gesture.GestureState.Changed &&
                gesture.State != Gesture.GestureState.Began) return;

            var circle = other.GetComponent<Circle>();
            if (!circle) return;

            var otherColor = circle.Kill();
            // Width adds up like area does. For example, scales 3 and 4 give sqrt(9+16) = 5.
            var size = Mathf.Sqrt(circle.transform.localScale.x*circle.transform.localScale.x + transform.localScale.x*transform.localScale.x);
            var color = Color.Lerp(GetComponent<Renderer>().sharedMaterial.color, otherColor, .5f);
            var go = Instantiate(gameObject);
            go.transform.SetParent(transform.parent);

            go.transform.localPosition = transform.localPosition;
            go.transform.localRotation = transform.localRotation;
            go.transform.localScale = new Vector3(size, 1, size);
            go.GetComponent<Renderer>().sharedMaterial.color = color;

            Kill();
        }
    }
}
