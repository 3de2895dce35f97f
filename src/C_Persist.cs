using UnityEngine;

public class C_Persist : MonoBehaviour {

	public static C_Persist m_Instance 
	{
		get;
		private set;
	}
	
	// Use this for initialization
	void Awake () 
	{
		m_Instance = this;
		
		// Survives scene loads so m_DistanceTravelled can carry across scenes.
		DontDestroyOnLoad(transform.gameObject);
		
		m_DistanceTravelled = 0;
	}
	
	void Start () 
	{
		m_DistanceTravelled = 0;
	}
	
	public float m_DistanceTravelled;
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
