using UnityEngine;

/// <summary>
/// Spends a full charge on a burst of forward speed; m_BoostSound then falls to 0 and the boost
/// ends. Hazards call SlowDown.
/// </summary>
public class C_ChargeBoost : MonoBehaviour {

	public bool m_IsBoosting;
	public float m_BoostSound;

	public float m_BoostSpeed = 1500f;
	public float m_BoostFadeRate = 0.5f;

	public static C_ChargeBoost m_Instance
	{
		get;
		private set;
	}

	void Awake ()
	{
		m_Instance = this;
	}

	// Update is called once per frame
	void Update ()
	{
		if ( Input.GetButtonDown("Boost") && C_UIDisplay.m_Instance.m_Charge >= 100f )
		{
			C_UIDisplay.m_Instance.AddCharge( -C_UIDisplay.m_Instance.m_Charge );

			m_IsBoosting = true;
			m_BoostSound = 1;

			GetComponent<CharacterMotor>().movement.velocity.z += m_BoostSpeed;
		}

		if ( m_BoostSound > 0 )
		{
			m_BoostSound -= m_BoostFadeRate * Time.deltaTime;

			if ( m_BoostSound <= 0 )
			{
				m_BoostSound = 0;
				m_IsBoosting = false;
			}
		}
	}

	public void SlowDown()
	{
		GetComponent<CharacterMotor>().movement.velocity.z *= 0.5f;

		m_IsBoosting = false;
		m_BoostSound = 0;
	}
}
