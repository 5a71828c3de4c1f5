using UnityEngine;

public class ExamplesList : MonoBehaviour
{
    public RectTransform Content;

    void Start()
    {
        // The list starts hidden and only ShowHide reveals it.
        gameObject.SetActive(false);
    }

    public void ShowHide()
    {
        // This toggles on this object's own active flag, ignoring whether its parents are active.
        gameObject.SetActive(!gameObject.activeSelf);
        // Go back to the top of the list, insanely large lists cause culling to fail and you don't see the gestures
        Content.localPosition = Vector3.zero;
    }
}
