using UnityEngine;

public class P_PersistChecker : MonoBehaviour
{
	public GameObject m_pPersistPrefab; 
	// Use this for initialization
	void Start () 
	{
		// Reuses an existing object named P_Persist so a second copy is not created; the clone is
		// renamed so later Find calls match it instead of the "(Clone)" name.
		GameObject temp = null;
		temp = GameObject.Find ("P_Persist");
		if (temp == null)
		{
			temp = Instantiate (m_pPersistPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		}
		temp.name = "P_Persist";
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
