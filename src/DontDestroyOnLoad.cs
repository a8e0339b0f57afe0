using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		// Keeps this object across scene loads; Unity requires it to be a root object.
		DontDestroyOnLoad(gameObject);
	}
}
