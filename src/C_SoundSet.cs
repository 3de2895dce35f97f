/*
 * Builds one child audio object per clip from m_pChannelPrefab and starts them all playing at zero
 * volume. Channels are then faded in and out through their C_AudioChannel calls.
 * m_ActiveNumChannels counts channels brought in by StartChannel and by the ranged part of
 * SetChange. Update copies the music manager's pitch to every channel once the UI times out. The
 * object's name selects extra setup: the synth set uses a fade speed of 0.1, and the kick set
 * starts channel 0.
 */
using UnityEngine;

public class C_SoundSet : MonoBehaviour {

	// A SOUNDSET - 
	
	public AudioClip[] m_Clips;
	
	public C_AudioChannel[] m_pChannels;
	
	public GameObject[] m_pChannelGOBs; // USED FOR MIXING SOUND
	
	public int m_NumChannels;
	
	public int m_ActiveNumChannels;
	public int m_ChangeCD;
	
	public int m_CooldownTime = 1;
	
	public GameObject m_pChannelPrefab;
	
	// Use this for initialization
	void Start ()
	{
		m_ActiveNumChannels = 0;
		
		m_NumChannels = m_Clips.Length;
		
		GameObject whichgob;
		
		m_pChannelGOBs = new GameObject[m_NumChannels];
		
		m_pChannels = new C_AudioChannel[m_NumChannels];
		
		for ( int i=0; i<m_Clips.Length; i++ )
		{
			whichgob = Instantiate( m_pChannelPrefab, Vector3.zero, Quaternion.identity ) as GameObject;
			
			whichgob.transform.parent = transform;
			
			whichgob.name = "m_Clip" + i;
			
			m_pChannelGOBs[i] = whichgob;
			
			m_pChannelGOBs[i].audio.clip = m_Clips[i];
			
			m_pChannels[i] = whichgob.GetComponent<C_AudioChannel>();
			
			if ( transform.name == "P_SoundSet-Synths" ) 
			{ 
			
				m_pChannels[i].m_FadeSpeed = .1f;
			
			}
		}
		
		for ( int i=0; i<m_NumChannels; i++ )
		{
			m_pChannelGOBs[i].audio.volume = 0;
			// All clips start in the same frame at zero volume, so they stay aligned and fades
			// only change volume.
			m_pChannelGOBs[i].audio.Play();
		}
		
			if ( transform.name == "P_SoundSet-Kicks" )
			{
				StartChannel(0);
			}
	}
	
	void Update ()
	{
		
		if ( C_UIDisplay.m_Instance.m_TimeOut == true ){
	
			for ( int i=0; i<m_NumChannels; i++ )
			{
				m_pChannelGOBs[i].audio.pitch = C_MusicManager.m_Instance.m_Pitch;
			}
		}
		
	}
	
	public void StartChannel( int which )
	{
		
		
		// Only a channel at exactly zero volume is started, so repeated calls do not count it
		// twice.
		if ( m_pChannels[which].m_Vol == 0 )
		{
			m_pChannels[which].StartFadeIn();
			
			m_ActiveNumChannels++;
		}
	}
	
	public void SetChange( int howmany, int min, int max )
	{
		int count = 0;
		
		int which;
	
		int tempcount = 0;
	
		// Cooldown: with m_CooldownTime 1 every call proceeds, while with 3 only one call in three
		// gets past the check.
		m_ChangeCD--;
		
		if ( m_ChangeCD > 0 ) { return; }
		
		m_ChangeCD = m_CooldownTime;
	
	
		// When min equals max, it makes up to 11 random picks to fade one silent channel in, then
		// up to 11 more to fade one full channel out. m_ActiveNumChannels is left unchanged in
		// this case.
		if ( min == max )
		{
			
			tempcount = 0;
			
			bool complete = false;
			
			while ( complete == false )
				{
					
					which = Random.Range(0, m_NumChannels);
			
					if ( m_pChannels[which].m_Vol == 0 )
						{
							// FADE IN
							
							m_pChannels[which].StartFadeIn();
							complete = true;
						}
						
					tempcount++;
					
					if ( tempcount > 10 ) { complete = true; };
						
				}
		
				tempcount = 0;
			
				complete = false;	
				
				while ( complete == false )
				{
					
					which = Random.Range(0, m_NumChannels);
			
					if ( m_pChannels[which].m_Vol == 1 )
						{
							m_pChannels[which].StartFadeOut();
							
							complete = true;
						}
						
					tempcount++;
					
					if ( tempcount > 10 ) { complete = true; };
						
				}
			
			return;
			
		}
	
		// Each pick acts with a 50% chance. It fades a channel out only while more than min are
		// active and in only while fewer than max are active. Channels mid-fade are skipped.
		// Example: SetChange(1, 1, 3) with 2 active may fade one out or one in. The loop gives up
		// after 11 picks even if fewer than howmany changes were made.
		while ( count < howmany )
		{
			
			
			which = Random.Range(0, m_NumChannels);
			
			if ( m_pChannels[which].m_Vol == 1 )
			{
				if (m_ActiveNumChannels > min )
				{
					if ( Random.Range(0, 100) > 50 )
					{
						m_pChannels[which].StartFadeOut();
						
			
						m_ActiveNumChannels--;
						
						count++;
					}
				}
			}
			else
			{
				if ( m_pChannels[which].m_Vol == 0 )
				{
					if ( m_ActiveNumChannels < max )
					{
						if ( Random.Range(0, 100) > 50 )
						{
							m_pChannels[which].StartFadeIn();
						
							m_ActiveNumChannels++;
						
						count++;
						}
					}
				}
			}
			
			tempcount++;
			
			if ( tempcount > 10 ) { count = howmany; };
			
		}
	}
	
}
