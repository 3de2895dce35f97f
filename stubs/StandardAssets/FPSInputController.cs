// Stand-in for Unity Standard Assets' FPSInputController (outside code): while m_Active, the
// Horizontal and Vertical axes (Vertical forward along +z) set the motor's wanted motion.
using UnityEngine;

public class FPSInputController : MonoBehaviour
{
	public bool m_Active = true;

	void Update ()
	{
		Vector3 direction = Vector3.zero;
		if ( m_Active ) { direction = new Vector3( Input.GetAxis( "Horizontal" ), 0, Input.GetAxis( "Vertical" ) ); }
		GetComponent<CharacterMotor>().inputMoveDirection = direction;
	}
}
