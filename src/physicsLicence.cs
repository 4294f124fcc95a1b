/*
 * Runs a driving-licence test car. Start caches the four wheel colliders and hands the rigidbody
 * to physics after one second. Each frame, if all four wheels rest on "Finish" colliders, it shows
 * the licence UI and freezes the body. Trigger entries raise a temporary camera-angle flag or, in
 * mode 0, count "notFinish" checkpoints passed while facing their direction.
 */
using UnityEngine;
using System.Collections;

public class physicsLicence : MonoBehaviour {
    float wheelRadius;
    public Transform wheel_colliders;
    WheelCollider FR;
    WheelCollider RR;
    WheelCollider FL;
    WheelCollider RL;
    [SerializeField]
    RCC_CarControllerV3 carController;

    public GameObject trailer;
    bool isTrailer = false;


    void Awake()
    {
        
        carController = GetComponent<RCC_CarControllerV3>();
    }

    // Use this for initialization
    IEnumerator Start () {
        // Wheels are read by child index: 0 front-left, 1 front-right, 2 rear-left, 3 rear-right.
        FL = wheel_colliders.transform.GetChild(0).GetComponent<WheelCollider>();
        FR = wheel_colliders.transform.GetChild(1).GetComponent<WheelCollider>();
        RL = wheel_colliders.transform.GetChild(2).GetComponent<WheelCollider>();
        RR = wheel_colliders.transform.GetChild(3).GetComponent<WheelCollider>();

        yield return new WaitForSeconds(1);

        GetComponent<Rigidbody>().isKinematic = false;

    }
    // Update is called once per frame
    void Update ()
    {
        WheelHit hit;
        // One hit variable is reused; each GetGroundHit refills it before its tag check, and any
        // airborne wheel stops the chain.
        if (FL.GetGroundHit(out hit) &&
            hit.collider.tag == "Finish" && FR.GetGroundHit(out hit) &&
            hit.collider.tag == "Finish" && RL.GetGroundHit(out hit) &&
            hit.collider.tag == "Finish"&& RR.GetGroundHit(out hit) &&
            hit.collider.tag == "Finish")
        {
            MainMenu.instance.LicenceUI.SetActive(true);
            GetComponent<Rigidbody>().isKinematic = true;
        }

        
    }

    void OnTriggerEnter(Collider obj)
    {
        if(obj.tag == "camAngle") {
            gameManager.instance.isCamAngle = true;
            // camDisable clears the flag and turns off the car camera two seconds later.
            Invoke("camDisable", 2);
        }

        if(obj.tag == "notFinish" && MainMenu.currentMode == 0)
        {
            // Yaw must be within 10 degrees, exclusive: 355 against 5 gives a delta of 10 and
            // fails.
            if (Mathf.DeltaAngle(obj.transform.eulerAngles.y, transform.eulerAngles.y) > -10)
            {
                if (Mathf.DeltaAngle(obj.transform.eulerAngles.y, transform.eulerAngles.y) < 10)
                {
                    // Hiding the checkpoint's parent stops it counting twice; the grandparent's
                    // second child is shown instead.
                    obj.transform.parent.gameObject.SetActive(false);
                    obj.transform.parent.parent.GetChild(1).gameObject.SetActive(true);
                    MainMenu.instance.Licount++;
                }
            }
        }
    }

    void OnCollisionEnter(Collision obj)
    {
    }

    void camDisable() {
        gameManager.instance.isCamAngle = false;
        gameManager.instance.CarCamera.SetActive(false);
    }


}
