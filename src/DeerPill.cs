/*
 * Shows a spinning pickup only for two Runner.id values, otherwise hiding it and its parent; the
 * runner entering its trigger destroys the parent object.
 */
using UnityEngine;
public class DeerPill : MonoBehaviour 
{
	void Start () 
    {
        if (Runner.id != "Slowpoke" && Runner.id != "Panda_super")
        {
            gameObject.SetActive(false);
            transform.parent.gameObject.SetActive(false);
        }
	}
	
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
