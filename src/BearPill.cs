/*
 * Keeps a pickup active only while Runner.id is one of four listed values, hiding it and its
 * parent otherwise; the runner entering its trigger destroys the parent.
 */
using UnityEngine;
public class BearPill : MonoBehaviour 
{
    
	// Use this for initialization
	void Start () 
    {
        if (Runner.id != "StrongPig" 
            && Runner.id != "Panda_bfx" 
            && Runner.id != "Panda_zzx"
            && Runner.id != "Panda_ldx")
        {
            gameObject.SetActive(false);
            transform.parent.gameObject.SetActive(false);
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Turns 50 degrees per second about y, whatever the frame rate.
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
