using UnityEngine;

/// <summary>
/// The pause menu: Escape shows and hides it, and the game is paused while it shows.
/// </summary>
public class C_InGameMenu : MonoBehaviour {

	public bool m_Visible;

	public static C_InGameMenu m_Instance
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
		if ( Input.GetKeyDown( KeyCode.Escape ) )
		{
			m_Visible = !m_Visible;

			if ( m_Visible ) { Time.timeScale = 0; }
			else { Time.timeScale = 1; }
		}
	}
}
