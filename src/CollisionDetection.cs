/*
 * Prints the name of every object that enters this object's trigger collider.
 */
using UnityEngine;

public class CollisionDetection : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
	
	}

    void OnTriggerEnter(Collider c)
    {
        print("Collide With  " + c.gameObject.name);
    }

}
