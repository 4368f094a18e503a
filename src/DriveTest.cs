/*
 * Keeps the main camera centred on the car every frame, copying the car's x and y while the camera
 * keeps its own z depth.
 */
using UnityEngine;
using SelvaTec.Game;

public class DriveTest : MonoBehaviour {

    public Camera mainCam;
    public GameObject[] targetList;

    public CarManager car;

    int targetIndex;

	void Start () {

    }

    bool isRun = true;

    float speed = 5;

    void setCamFocus () {
        mainCam.transform.position = new Vector3(car.transform.position.x, car.transform.position.y, mainCam.transform.position.z);
    }

	void Update () {
        setCamFocus();
    }
}
