/*
 * At start, lowers an assigned road by deltaDist and hides it; each runner entry then activates it
 * and eases it up by deltaDist.
 */
using UnityEngine;

public class FloatUpRoad : MonoBehaviour 
{
    public GameObject road;
    public float deltaDist = 1.0f;
    public float moveDuration = 0.5f;

    void Start()
    {
        if (road != null)
        {
            Vector3 pos = road.transform.position;
            pos.y -= deltaDist;
            road.transform.position = pos;
            road.SetActive(false);
        }
        else
        {
            // With no road set, this object is used as placed, neither lowered nor hidden, so an
            // entry raises it above its placed height.
            road = gameObject;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(TagManager.Runner) && road != null)
        {
            road.SetActive(true);
            float destY = road.transform.position.y + deltaDist;
            iTween.MoveTo(road, iTween.Hash("time", moveDuration, "y", destY, "easetype", iTween.EaseType.easeOutSine));
        }
    }
}
