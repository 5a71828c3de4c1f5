using TouchScript.Gestures.TransformGestures;
using UnityEngine;

namespace TouchScript.Examples.Checkers
{
    public class Board : MonoBehaviour
    {
        private PinnedTransformGesture gesture;

        private void OnEnable()
        {
            gesture = GetComponent<PinnedTransformGesture>(); // better to get the gesture once and store it in a variable
            gesture.Transformed += transformedHandler; // subscribing to the transformed event
        }

        /// <summary>
        /// This uses the gesture stored in OnEnable, so OnEnable must have run first.
        /// </summary>
        private void OnDisable()
        {
            gesture.Transformed -= transformedHandler;
        }

        private void transformedHandler(object sender, System.EventArgs e)
        {
            // Using TransformGesture.DeltaRotation to rotate the object
            transform.localRotation *= Quaternion.AngleAxis(gesture.DeltaRotation, gesture.RotationAxis);
        }
    }
}
