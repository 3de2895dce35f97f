using UnityEngine;

public class C_SkyScroll : MonoBehaviour
{
    public Transform m_pPlayerPos;
	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Follows the player only in X and Z; height stays fixed at 100 so the sky never climbs or
        // falls with the player.
        transform.position = new Vector3(m_pPlayerPos.position.x, 100.0f, m_pPlayerPos.position.z);
	}
}
