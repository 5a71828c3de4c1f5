using System.Collections;
using UnityEngine;

public class ShowMe : MonoBehaviour
{
    // Disable the canvas for 500ms. This gives canvases time to show themselves.
    IEnumerator Start()
    {
        var canvas = GetComponent<Canvas>();
        // This needs a Canvas on the same object. It stays hidden from the first frame until the
        // half-second wait ends.
        canvas.enabled = false;
        yield return new WaitForSeconds(.5f);
        canvas.enabled = true;
    }
}
