// Stand-in for Unity Standard Assets' ImageEffectBase (outside code): the material an image effect
// blits with.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
	Material m_Material;

	protected Material material
	{
		get { if ( m_Material == null ) { m_Material = new Material(); } return m_Material; }
	}
}
