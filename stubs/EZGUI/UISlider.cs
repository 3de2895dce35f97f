// Stand-in for the EZGUI package's UISlider (outside code): holds the value it is given.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public float Value;
}
