/*
 * Runs a one-second self-destruct sequence for the player. Detonate is triggered by the
 * SelfDestruct button while the in-game menu is hidden; it disables input and graphics, zeroes
 * velocity, and spawns a sound and an explosion. Update then holds velocity at zero and, after 0.5
 * seconds, spawns a second explosion 10 units behind the nearest path point. After 1 second it
 * moves the player 10 units above that point, restores input and graphics, and clears the state.
 */
using UnityEngine;

public class C_SelfDestruct : MonoBehaviour {

	public CharacterMotor m_pCharacterMotor;
	
	public GameObject m_PrefabExplosion;
	public GameObject m_PrefabExplosion2;
	
	
	public GameObject m_pTempSound;
	
	public float m_DetonateCount;
	public bool m_IsDetonating;
	
	public FPSInputController m_pFPSInputController;
	
	public GameObject m_pGraphics;
	
	public bool m_HasExp;
	
	// Use this for initialization
	void Start ()
	{
		m_DetonateCount = 0;
		m_IsDetonating = false;
		m_HasExp = false;
	}
	
	public void Detonate()
	{
		// A press during a sequence is ignored, so the timer is not restarted.
		if ( m_IsDetonating == true ) { return; }
		
		m_IsDetonating = true;
		m_DetonateCount = 0;
		
		m_pFPSInputController.m_Active = false;
		
		m_pGraphics.SetActive(false);
		
		// explosion of sound
		
		GameObject tempgob;
		
		tempgob = Instantiate( m_pTempSound, transform.position, Quaternion.identity ) as GameObject;
		tempgob.GetComponent<C_TempSound>().Init(7);
		
		tempgob = Instantiate( m_PrefabExplosion, transform.position, Quaternion.identity ) as GameObject;
			
		m_pCharacterMotor.movement.velocity = Vector3.zero;
		
	}
	
	// Update is called once per frame
	void Update ()
	{	
		if ( Input.GetButtonDown("SelfDestruct") && C_InGameMenu.m_Instance.m_Visible == false  )
		{ 
			Detonate();
		}
		
		// IF IS ACTIVE
		
		if ( m_IsDetonating == true )
		{
			// Velocity is forced to zero every frame of the sequence, not just once.
			m_pCharacterMotor.movement.velocity = Vector3.zero;
			
			m_DetonateCount += Time.deltaTime;
			
			GameObject tempgob;
			
			// m_HasExp lets the second explosion spawn only once per sequence, and it is cleared
			// at the end so the next sequence can spawn it again.
			if ( m_DetonateCount > .5 && m_HasExp == false )
			{
				m_HasExp = true;
				
				Vector3 temp = C_PowerupManager.m_Instance.ReturnNearestPoint(transform.position);
				temp.z -= 10;
				
				tempgob = Instantiate( m_PrefabExplosion2, temp, Quaternion.identity ) as GameObject;
			
				tempgob.transform.eulerAngles = new Vector3(270, 0, 0);
			}

			if ( m_DetonateCount > 1 ) 
			{ 
				m_pGraphics.SetActive(true);
			
				m_pFPSInputController.m_Active = true;
				
				// If no path points are recorded, ReturnNearestPoint gives Vector3.zero and the
				// player lands at (0, 10, 0).
				Vector3 temp = C_PowerupManager.m_Instance.ReturnNearestPoint(transform.position);
				temp.y += 10;
				transform.position = temp;
				
				m_pCharacterMotor.movement.velocity = Vector3.zero;
				
				tempgob = Instantiate( m_PrefabExplosion, transform.position, Quaternion.identity ) as GameObject;
				tempgob.transform.parent = C_AlignmentTracker.m_Instance.transform;
			
			m_pCharacterMotor.movement.velocity = Vector3.zero;
			
				m_HasExp = false;
			
				m_IsDetonating = false;
				m_DetonateCount = 0;
			}
			
		}
		else
		{
			// The counter is held at zero outside a sequence.
			m_DetonateCount = 0;
		}
		
		
	}
	
	
}
