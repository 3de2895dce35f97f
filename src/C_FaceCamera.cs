using UnityEngine;

public class C_FaceCamera : MonoBehaviour
{
    public Camera m_Camera;
	// Use this for initialization
	void Start () 
    {
	    
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Looking along the camera's back vector with the camera's up keeps the billboard parallel
        // to the view plane instead of turning toward the camera position.
        transform.LookAt(transform.position + m_Camera.transform.rotation * Vector3.back, m_Camera.transform.rotation * Vector3.up);
	}
}
