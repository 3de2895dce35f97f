using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Keeps a square of saved chunks around the camera loaded, culling by distance in chunk units.
/// </summary>
public class C_VoxChunkLocalLoader : MonoBehaviour {

	public int m_ChunksX;
	public int m_ChunksZ;
	public GameObject m_pChunkPrefab;
	public int m_ChunkSideSize;
	public int m_ChunkHeight;
	public float m_Scale;
	public float m_ChunkWorldSize;
	public int m_ChunkViewRange;
	
	public Transform m_pCamera;
	public int m_CamChunkX;
	public int m_CamChunkZ;

	public int m_NumActiveChunks;
	
	void Start()
	{
		//These are based on Chunk sizes
		m_ChunkWorldSize = m_ChunkSideSize * m_Scale;

		//Setup fog here, z size and x size are the same
		RenderSettings.fogEndDistance = m_ChunkViewRange * m_ChunkWorldSize - m_ChunkWorldSize/2f;
		// Fog starts one chunk inside the view range, e.g. range 5 and chunk size 32 starts at
		// 128.
		RenderSettings.fogStartDistance = (m_ChunkViewRange -1f) * m_ChunkWorldSize;
	}
	// Update must be called once per frame
	void Update () {
		//Check cameras position and make new chunks, destroy old
		
		m_CamChunkX = (int)(m_pCamera.position.x/m_ChunkWorldSize);
		m_CamChunkZ = (int)(m_pCamera.position.z/m_ChunkWorldSize);
		
		CheckForNewChunks();
		CheckForOldChunks();

		m_NumActiveChunks = m_ChunkList.Count;
	}
	
	//Using this list is much faster than getting all objects of
	//type GameObject
	public List<GameObject> m_ChunkList = new List<GameObject>();
	
	void CheckForOldChunks()
	{
		List<GameObject> temporaryList = new List<GameObject>();
		//Calculate max Distance
		Vector2 temp = new Vector2(m_ChunkViewRange,m_ChunkViewRange);
		float maxDist = temp.magnitude;
		// The cull radius is the square's corner distance plus one, e.g. range 5 gives about 8.07,
		// so every chunk just built survives the cull in the same frame.
		maxDist += 1;
		//Get all chunks if they are too far away
		for(int i=0;i<m_ChunkList.Count;i++)
		{
			Vector2 camChunk = new Vector2(m_CamChunkX,m_CamChunkZ);
			Vector2 thisChunk = new Vector2(m_ChunkList[i].transform.position.x/m_ChunkWorldSize,m_ChunkList[i].transform.position.z/m_ChunkWorldSize);
			
			float dist = Vector2.Distance(camChunk,thisChunk);
			
			if(dist > maxDist)
			{
				
				temporaryList.Add(m_ChunkList[i]);
			}
		}
		
		//Destroy all found chunks
		if(temporaryList.Count > 0)
		{
			for(int i=0;i<temporaryList.Count;i++)
			{
				// A mesh made at run time is not freed with its game object.
				Destroy(temporaryList[i].GetComponent<MeshFilter>().mesh);
				Destroy(temporaryList[i]);
				m_ChunkList.Remove(temporaryList[i]);
			}
			m_ChunkList.TrimExcess();
		}
			
	}

	void CheckForNewChunks()
	{
	
		int cX,cZ;
		// Visits the full square of (2 × range + 1)² cells each frame, skipping negative
		// coordinates.
		for(int i=-m_ChunkViewRange;i<=m_ChunkViewRange;i++)
		{
			for(int j=-m_ChunkViewRange;j<=m_ChunkViewRange;j++)
			{
				cX = m_CamChunkX+i;
				cZ = m_CamChunkZ+j;

				if (cZ < 0) {continue;}
				if(cX < 0) {continue;}

				string chunkName = "VoxChunk_X=" +  cX + "_Z=" + cZ;
				if(!ChunkExists(chunkName))
				{
					//Create spawn 
					Vector3 spawnpos = new Vector3 (cX * m_ChunkWorldSize, 0, cZ * m_ChunkWorldSize);
					
					//Create Chunk
					GameObject gob = Instantiate( m_pChunkPrefab, spawnpos, Quaternion.identity ) as GameObject;
					gob.name = chunkName;
					gob.transform.parent = transform;
					
					m_ChunkList.Add(gob);
					
					// Loading runs asynchronously; the chunk is listed first so it is not created
					// again while its file is read.
					StartCoroutine(LoadChunk(gob,chunkName));
				
				}
				else
				{
					//Chunk already there, do nothing
				}
			}
		}
	}

	public bool ChunkExists(string name)
	{
		bool ret = false;
		for(int i=0;i<m_ChunkList.Count;i++)
		{
			if(name == m_ChunkList[i].name)
			{
				ret = true;
			}
		}
		return ret;
	}

	IEnumerator LoadChunk(GameObject gob,string name) {
		
		
		
		string fullFileName = "file://" + Application.dataPath + "/SavedChunks/" + name;
		WWW download = new WWW(fullFileName);
		yield return download;
		
		Mesh mesh = MeshSerializer.ReadMeshFromWWW( download );
		download.Dispose();
		
		if( !mesh )
		{
		}
		else if(gob != null)
		{
			MeshFilter pmeshFilter = gob.GetComponent<MeshFilter>();
			MeshCollider pMeshCollider = gob.GetComponent<MeshCollider>();
			pmeshFilter.mesh = mesh;
			pMeshCollider.sharedMesh = mesh;
		}
		
		
	}
}
