/*
 * On start, a coroutine fills an m_ChunksX by m_ChunksZ grid with chunk prefabs parented to this
 * object, names each by its grid index, and has its C_VoxChunk build with the shared dimensions,
 * that index and m_Scale, waiting half a second after each chunk.
 */
using UnityEngine;
using System.Collections;


public class C_VoxChunkGenerator : MonoBehaviour {

	public int m_ChunksX;
	public int m_ChunksZ;
	public GameObject m_pChunkPrefab;
	public int m_ChunkSideSize;
	public int m_ChunkHeight;
	public float m_Scale;
	public float m_ChunkWorldSize;

	void Start () {
		StartCoroutine ("BuildWorld");
	}

	// Update is called once per frame
	void Update () {
	}

	IEnumerator BuildWorld() {
		Vector3 chunkDimensions = new Vector3 (m_ChunkSideSize, m_ChunkHeight, m_ChunkSideSize);

		// With side 16 and scale 2, each chunk spans 32 units, so chunk (3,5) spawns at
		// (96,0,160).
		m_ChunkWorldSize = m_ChunkSideSize * m_Scale;

		for (int x = 0; x < m_ChunksX; x++) {
			for (int z = 0; z < m_ChunksZ; z++) {
				//Create spawn 
				Vector3 spawnpos = new Vector3 (x * m_ChunkWorldSize, 0, z * m_ChunkWorldSize);
				
			//Create Chunk
				GameObject gob = Instantiate( m_pChunkPrefab, spawnpos, Quaternion.identity ) as GameObject;
				gob.name = "VoxChunk_X=" + x + "_Z=" + z;
				gob.transform.parent = transform;
				gob.GetComponent<C_VoxChunk>().Build(chunkDimensions,new Vector3(x,0,z),m_Scale);
				yield return new WaitForSeconds(0.5f);
			}
		}
	}
}
