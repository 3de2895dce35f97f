using UnityEngine;

/// <summary>
/// One channel of a sound set: fades its AudioSource between silent (m_Vol 0) and full (m_Vol 1)
/// at m_FadeSpeed volume per second.
/// </summary>
public class C_AudioChannel : MonoBehaviour {

	public float m_Vol;
	public float m_TargetVol;
	public float m_FadeSpeed = 0.5f;

	public void StartFadeIn()
	{
		m_TargetVol = 1;
	}

	public void StartFadeOut()
	{
		m_TargetVol = 0;
	}

	// Update is called once per frame
	void Update ()
	{
		// Stops exactly on 0 or 1, which C_SoundSet tests with ==.
		m_Vol = Mathf.MoveTowards( m_Vol, m_TargetVol, m_FadeSpeed * Time.deltaTime );

		audio.volume = m_Vol;
	}
}
