using UnityEngine;

/// <summary>
/// Marks the player's craft; other scripts read its transform through m_Instance.
/// </summary>
public class C_AlignmentTracker : MonoBehaviour {

	public static C_AlignmentTracker m_Instance
	{
		get;
		private set;
	}

	void Awake ()
	{
		m_Instance = this;
	}
}
