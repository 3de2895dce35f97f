/*
 * Spins and bobs like the power-down and uses the same 50-unit contact distance. On contact it
 * asks the music manager for a minor change and adds a fixed charge of 15. It then destroys its
 * parent and spawns an explosion on the tracker and a temporary sound.
 */
using UnityEngine;

public class C_Powerup : MonoBehaviour {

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
			C_MusicManager.m_Instance.MakeMinorChange();
			
			C_UIDisplay.m_Instance.AddCharge(15f );
			
			Destroy( transform.parent.gameObject );
			
			GameObject tempgob;
			
			tempgob = Instantiate( m_PrefabExplosion, C_AlignmentTracker.m_Instance.transform.position, Quaternion.identity ) as GameObject;
			tempgob.transform.parent = C_AlignmentTracker.m_Instance.transform;
			
			tempgob = Instantiate( m_pTempSound, transform.position, Quaternion.identity ) as GameObject;
			// Random.Range(0, 7) gives clip indices 0..6, while C_PowerDown and C_SelfDestruct
			// pass index 7.
			tempgob.GetComponent<C_TempSound>().Init( Random.Range(0, 7) );
			
		}
	}
}
