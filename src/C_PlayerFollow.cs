using UnityEngine;

public class C_PlayerFollow : MonoBehaviour {

	// GIVE THIS LEVEL TO YOUR PLAYER FOLLOW
	
	public float m_Level;
	public Transform m_pPlayer;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		Vector3 temp = m_pPlayer.position;
		temp.y = m_Level;
		// Sits 500 ahead of the player in z, with height fixed to m_Level and x pinned to 500.
		temp.z += 500;
		temp.x = 500;
		transform.position = temp;
	}
}
