/*
 * Keeps a pickup spinning at 50 degrees per second only while Runner.id is one of three values,
 * hiding it and its parent otherwise; the runner entering its trigger destroys the parent.
 */
using UnityEngine;

public class CranePill : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
        if (Runner.id != "Feifei" && Runner.id != "Panda_iron" && Runner.id != "Panda_maonv")
        {
            gameObject.SetActive(false);
            transform.parent.gameObject.SetActive(false);
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
        transform.Rotate(0, Time.deltaTime * 50, 0);
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(TagManager.Runner))
        {
            Destroy(transform.parent.gameObject);
        }
    }
}
