// Stand-in for the Unity engine's rendering, mesh and download types (a renderer is not rebuilt here:
// materials keep their colours, Blit draws nothing), with the members that src/ uses.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Material : Object
	{
		Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();

		public void SetColor( string propertyName, Color color ) { m_Colors[propertyName] = color; }

		public Color GetColor( string propertyName )
		{
			Color color;
			m_Colors.TryGetValue( propertyName, out color );
			return color;
		}
	}

	public class Renderer : Component
	{
		Material m_Material;

		public bool enabled = true;

		public Material material
		{
			get { if ( m_Material == null ) { m_Material = new Material(); } return m_Material; }
			set { m_Material = value; }
		}
	}

	public class Camera : Component
	{
		public Color backgroundColor;
	}

	public class Light : Component
	{
		public Color color;
	}

	public class RenderTexture : Object { }

	public static class Graphics
	{
		public static void Blit( RenderTexture source, RenderTexture dest, Material mat ) { }
	}

	public static class Shader
	{
		static Dictionary<string, float> m_Globals = new Dictionary<string, float>();

		public static void SetGlobalFloat( string propertyName, float value ) { m_Globals[propertyName] = value; }

		public static float GetGlobalFloat( string propertyName )
		{
			float value;
			m_Globals.TryGetValue( propertyName, out value );
			return value;
		}
	}

	public static class RenderSettings
	{
		public static float fogStartDistance;
		public static float fogEndDistance;
		public static float fogDensity;
		public static Color fogColor;
		public static Color ambientLight;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		internal MeshFilter m_Owner;
	}

	// As in Unity, reading mesh gives the filter its own copy of a mesh that it shares with others.
	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		public Mesh mesh
		{
			get
			{
				if ( sharedMesh && !ReferenceEquals( sharedMesh.m_Owner, this ) ) { sharedMesh = new Mesh { vertices = sharedMesh.vertices, triangles = sharedMesh.triangles, m_Owner = this }; }
				return sharedMesh;
			}
			set { sharedMesh = value; if ( value ) { value.m_Owner = this; } }
		}
	}

	public class MeshCollider : Component
	{
		public Mesh sharedMesh;
	}

	// Reads a file:// URL at once; error is set when the file can't be read. Dispose lets go of the bytes.
	public class WWW : IDisposable
	{
		public byte[] bytes;
		public string error;
		public bool isDone = true;

		public WWW( string url )
		{
			try { bytes = File.ReadAllBytes( url.StartsWith( "file://" ) ? url.Substring( 7 ) : url ); }
			catch ( Exception e ) { error = e.Message; }
		}

		public void Dispose() { bytes = null; }
	}

	public class WaitForSeconds
	{
		internal float m_Seconds;

		public WaitForSeconds( float seconds ) { m_Seconds = seconds; }
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu( string menuName ) { }
	}

	public class ExecuteInEditMode : Attribute { }
}
