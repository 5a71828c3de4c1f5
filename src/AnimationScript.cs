using UnityEngine;

/// <summary>
/// Empty component with no behaviour; attaching it has no effect.
/// </summary>
public class AnimationScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
