using UnityEngine;
using System.Collections;

public class C_TempSound : MonoBehaviour {

	public AudioClip[] m_SFX;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Init( int whichsound )
	{
		

		audio.clip = m_SFX[whichsound];
		
		audio.Play();
		
		// Waits the clip length plus 3 seconds, then destroys this object.
		StartCoroutine( DestroyAfterTime( m_SFX[whichsound].length ) );
	}
	
	private IEnumerator DestroyAfterTime(float seconds)
	{
    yield return new WaitForSeconds(seconds+3);
        Destroy (this.gameObject);
	}
}
