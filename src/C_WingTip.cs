using UnityEngine;

/// <summary>
/// Spins the object about its Z axis each frame; m_Rot scales a base rate of 80 degrees per second,
/// so m_Rot 1 turns 80 degrees a second.
/// </summary>
public class C_WingTip : MonoBehaviour
{
    public float m_Rot = 0;
    public C_AlignmentTracker m_pC_AlignmentTracker;
	// Use this for initialization
	void Start () 
    {
    }
	
	// Update is called once per frame
	void Update () 
    {
        Vector3 vTemp = transform.eulerAngles;
        vTemp.z += m_Rot * 80.0f * Time.deltaTime;
        transform.eulerAngles = vTemp;
	}
}
