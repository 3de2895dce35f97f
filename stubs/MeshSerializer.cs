// Stand-in for the MeshSerializer script (outside code) that reads saved chunk meshes. Its own
// little-endian format: int32 vertex count, int32 triangle index count, then three float32 (x, y, z)
// for each vertex, then the int32 triangle indices. A download error or a short file gives null.
using System.IO;
using UnityEngine;

public class MeshSerializer
{
	public static Mesh ReadMeshFromWWW( WWW download )
	{
		byte[] data = download.bytes;
		if ( download.error != null || data.Length < 8 ) { return null; }
		BinaryReader reader = new BinaryReader( new MemoryStream( data ) );
		int vertexCount = reader.ReadInt32();
		int indexCount = reader.ReadInt32();
		if ( vertexCount < 0 || indexCount < 0 || data.Length < 8 + vertexCount * 12L + indexCount * 4L ) { return null; }
		Mesh mesh = new Mesh();
		mesh.vertices = new Vector3[vertexCount];
		mesh.triangles = new int[indexCount];
		for ( int i = 0; i < vertexCount; i++ )
		{
			mesh.vertices[i] = new Vector3( reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle() );
		}
		for ( int i = 0; i < indexCount; i++ )
		{
			mesh.triangles[i] = reader.ReadInt32();
		}
		return mesh;
	}
}
