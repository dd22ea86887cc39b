using UnityEngine;
/// <summary>
/// Missile that slides along negative world X once StartMove is called; until then it stays where
/// its group placed it.
/// </summary>
public class Missle : MonoBehaviour 
{
    public static int MODE_LOW = 0;
    public static int MODE_MIDE = 1;
    public static int MODE_HIGH = 2;
    public static int MODE_SHIGH = 3;
	private static float LOWPOSY = 0.05f;
	private static float MIDPOSY = 0.25f ;
	private static float HIGHPOSY = 0.45f;
	private static float SHIGHPOSY = 0.65f ;
	
    public int iShowPosMode;
    public float iShowTimeOffset;
    private bool bMove;
    private Vector3 dest;
	private float moveSpeed;
	private Vector3 temp = new Vector3();
	
    void Awake () 
    {
        bMove = false;
    }

	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (bMove)
        {
            temp = transform.position;
            // Moves by speed times frame time, so travel is frame-rate independent; dest is stored
            // but never read here.
            temp.x -= moveSpeed*Time.deltaTime;
            transform.position = temp;
        }
	}
	
	void FixedUpdate()
	{
	}
    public void StartMove(Vector3 dest, float speed)
    {
        bMove = true;
        this.dest = dest;
        moveSpeed = speed;
    }

    public void HandleDestroyBlock()
    {
        // Destroy only takes effect at end of frame; the collider is disabled only once its bounds
        // have placed the explosion, since a disabled collider has empty bounds.
        Destroy(gameObject);
		
		Transform particle = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn("baozha");
		particle.position = collider.bounds.center + new Vector3(0.0f, 0.1f, -collider.bounds.size.x*0.5f);
        collider.enabled = false;

		SoundManager.PlayExposionSound();

    }
}
