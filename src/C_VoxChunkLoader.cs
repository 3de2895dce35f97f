/*
 * A coroutine lays out the same chunk grid but, instead of building meshes, reads each chunk's
 * mesh from a file under SavedChunks in the data folder. It waits for each download before making
 * the next chunk. A mesh that is read goes to both the MeshFilter and the MeshCollider; if none
 * comes back, the prefab keeps its own mesh and only a message is printed.
 */
using UnityEngine;
using System.Collections;


public class C_VoxChunkLoader : MonoBehaviour {

	public int m_ChunksX;
	public int m_ChunksZ;
	public GameObject m_pChunkPrefab;
	public int m_ChunkSideSize;
	public int m_ChunkHeight;
	public float m_Scale;
	public float m_ChunkWorldSize;
	public Transform m_pCamera;


	void Start () {
		StartCoroutine ("LoadWorld");
	}

	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator LoadWorld() {
		Vector3 chunkDimensions = new Vector3 (m_ChunkSideSize, m_ChunkHeight, m_ChunkSideSize);

		m_ChunkWorldSize = m_ChunkSideSize * m_Scale;

		for (int x = 0; x < m_ChunksX; x++) {
			for (int z = 0; z < m_ChunksZ; z++) {
				//Create spawn 
				Vector3 spawnpos = new Vector3 (x * m_ChunkWorldSize, 0, z * m_ChunkWorldSize);
				GameObject gob = Instantiate( m_pChunkPrefab, spawnpos, Quaternion.identity ) as GameObject;
				gob.name = "VoxChunk_X=" +  x + "_Z=" + z;
				gob.transform.parent = transform;

				// The file name is the chunk's object name, so saved files must follow the same
				// naming.
				string fullFileName = "file://" + Application.dataPath + "/SavedChunks/" + gob.name;
				print("Loading mesh from "+ fullFileName);
				WWW download = new WWW(fullFileName);
				yield return download;

				Mesh mesh = MeshSerializer.ReadMeshFromWWW( download );
				download.Dispose();

				// The null check guards the case where ReadMeshFromWWW returns no mesh.
				if( !mesh )
				{
					print ("Failed to load mesh");
				}
				else
				{
					print ("Mesh loaded");

					MeshFilter pmeshFilter = gob.GetComponent<MeshFilter>();
					MeshCollider pMeshCollider = gob.GetComponent<MeshCollider>();
					pmeshFilter.mesh = mesh;
					pMeshCollider.sharedMesh = mesh;
				}
			}

		}
		
		
	}
}
