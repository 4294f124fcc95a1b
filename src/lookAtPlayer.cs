using UnityEngine;

public class lookAtPlayer : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Re-aimed every frame so the marker's forward axis keeps tracking the moving camera.
        this.transform.LookAt(gameManager.instance.rccCamera.transform);
    }
}
