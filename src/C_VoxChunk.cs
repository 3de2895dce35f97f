using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// One chunk of voxel columns. Build fills each column from the generator's noise layers, makes the
/// mesh of the faces that border empty space and hands the track's path points on.
/// </summary>
public class C_VoxChunk : MonoBehaviour {

	// Side faces in order -x, +z, +x, -z; face d runs from corner d to corner d+1 of the column.
	static int[] m_DX = { -1, 0, 1, 0 };
	static int[] m_DZ = { 0, 1, 0, -1 };
	static int[] m_CornerX = { 0, 0, 1, 1 };
	static int[] m_CornerZ = { 0, 1, 1, 0 };

	/// <summary>
	/// chunkDimensions is (side, height, side) in voxels, chunkPos the grid coordinates and scale
	/// the world size of one voxel.
	/// </summary>
	public void Build( Vector3 chunkDimensions, Vector3 chunkPos, float scale )
	{
		int side = (int)chunkDimensions.x;
		int height = (int)chunkDimensions.y;

		int[,] columns = new int[side, side];
		for ( int x = 0; x < side; x++ )
		{
			for ( int z = 0; z < side; z++ )
			{
				columns[x, z] = ColumnHeight( chunkPos.x * side + x, chunkPos.z * side + z, height );
			}
		}

		List<Vector3> verts = new List<Vector3>();
		List<int> tris = new List<int>();

		for ( int x = 0; x < side; x++ )
		{
			for ( int z = 0; z < side; z++ )
			{
				int h = columns[x, z];

				AddQuad( verts, tris, scale, Corner( x, z, 0, h ), Corner( x, z, 1, h ), Corner( x, z, 2, h ), Corner( x, z, 3, h ) );

				for ( int d = 0; d < 4; d++ )
				{
					int nx = x + m_DX[d];
					int nz = z + m_DZ[d];

					// At the chunk's edge the side runs down to the ground.
					int low = 0;
					if ( nx >= 0 && nz >= 0 && nx < side && nz < side ) { low = columns[nx, nz]; }

					if ( low < h )
					{
						int next = ( d + 1 ) % 4;
						AddQuad( verts, tris, scale, Corner( x, z, d, low ), Corner( x, z, d, h ), Corner( x, z, next, h ), Corner( x, z, next, low ) );
					}
				}
			}
		}

		Mesh mesh = new Mesh();
		mesh.vertices = verts.ToArray();
		mesh.triangles = tris.ToArray();

		GetComponent<MeshFilter>().mesh = mesh;
		GetComponent<MeshCollider>().sharedMesh = mesh;

		// The track runs along z at world x 500; the chunk that holds it hands on one point a row.
		float chunkX = chunkPos.x * side * scale;

		if ( C_PowerupManager.m_Instance != null && chunkX <= 500 && 500 < chunkX + side * scale )
		{
			int pathX = (int)( ( 500 - chunkX ) / scale );

			for ( int z = 0; z < side; z++ )
			{
				float worldZ = chunkPos.z * side + z;

				C_PowerupManager.m_Instance.NewPathPoint( new Vector3( 500, columns[pathX, z] * scale, worldZ * scale ), gameObject, worldZ );
			}
		}
	}

	/// <summary>
	/// Height from 1 to the chunk height; along z the column blends from layer m_WhichLayer to
	/// m_WhichLayerNext over the transition that starts at m_NextSwop.
	/// </summary>
	int ColumnHeight( float worldX, float worldZ, int height )
	{
		int layer = 0;
		int layerNext = 0;
		int seed = 0;
		float blend = 0;

		C_VoxChunkLocalGenerator gen = C_VoxChunkLocalGenerator.m_Instance;

		if ( gen != null )
		{
			layer = gen.m_WhichLayer;
			layerNext = gen.m_WhichLayerNext;
			seed = gen.m_Seed;

			if ( worldZ >= gen.m_NextSwop + gen.m_TransitionSize ) { blend = 1; }
			else if ( worldZ > gen.m_NextSwop ) { blend = ( worldZ - gen.m_NextSwop ) / gen.m_TransitionSize; }
		}

		float h = Mathf.Lerp( LayerNoise( layer, worldX, worldZ, seed ), LayerNoise( layerNext, worldX, worldZ, seed ), blend );

		return 1 + (int)( h * ( height - 1 ) );
	}

	// Each layer has its own frequency and height: higher layers are rougher.
	float LayerNoise( int layer, float worldX, float worldZ, int seed )
	{
		float freq = 0.01f + layer * 0.006f;
		float amp = 0.3f + ( layer % 3 ) * 0.35f;

		return Mathf.PerlinNoise( ( worldX + seed * 1000 ) * freq, ( worldZ + seed * 1000 ) * freq ) * amp;
	}

	Vector3 Corner( int x, int z, int corner, int y )
	{
		return new Vector3( x + m_CornerX[corner], y, z + m_CornerZ[corner] );
	}

	void AddQuad( List<Vector3> verts, List<int> tris, float scale, Vector3 a, Vector3 b, Vector3 c, Vector3 d )
	{
		int first = verts.Count;

		verts.Add( a * scale );
		verts.Add( b * scale );
		verts.Add( c * scale );
		verts.Add( d * scale );

		tris.AddRange( new int[] { first, first + 1, first + 2, first, first + 2, first + 3 } );
	}
}
