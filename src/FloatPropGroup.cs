/*
 * Finds the Lolipop components under this object at start and sets each bobbing endlessly in an
 * iTween ping-pong. Each starts interval times its index later, so the props move in a wave.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;
public class FloatPropGroup : MonoBehaviour 
{
	public float interval = 0.1f;
	public float moveOffset = 0.1f;
	public float moveTime = 1.0f;
    
	private int iPropCount;
	private Lolipop [] props;
    // Use this for initialization
	
	void Start () 
    {
		props = gameObject.transform.GetComponentsInChildren<Lolipop>();
		iPropCount = props.Length;
		StartFloating();
	}
	

	void Update () 
    {
	
	}
	
	void FixedUpdate()
	{
		if (props != null)
		{
			for(int i =0; i < props.Length; i++)
			{
				
			}
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag(TagManager.Runner)){
	
		}
	}
	
	void StartFloating()
	{
		for(int i = 0; i < iPropCount; i++)
		{
			Hashtable ht = new Hashtable();
			ht.Add("easeType", iTween.EaseType.linear);
			// The target y is absolute and comes from the start height: at y 1 with moveOffset
			// 0.1, a prop swings between 1 and 1.1.
			ht.Add("y", props[i].transform.position.y + moveOffset);
			ht.Add("time", moveTime);
			// With interval 0.1, the prop at index 3 starts 0.3 seconds after the first.
			ht.Add("delay", interval * i);
		    ht.Add("loopType", "pingPong");
			iTween.MoveTo(props[i].gameObject,ht);
		}
	}
}
