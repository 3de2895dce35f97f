// Stand-in for the Unity engine's audio types (no sound is made here): clips have a length and no
// samples; a playing source's position advances with time and wraps when it loops.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public int samples { get; private set; }
		public int frequency { get; private set; }
		public float length { get { return (float)samples / frequency; } }

		public static AudioClip Create( string name, int lengthSamples, int frequency )
		{
			return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
		}
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public float volume = 1;
		public float pitch = 1;

		bool m_Playing;
		float m_Delay;
		float m_Position;
		float m_OneShot;

		public bool isPlaying { get { return m_Playing || m_OneShot > 0; } }
		public int timeSamples { get { return (int)m_Position; } }

		void Awake()
		{
			if ( playOnAwake && clip != null ) { Play(); }
		}

		public void Play() { Play( 0 ); }

		// The delay is in samples at 44.1 kHz.
		public void Play( ulong delay )
		{
			m_Playing = true;
			m_Position = 0;
			m_Delay = delay / 44100f;
		}

		public void Stop()
		{
			m_Playing = false;
			m_Position = 0;
		}

		public void PlayOneShot( AudioClip clip, float volumeScale ) { m_OneShot = clip.length; }

		internal void Advance( float step )
		{
			m_OneShot -= step;
			if ( !m_Playing || clip == null ) { return; }
			if ( m_Delay > 0 )
			{
				m_Delay -= step;
				if ( m_Delay > 0 ) { return; }
				step = -m_Delay;
			}
			m_Position += step * clip.frequency * pitch;
			if ( m_Position >= clip.samples )
			{
				if ( loop ) { m_Position %= clip.samples; }
				else { Stop(); }
			}
		}
	}
}
