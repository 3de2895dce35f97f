// Stand-in for the EZGUI package's SpriteText label (outside code): holds the text it is given.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string Text = "";
}
