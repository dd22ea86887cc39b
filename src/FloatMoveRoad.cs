/*
 * Activates road, or this object when none is assigned, and eases it by deltaDist whenever the
 * runner enters the trigger.
 */
using UnityEngine;

public class FloatMoveRoad : MonoBehaviour 
{
    public GameObject road;
    public Vector3 deltaDist;
    public float moveDuration = 0.5f;

    void Start()
    {
        if (road == null)
        {
            road = gameObject;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(TagManager.Runner) && road != null)
        {
            road.SetActive(true);
            // The destination is taken at each entry, so a repeat entry moves it a further
            // deltaDist.
            Vector3 dest = road.transform.position + deltaDist;
            iTween.MoveTo(road, iTween.Hash("time", moveDuration, "position", dest, "easetype", iTween.EaseType.easeOutSine));
        }
    }
}
