/*
 * Keeps a silent, looping metronome clip playing and reads its sample position in FixedUpdate to
 * find each time playback nears the clip's end. Each time that happens it counts one beat and
 * starts every effect queued through PlayNext, delayed by the samples left until the clip wraps.
 * Other scripts reach it through the static m_Instance set in Awake. They call MakeMinorChange or
 * MakeMajorChange to switch channels in the C_SoundSet array, and read m_Pitch, which Update
 * lowers toward zero once the UI reports a timeout.
 */
using UnityEngine;
using System.Collections.Generic;

public class C_MusicManager : MonoBehaviour
{
	public AudioClip[] m_SFX;
	public AudioSource[] m_pQuantizedFX;
	
	public C_SoundSet[] m_pSoundSets; 
	
	public AudioClip m_MetronomeClip;
	public AudioSource m_ASMetronome;
	public int m_MS;
	public int m_MSCatch;
	public int m_SampleLength;
	public int m_Beat;
	public int m_Bar;
	
	/// <summary>
	/// Set to 1 once a beat has fired near the clip end, and back to 0 when playback wraps into the
	/// first m_CatchMargin samples, so one loop yields one beat even though FixedUpdate runs many
	/// times inside the window.
	/// </summary>
	public int m_HasLooped;
	
	public float m_Pitch;
	
	public bool m_Active = true; 
	/// <summary>
	/// Window in samples at both ends of the clip: the last m_CatchMargin samples fire the beat and
	/// the first m_CatchMargin samples re-arm it.
	/// </summary>
	public int m_CatchMargin = 5000;
	
	public List<int>m_NextPlayList = new List<int>();
	
			public static C_MusicManager m_Instance
		{
			get;
			private set;
		}
	
	void Awake()
	{
		m_Instance = this;
		
		m_Pitch = 1f;
	}
	
	// Use this for initialization
	void Start () 
	{
		m_Beat = 0;
		m_Bar = 0;
		m_HasLooped = 0;
		
		m_SampleLength = m_MetronomeClip.samples;
		m_MSCatch = 100;
		m_MS = 0;
		m_ASMetronome.clip = m_MetronomeClip;
		m_ASMetronome.loop = true;
		m_ASMetronome.playOnAwake = false;
		
		// The metronome is muted because it serves only as a clock through its timeSamples.
		m_ASMetronome.volume =  0f;
		m_ASMetronome.Play();
	}
	
	void Init()
	{
		
		// INIT SONGS
		m_pSoundSets[0].StartChannel(0);
		
	}
	
	public void PlaySFX( int which, Vector3 atpoint )
	{
		Debug.Log( "TRYING TO PLAY ONESHOT");
		
		this.audio.PlayOneShot(m_SFX[which], 1.0f);
		
	}
	
	public void PlayNext( int which )
		{
			m_NextPlayList.Add( which );
		}
	
	public void PlaySFXDelayed( int which, uint delay )
		{
			m_pQuantizedFX[which].Play( delay );
		}
	
	public void MakeMinorChange()
	{
		
		// Random.Range(0, 100) gives 0..99, so values 51..99 return early and roughly half the
		// calls make no change.
		if ( Random.Range(0, 100) > 50 ) { return; }
		
		// which is 0..29: 21..29 change the beat set, 11..20 the bass set, 1..10 the synth set,
		// and 0 changes nothing.
		int which = Random.Range(0, 30);
		
		if ( which > 20 )
		{
			m_pSoundSets[0].SetChange(1, 1, 1); // BEAT
		}
		else if ( which > 10 )
		{
			m_pSoundSets[1].SetChange(1, 1, 3); // BASS
		}
		else if ( which > 0 ) 
		{
			m_pSoundSets[2].SetChange(1, 0, 1); // SYNTH
		}
		
	}
	
	public void MakeMajorChange()
		{
			m_pSoundSets[3].SetChange(1, 1, 2); // HATS
		}
	
	// Update is called once per frame
	void Update () 
	{
		
		if ( C_UIDisplay.m_Instance.m_TimeOut == true ){
			// Pitch falls by 0.7 per second, so from 1 it reaches 0 after about 1.4 seconds and is
			// then held there.
			m_Pitch -= .7f*Time.deltaTime;
			
			if ( m_Pitch < 0 ){  m_Pitch = 0; }
		}
		
	}
	
	void FixedUpdate()
	{
		if ( m_Active == false )
		{
			m_ASMetronome.Stop();
			return;
		}
		
		m_MS = m_ASMetronome.timeSamples;
		
		uint diff = 0;
		float multiply = 0;
		
		if ( m_MS < m_CatchMargin )
		{
			if ( m_HasLooped == 1 )
			{
				m_HasLooped = 0;
			}
		}   
		
		
		if ( m_MS > m_SampleLength-m_CatchMargin )
		{
			
			m_MSCatch = m_MS; // USED FOR CATCHING MID LOOP
			
			if ( m_HasLooped == 0 )
			{
			
				multiply = m_SampleLength-m_MS;
				multiply=1f/multiply;
			
				// Example: with an 88200-sample clip, a margin of 5000 and m_MS at 85000, diff is
				// 3200, so queued sounds start when the clip wraps.
				diff = (uint)( m_SampleLength-m_MS );
				
				m_Beat++;
				
				for (int p=0; p<m_NextPlayList.Count; p++)
				{
					PlaySFXDelayed( m_NextPlayList[p], diff );
				
				}
				
				m_NextPlayList.Clear();
				
				// Sixteen beats make one bar, and m_Bar stops counting at 40.
				if ( m_Beat >= 16 ){ 
					m_Beat = 0; 
					m_Bar++;
					
					if ( m_Bar > 40 ){ m_Bar = 40; }
				}
				
				m_HasLooped = 1;
				
			}
			
		}
		
	}
}
