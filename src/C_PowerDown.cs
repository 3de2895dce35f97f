/*
 * Spins and bobs a pickup, and each frame measures its distance to the C_AlignmentTracker
 * instance. Within 50 units it adds distortion and calls SlowDown. It then destroys its parent
 * object and spawns an explosion attached to the tracker, plus a temporary sound. Between 50 and
 * 100 units it adds charge over time instead.
 */
using UnityEngine;

public class C_PowerDown : MonoBehaviour {

	// Use this for initialization
	
	public float m_Rot;
	
	public float m_Y;
	public float m_Bounce;
	
	public GameObject m_PrefabExplosion;
	
	public GameObject m_pTempSound;
	
	void Start ()
	{
		Vector3 temp;
		
		temp = transform.eulerAngles;
		temp.y += Random.Range(0,360);
		transform.eulerAngles = temp;
		
		m_Y = transform.position.y;
		// Each pickup gets a random bob speed from 5 to 12, so pickups bob out of step around
		// their starting height with an amplitude of 1.5.
		m_Bounce = Random.Range(5f, 12f);
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		Vector3 temp;
	
		temp = transform.eulerAngles;
		temp.y += m_Rot * 80f * Time.deltaTime;
		transform.eulerAngles = temp;
		
		temp = transform.position;
		temp.y = m_Y + 1.5f*( Mathf.Sin(Time.time*m_Bounce) );
		transform.position = temp;
		
		float dist = Vector3.Distance( transform.position, C_AlignmentTracker.m_Instance.transform.position );
		
		if ( dist < 50 )
		{
			C_UIDisplay.m_Instance.AddDistort(8);
			C_ChargeBoost.m_Instance.SlowDown();
			
			// Destroy takes effect at the end of the frame, so the spawning below still runs this
			// frame.
			Destroy( transform.parent.gameObject );
			
			GameObject tempgob;
			
			tempgob = Instantiate( m_PrefabExplosion, C_AlignmentTracker.m_Instance.transform.position, Quaternion.identity ) as GameObject;
			tempgob.transform.parent = C_AlignmentTracker.m_Instance.transform;
			
			tempgob = Instantiate( m_pTempSound, transform.position, Quaternion.identity ) as GameObject;
			tempgob.GetComponent<C_TempSound>().Init(7);
			
		} 
		else if ( dist < 100 )
		{
		
				// Charge is scaled by deltaTime, so hovering in this ring adds 50 per second.
				C_UIDisplay.m_Instance.AddCharge(50f * Time.deltaTime);
				
		}
	}
}
