/*
 * Shrinks the root and lowers its first child as the root's world x moves away from 0, freezing
 * both once |x| reaches 1.33333.
 */
using UnityEngine;

public class CharacterLayout : MonoBehaviour {

	private Transform character;
	private Vector3 scale1, pos1;
	private Vector3 st;
	private Vector3 pt;
	// Use this for initialization
	void Start () {
		character = transform.GetChild(0);
		scale1 = new Vector3(0.6f,0.6f,0.6f);
		pos1 = new Vector3(0,-220,150);
		st = Vector3.one;
	}
	
	// Update is called once per frame
	void Update () {
		if(transform.position.x>=1.33333f||transform.position.x<=-1.33333f)
		{
			transform.localScale = scale1;
		}
		else
		{
			// Scale runs linearly from 1.0 at x=0 to 0.6 at the edge, so |x|=0.666665 gives 0.8;
			// the child's y runs from -130 to -220.
			st.x = 0.6f + (1.33333f - Mathf.Abs(transform.position.x)) * 0.4f / 1.33333f;
			st.y = st.x;
			st.z = st.y;
			transform.localScale = st;
		}
		if(transform.position.x>=1.33333f||transform.position.x<=-1.33333f)
		{
			character.localPosition = pos1;
		}
		else
		{
			st.x = character.localPosition.x;
			st.y = -130 - Mathf.Abs(transform.position.x) * 90 / 1.33333f;
			st.z = character.localPosition.z;
			character.localPosition = st;
		}
	}
}
