/*
 * Drives the in-run HUD and ship feedback each frame. It runs a start-up sequence timed off the
 * screen fader, then a countdown that fades to black and loads the end scene when it runs out. It
 * also updates the distance, region, speed and charge labels, sets engine volume, tilts the camera
 * and craft from smoothed velocity, and decays a post-effect distortion. Other scripts feed it
 * through the static instance with AddTime, AddCharge and AddDistort. Each frame it reads the
 * voxel generator, alignment tracker, fader and charge boost singletons, so these must exist while
 * it runs; only C_Persist is null-checked.
 */
using UnityEngine;

public class C_UIDisplay : MonoBehaviour {
	
	static private C_UIDisplay _instance;
	static public C_UIDisplay m_Instance {
		get {return _instance;}		
	}
	
	public SpriteText m_DistLabel;
	public SpriteText m_TimeLabel;
	public SpriteText m_RegionLabel;
	public SpriteText m_SpeedLabel;
	public SpriteText m_ChargeLabel;
	public UISlider m_pChargeSlider;
	
	public C_VoxChunkLocalGenerator m_pVoxManager; // ref
	public C_AlignmentTracker m_pC_AlignmentTracker;
	public FPSInputController m_pFPSInputController;
	public Renderer m_pChargePulse;
	
	public string[] m_RegionStrings = {"Prison Planet Zone", "Decontaminate Dimensions", "Prison Planet Zone", "Total Party"};
	
	public float m_Timer = 30f;
	
	public float m_Charge = 30f;
	public float m_ChargeCheck;
	
	public Vector3 m_VelocitySmoothed;
	
	public GameObject m_pCam; // ref
	public GameObject m_pCraft; // ref
	public float m_CamTiltDamp = 15f;
	
	public Vector3 m_ShipTiltDamp = new Vector3(20f, 40f, 40f);

	public float m_Dist;
	
	public float m_Distort;
	public C_PostFX m_pC_PostFX;
	
	void Awake()
	{
		// Set in Awake so other scripts can already reach the instance from their Start.
		_instance = this;	
		m_StartingUp = true;
	}
	
	void Start ()
	{
		m_TimeOut = false;
		m_Timer = 30f;
		
		Screen.showCursor = false;
		Screen.lockCursor = true;
		
		m_VelocitySmoothed = Vector3.zero;
		
		C_ScreenFader.m_Instance.SetColor(new Color(1f, 1f, 1f, 1f));
		C_ScreenFader.m_Instance.StartFade(new Color(1, 1, 1, 0), 0.2f);
		
		// Syncing here stops the starting charge from counting as a change that could play the
		// full-charge sound.
		m_ChargeCheck = m_Charge;
		m_CountDown = 0;
	}
	
	public bool m_StartingUp;
	public GameObject m_pStartPlatform;
	public AudioSource m_pEngineNoise;
	public GameObject m_pTempSound;
	public bool m_TimeOut;
	int m_CountDown;
	public Renderer m_ShipEngineRenderer;
	
	public float m_GateLoop;
	public GameObject m_pGateIndicator;
	void Update ()
	{
		if (m_StartingUp)
		{
			m_pFPSInputController.m_Active = false;
			
			// Sound cues play at fader timer 0.4, 0.6, 0.8 and 1.0. Each one is gated by the
			// m_CountDown step, so each plays once, in order.
			if (C_ScreenFader.m_Instance.m_FadeTimer >= 0.4 && m_CountDown == 0)
			{
				GameObject clone; 
				clone = Instantiate(m_pTempSound, transform.position, Quaternion.identity) as GameObject;
				clone.GetComponent<C_TempSound>().Init(11);
				m_CountDown = 3;
			}
			
			if (C_ScreenFader.m_Instance.m_FadeTimer >= 0.6 && m_CountDown == 3)
			{
				GameObject clone; 
				clone = Instantiate(m_pTempSound, transform.position, Quaternion.identity) as GameObject;
				clone.GetComponent<C_TempSound>().Init(10);
				m_CountDown = 4;
			}
			
			if (C_ScreenFader.m_Instance.m_FadeTimer >= 0.8 && m_CountDown == 4)
			{
				GameObject clone; 
				clone = Instantiate(m_pTempSound, transform.position, Quaternion.identity) as GameObject;
				clone.GetComponent<C_TempSound>().Init(9);
				m_CountDown = 5;
			}	
			
			// m_CountDown stays 5, but this cue still plays once because the block below clears
			// m_StartingUp in the same frame.
			if (C_ScreenFader.m_Instance.m_FadeTimer >= 1.0 && m_CountDown == 5)
			{
				GameObject clone; 
				clone = Instantiate(m_pTempSound, transform.position, Quaternion.identity) as GameObject;
				clone.GetComponent<C_TempSound>().Init(23);
				m_CountDown = 5;
			}				
			
			if (C_ScreenFader.m_Instance.m_FadeTimer >= 1.0)
			{
				m_StartingUp = false;
				m_pFPSInputController.m_Active = true;
				
			}
		}
		
		float scale = C_VoxChunkLocalGenerator.m_Instance.m_Scale;
		
		float percComplete = m_pC_AlignmentTracker.GetComponent<Transform>().position.z - C_VoxChunkLocalGenerator.m_Instance.m_NextSwop * scale;
		percComplete /= scale * C_VoxChunkLocalGenerator.m_Instance.m_TransitionSize;

		if (percComplete < 0.0f ) { percComplete = 0.0f; }
		if (percComplete > 1f) { percComplete = 1f; }

		// Both layer indices must lie within m_RegionStrings (0 to 3).
		m_RegionLabel.Text = "" + m_RegionStrings[m_pVoxManager.m_WhichLayer] + " to \n" + m_RegionStrings[m_pVoxManager.m_WhichLayerNext];
		
		m_Dist = transform.position.z/100;
		
		m_DistLabel.Text = "" + (int)m_Dist;
		
		if (C_Persist.m_Instance != null)
		{
			C_Persist.m_Instance.m_DistanceTravelled = (int)m_Dist - 100;
		}
		
		float i = m_Dist;
		
		// Wraps distance into (0, 220] and maps it to an x of -7 to 7 for the gate marker. For
		// example, 330 wraps to 110, which gives 0.5, then 7, then x 0.
		while (i > 220f)
		{
			i -= 220f;
		}
		
		i /= 220f;
		
		m_GateLoop = i;
		
		i *= 14f;
		
		i -= 7;
		
		Vector3 gatePos = new Vector3(i,-10,11);
		
		m_pGateIndicator.transform.position = gatePos;

		
		// The whole second is taken before the decrement, so the tick below fires only when the
		// integer part drops. While starting up, the timer is frozen.
		int timerCheck = (int)m_Timer;
		if (!m_StartingUp)
		m_Timer -= Time.deltaTime;
		
		if (m_Timer <= 10f && !m_TimeOut && timerCheck != (int)m_Timer)
		{
			GameObject clone;
			clone = Instantiate(m_pTempSound, transform.position, Quaternion.identity) as GameObject;
			// Going from 10.01 to 9.99 plays cue 17; 1 plays cue 9; reaching 0 plays cue 19.
			if ((int)m_Timer > 0)
			clone.GetComponent<C_TempSound>().Init((int)m_Timer+8);
			else
			clone.GetComponent<C_TempSound>().Init(19);
		}
		
		if (m_Timer <= 0f && !m_TimeOut)
		{
			m_Timer = 0f;
			m_TimeOut = true;
			C_ScreenFader.m_Instance.StartFade(new Color(0, 0, 0, 1), 0.6f);	
		}
		
		m_TimeLabel.Text = "" + (int)m_Timer;
		
		if (m_TimeOut)
		{
			// The level loads only after the black fade has finished.
			if (C_ScreenFader.m_Instance.m_FadeTimer >= 1.0f)
			{
				Application.LoadLevel("__EndGame");	
			}
		}
		
		// Exponential smoothing that closes about 4 times deltaTime of the gap each frame.
		m_VelocitySmoothed = Vector3.Lerp(m_VelocitySmoothed, GetComponent<CharacterMotor>().movement.velocity, Time.deltaTime * 4);
		// The cast applies to z alone before the float division, so 125 is shown as 12.5.
		m_SpeedLabel.Text = "" + (int)m_VelocitySmoothed.z/10f;
		
		// The volume cap of 0.3 is reached at a smoothed z of 900.
		float engineVol = m_VelocitySmoothed.z / 3000;
		
		if (engineVol > 0.3f)
			engineVol = 0.3f;
		
		m_pEngineNoise.volume = engineVol;
		
		m_ChargeLabel.Text = "" + (int)m_Charge+"%";
		m_pChargeSlider.Value = m_Charge / 100;
		
		if (m_Charge >= 100f)
		{
			// The alpha swings between 0 and 1 as (1 + sin) / 2.
			m_pChargePulse.material.SetColor("_TintColor", new Color(0.2f, 1f, 0.1f, (1f+Mathf.Sin(Time.time*5))/2));
			
			m_ShipEngineRenderer.material.SetColor("_Color", new Color(1f, 1f, 1f, 1));
			
			// The ready sound plays each time m_Charge changes to a value at or above 100, unless
			// a boost is running.
			if(m_ChargeCheck != m_Charge)
			{
				m_ChargeCheck = m_Charge;
				if (!C_ChargeBoost.m_Instance.m_IsBoosting)
				{
					GameObject clone; 
					clone = Instantiate(m_pTempSound, transform.position, Quaternion.identity) as GameObject;
					clone.GetComponent<C_TempSound>().Init(21);
				}
			}
		}
		else
		{
			// Tracking continues below full, so the next arrival at 100 counts as a change.
			if(m_ChargeCheck != m_Charge)
			{
				m_ChargeCheck = m_Charge;
			}
			m_pChargePulse.material.SetColor("_TintColor", Color.black);
			m_ShipEngineRenderer.material.SetColor("_Color", new Color(0f, 0f, 0f, 0));
		}
	
		if (C_ChargeBoost.m_Instance.m_BoostSound > 0f)
		{
			// An active boost overrides the engine glow alpha with the boost value.
			m_ShipEngineRenderer.material.SetColor("_Color", new Color(1f, 1f, 1f, C_ChargeBoost.m_Instance.m_BoostSound));
		}
		
		Vector3 sett;
		sett = m_pCam.transform.eulerAngles;
		
		// Camera roll comes from sideways speed: with x 300 and damp 15, the roll is -20 degrees.
		sett.z = -m_VelocitySmoothed.x / m_CamTiltDamp;
		
		m_pCam.transform.eulerAngles = sett;
		
		
		// The craft takes yaw and roll from sideways speed and pitch from forward speed, each
		// divided by its own damp value.
		sett.y = m_VelocitySmoothed.x / m_ShipTiltDamp.x;		
		sett.z = -m_VelocitySmoothed.x / m_ShipTiltDamp.y;	
		sett.x = m_VelocitySmoothed.z / m_ShipTiltDamp.z;
		
		m_pCraft.transform.eulerAngles = sett;
		
		// Post FX Distort
		if (m_Distort > 0f)
		{
			// Half the distortion goes to the effect, and it decays by 5 per second: AddDistort(2)
			// starts at 1 and reaches 0 after 0.4 s.
			m_pC_PostFX._FX1 = m_Distort / 2;
			m_Distort -= 5f*Time.deltaTime;	
		}
		else
		{
			m_pC_PostFX._FX1 = 0f;
			m_Distort = 0f;
		}
	}
	
	public void AddDistort(float howmuch)
	{
		m_Distort += howmuch;
	}
	
	public void AddTime(float howmuch)
	{
		m_Timer += howmuch;	
	}
	
	public void AddCharge(float howmuch)
	{
		// AddCharge caps the charge at 100 and sets no lower bound.
		m_Charge += howmuch;
		
		if (m_Charge > 100f)
		{
			m_Charge = 100f;	
		}
	}
}
