using UnityEngine;

public class C_RotLight : MonoBehaviour {

	public float m_Rot;
	
	public C_AlignmentTracker m_pC_AlignmentTracker;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		Vector3 temp;
	
		temp = transform.eulerAngles;
		// Spins about z at m_Rot times 80 degrees per second.
		temp.z += m_Rot * 80f * Time.deltaTime;
		transform.eulerAngles = temp;
		
	}
}
