using UnityEngine;

public class Car : MonoBehaviour
{
    public static bool isCarCollided;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log(other.gameObject.name);
        if(other.gameObject.tag == "Work")
        {
            // Going kinematic halts the car, and destroying the Work trigger keeps this from
            // firing again.
            GetComponent<Rigidbody>().isKinematic = true;
            Destroy(other.gameObject);
            isCarCollided = true;
        }
    }
}
