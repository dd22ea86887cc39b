/*
 * Lays out a row of building prefabs along x under this object. It picks count distinct indexes
 * into a seven-entry id table, or takes defaultIds when that array is non-empty. It then loads
 * Buildings/xBuilding or Buildings/zBuilding plus the id from Resources. Each building is spaced
 * by renderer bounds so it sits space apart from the previous one, and is raised by half its
 * bounds height.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;

public class Building : MonoBehaviour 
{
	private Transform buildingPoint;
	private Vector3 position;
	public bool isThirdPartyBuilding = false;
    public int count;	
	public float space = 0.0f;

    private int[] ids;
    public int[] defaultIds;
	// Use this for initialization
    private int[] zzbuildingId = new int[]{1,2,3,4,5,6,7};
    private int[] xbuiildingId = new int[] { 1, 2, 3, 4, 5, 6,7 };
	void Start () 
	{
        if (isThirdPartyBuilding)
        {
            ids = GenerateUniqueRandom(count, 0, xbuiildingId.Length);
          
        }
        else
        {
            ids = GenerateUniqueRandom(count, 0, zzbuildingId.Length);
        }
        // A non-empty defaultIds replaces the random choice; its entries must lie in 0 to 6
        // because they index the id tables.
        if (defaultIds != null && defaultIds.Length > 0)
        {
            ids = defaultIds;
        }

        float lastPosX = 0.0f;
        float lastSize = 0.0f;
	    for(int i=0;i<ids.Length;i++)
	    {
	        GameObject building = null;
            if (isThirdPartyBuilding)
            {
			    Object b= Resources.Load("Buildings/xBuilding"+xbuiildingId[ids[i]]);
				building = (GameObject)Instantiate(b);
            }
            else
            {
			    Object b= Resources.Load("Buildings/zBuilding"+zzbuildingId[ids[i]]);
				building = (GameObject)Instantiate(b);
            }
			building.transform.position = Vector3.zero;
            building.transform.parent = this.transform;
		    Vector3 pos ;
		    pos = new Vector3();
		    if(i==0)
		    {
		    	pos.x = 0.0f;
		    	lastSize = building.renderer.bounds.size.x/2.0f;
                
		    }
		    else
		    {
		    	// Centre gap is half the previous width, plus space, plus half this width:
		    	// previous at 0 with width 2, space 0.5 and this width 4 give x = 0 + 1 + 0.5 + 2
		    	// = 3.5.
		    	pos.x = lastPosX+lastSize + space+building.renderer.bounds.size.x/2.0f;
            	lastPosX = pos.x;
		    	lastSize = building.renderer.bounds.size.x/2.0f;
		    }
		    
		    pos.y = building.renderer.bounds.size.y/2.0f;
		    
		    pos.z =  0.0f; 
		    
            building.transform.localPosition = pos;
	    }
	}
    /// <summary>
    /// Draws integers in [min, max) and redraws any value already taken, giving amount distinct
    /// values; amount must not exceed max - min, or the loop never finishes.
    /// </summary>
    public int[] GenerateUniqueRandom(int amount, int min, int max)
    {
        int[] res = new int[amount];
        for (int i = 0; i < amount; i++)
        {
            bool found = false;
            while (!found)
            {
                int rdn = Random.Range(min, max);
                int k = 0;
                for (k = 0; k < i; k++)
                {
                    if (rdn == res[k])
                        break;
                }
                // k reaches i only when no earlier entry matched the draw.
                if (k == i)
                {
                    res[i] = rdn;
                    found = true;
                }
            }
        }
        return res;
    }
}
