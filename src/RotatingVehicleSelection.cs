/*
 * Lets the player pick one of three vehicles. Releasing the left mouse button over a collider
 * tagged t1, t2 or t3 saves 1, 2 or 3 under the PlayerPrefs key "Vehicle". The public methods step
 * count, and Update maps count to a fixed rotation and left/right button visibility.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class RotatingVehicleSelection : MonoBehaviour
{
    public float speed;
    private RaycastHit hit;
    private Ray myRay;
    public Camera MainCamera;
    public int count;
    public GameObject leftbtn;
    public GameObject rightbtn;
    public bool check = true;
    // Use this for initialization
    void Start()
    {
        leftbtn.SetActive(false);
    }
    void Update()
    {
        myRay = MainCamera.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(myRay, out hit))
        {
            if (Input.GetMouseButtonUp(0))
            {
                buttonFunctions(hit);
            }
        }
        // Checks run in order, so later matches override: count 1 passes two and ends at 223
        // degrees with both buttons shown; count 3 ends like 2; a negative count matches none and
        // keeps the last state.
        if (count >= 0)
        {
            leftbtn.SetActive(false);
            rightbtn.SetActive(true);
            transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        }
        if (count >= 1)
        {
            Debug.Log("Count 1");
            leftbtn.SetActive(true);
            rightbtn.SetActive(true);
            transform.rotation = Quaternion.Euler(new Vector3(0, 223, 0));
        }
        if (count >= 2)
        {
            leftbtn.SetActive(true);
            rightbtn.SetActive(false);
            transform.rotation = Quaternion.Euler(new Vector3(0, 101, 0));
        }
    }
    public void OnPressrotateTrucks()
    {
        // No bound here; Update caps the visible effect at count 2.
        count += 1;
        Debug.Log(count);
    }
    public void OnunPressrotateTrucks()
    {
        count = count - 1;
        Debug.Log(count);
    }
    void buttonFunctions(RaycastHit mhit)
    {
        // A collider with any other tag leaves the saved choice unchanged.
        if (mhit.collider.gameObject.tag == "t1")
        {
            Debug.Log("vehicle1 Selected...");
            PlayerPrefs.SetInt("Vehicle", 1);
        }
        if (mhit.collider.gameObject.tag == "t2")
        {
            Debug.Log("vehicle2 Selected...");
            PlayerPrefs.SetInt("Vehicle", 2);
        }
        if (mhit.collider.gameObject.tag == "t3")
        {
            Debug.Log("vehicle3 Selected...");
            PlayerPrefs.SetInt("Vehicle", 3);
        }
    }
}
