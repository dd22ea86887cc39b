using UnityEngine;

public class ManiMenuUI : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnForestButtonClick()
    {
        // The screen id is written before the load call, so it is already set when the endless
        // scene starts.
        GameState.iCurrentScreenId = GameState.GAMESCREEN_FOREST;
        Application.LoadLevel("EndlessScene");
    }

    public void OnStreetButtonClick()
    {
        GameState.iCurrentScreenId = GameState.GAMESCREEN_STREET;
        Application.LoadLevel("EndlessScene");
    }
}
