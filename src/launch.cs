using UnityEngine;

public class launch : MonoBehaviour {
	// Use this for initialization
	void Start () {
	    // Starts the install-tracking service once, when this object's Start runs.
	    Partytrack.start(1,"sample");
	}

    void Update()
    {
        
    }
}
