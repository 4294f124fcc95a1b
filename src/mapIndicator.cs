using UnityEngine;

public class mapIndicator : MonoBehaviour {

    public Transform lookat;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // The parent follows the car; the arrow turns within it.
        transform.parent.position = gameManager.instance.Player.transform.position;

        Vector3 pos = lookat.position - GetComponent<RectTransform>().position;
        // A fixed y keeps the tilt independent of the target's height.
        pos.y = -90;
        GetComponent<RectTransform>().rotation = Quaternion.LookRotation(pos);
	}
}
