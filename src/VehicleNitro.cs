/*
 * Boosts a vehicle while it is inside a trigger tagged "nitro" and can return it to the last
 * checkpoint trigger it entered. Entering a nitro trigger sets NitroClicked and isambient.
 * FixedUpdate then pushes the rigidbody forward while it is below maxVelocity, and Update
 * brightens directionligh. Leaving the trigger schedules ambientintensity 1.5 seconds later, which
 * clears both flags so the push stops and the light dims.
 */
using UnityEngine;

public class VehicleNitro : MonoBehaviour
{
    public enum Mode { Acceleration, Impulse };

    public float value = 10.0f;
    public float maxVelocity = 50.0f;
    public Mode mode;

    public float startLook;

    public float EndLook;
    private bool NitroClicked;
    bool isnitrofinish;

     public Light directionligh;

    /* For Effects */
    public GameObject Car1AfterBurner1, Car1AfterBurner2;

    private GameObject Nitrobutton1;
    Rigidbody m_rigidbody;
    bool isNitro, isambient;

    private GameObject Lastcheckpoint;

    private bool ischeckpointget;

    void Awake()
    {

    }

    void Start()
    {
        isnitrofinish = true;
    }

    void OnEnable()
    {
        m_rigidbody = GetComponent<Rigidbody>();
    }

    void Update()
    {
        // While boosting, the intensity rises 2 per second and drops back to 3 on reaching 4, so
        // it cycles between 3 and 4. Otherwise it falls 2 per second to a floor of 1.
        if (isambient)
        {
            directionligh.intensity = directionligh.intensity + 2.0f * Time.deltaTime;
        }

        if(isambient && directionligh.intensity >= 4.0f)
        {
            directionligh.intensity = 3.0f;
        }




        if (!isambient)
        {
            directionligh.intensity = directionligh.intensity - 2.0f * Time.deltaTime;
        }

        if(!isambient && directionligh.intensity<1.0f)
        {
            directionligh.intensity = 1.0f;
        }
    }

    void FixedUpdate()
    {
        // Impulse adds value straight to velocity on each physics step. Acceleration applies it as
        // mass-independent acceleration and sets isNitro.
        if (mode == Mode.Impulse)
        {
            if (NitroClicked)
            {
                if (m_rigidbody.velocity.magnitude < maxVelocity)
                {
                    m_rigidbody.AddRelativeForce(Vector3.forward * value, ForceMode.VelocityChange);
                }
            }
        }

        if (mode == Mode.Acceleration)
        {
            if (NitroClicked)
            {
                if (m_rigidbody.velocity.magnitude < maxVelocity)
                {
                    isNitro = true;
                    m_rigidbody.AddRelativeForce(Vector3.forward * value, ForceMode.Acceleration);
                }
            }

            if (!NitroClicked)
            {
                isNitro = false;
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // ischeckpointget stops a checkpoint from being recorded again until the vehicle leaves
        // it. The checkpoint's first child is hidden, so the checkpoint needs at least one child.
        if (other.gameObject.tag == "Checkpoint" && ischeckpointget == false)
        {
            print("yes I am  in");
            ischeckpointget = true;
            Lastcheckpoint = other.gameObject;
            other.gameObject.transform.GetChild(0).gameObject.SetActive(false);
        }

        if (other.GetComponent<Collider>().tag.Equals("nitro"))
        {
                   NitroClicked = true;
            isambient = true;
            isnitrofinish = true;
        }

    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag.Equals("Checkpoint"))
        {
            ischeckpointget = false;
        }

        if (other.gameObject.tag.Equals("nitro"))
        {
            Invoke("ambientintensity", 1.5f);
        }
    }

    public void ambientintensity()
    {
        isambient = false;
        NitroClicked = false;
    }

    public void ResetVehicletoCheckpoint()
    {

        // Does nothing until a checkpoint has been reached. Velocities are zeroed so the vehicle
        // does not keep its old motion.
        if (Lastcheckpoint!=null)
        {
            transform.position = Lastcheckpoint.transform.position;
            transform.rotation = Lastcheckpoint.transform.rotation;
            
            transform.GetComponent<Rigidbody>().velocity = Vector3.zero;
            transform.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        }

    }
}
