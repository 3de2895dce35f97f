using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Streams chunks along the camera's column, removing those behind it and rotating noise layers as
/// the camera moves forward in Z.
/// </summary>
public class C_VoxChunkLocalGenerator : MonoBehaviour {

	public int m_ChunksX;
	public int m_ChunksZ;
	public GameObject m_pChunkPrefab;
	public int m_ChunkSideSize;
	public int m_ChunkHeight;
	public float m_Scale;
	public float m_ChunkWorldSize;
	public int m_ChunkViewRange;

	public Transform m_pCamera;
	public float m_CamDist;
	public int m_CamChunkX;
	public int m_CamChunkZ;

	public int m_NumActiveChunks;

	public int m_Seed;

	public int m_LastLayer;
	public int m_WhichLayer;
	public int m_WhichLayerNext = 1;
	public int[] m_LayerCD;

	public float m_NextSwop;
	public float m_TransitionSize = 1000;
	public float m_InterSize = 1000;

	public GameObject m_pGate;

	public bool m_IsMenu;

	//instance needed for singleton
	public static C_VoxChunkLocalGenerator m_Instance { get; private set;}

	//Awake is called first!
	void Awake()
	{
		//Set up singleton
		m_Instance = this;

		//Create a random seed.
		//This will be passed to all noise functions
		//so it needs to be an integer.
		m_Seed = UnityEngine.Random.Range (0, 100);
		Debug.Log ("SEED=" + m_Seed);





	}
	void Start()
	{
		//First swop
		m_NextSwop = m_InterSize;
		

		//Create/init array of ints used to
		//prevent a noise layer from being created
		//two times in a row
		m_LayerCD = new int[20];
		for(int i=0;i<20;i++)
		{
			m_LayerCD[i]=0;
		}

		//Pick a random layer from 0 -> 5
		m_WhichLayer = UnityEngine.Random.Range (0, 6);
		// This overrides the random pick above, so the first layer is always 11.
		m_WhichLayer = 11;
		m_WhichLayerNext = m_WhichLayer;
		bool found = false;
		while(!found)
		{
			// Loops until a layer off cooldown is drawn; at most 4 layers are ever on cooldown, so
			// some of the 11 candidates stay free.
			found = CheckChunkCD(UnityEngine.Random.Range(0,11));
		}


		//These are based on Chunk sizes
		m_ChunkWorldSize = m_ChunkSideSize * m_Scale;


		//Setup fog here, z size and x size are the same
		RenderSettings.fogEndDistance = m_ChunkViewRange * m_ChunkWorldSize - m_ChunkWorldSize/2f;
		RenderSettings.fogStartDistance = (m_ChunkViewRange -1f) * m_ChunkWorldSize;

		Time.timeScale = 1;

		if(m_IsMenu)
		{
		// In menu mode the first chunk is rebuilt every 10 seconds with a random Z offset to vary
		// the background.
		InvokeRepeating("ChangeChunk", 0.2f, 10f);
		}
	}

	void ChangeChunk()
	{
		// Throws if the list is still empty; the first call waits 0.2 seconds so Update has
		// created chunks by then.
		GameObject firstChunk = m_ChunkList[0];
		
		Vector3 chunkDimensions = new Vector3 (m_ChunkSideSize, m_ChunkHeight, m_ChunkSideSize);

		m_WhichLayerNext = UnityEngine.Random.Range (0, 9);
		Vector3 chunkPos = new Vector3 (0, 0, UnityEngine.Random.Range (0, 1000));

		// if the first chunk exists rebuild it

		if (firstChunk != null) {
						firstChunk.GetComponent<C_VoxChunkMenu> ().Build (chunkDimensions, chunkPos, m_Scale);
		
				}

	}

	/// <summary>
	/// Accepts a layer only if its cooldown is zero; on success every cooldown ticks down by one
	/// and the chosen layer is locked for the next 4 picks.
	/// </summary>
	bool CheckChunkCD(int which)
	{
		bool ret = false;
		if(m_LayerCD[which] == 0)
		{
			ret = true;
			for(int i=0; i<20; i++)
			{
				if(m_LayerCD[i]>0)
				{
					m_LayerCD[i]--;
				}
			}
			m_LayerCD[which] = 4;//chunk cool down period after being active = 4 chunks
			m_WhichLayerNext = which;
		}
		return ret;
	}

	// Update must be called once per frame
	void Update () {
		//Check cameras position and make new chunks, destroy old
		float camDist = m_pCamera.position.z;
		m_CamDist = camDist/m_Scale;

		// A swap happens once the camera passes m_NextSwop by m_TransitionSize, e.g. with both at
		// 1000 the first swap is at distance 2000 and the next at current distance plus 1000.
		if(m_CamDist > m_NextSwop + m_TransitionSize)
		{
		m_NextSwop = (int)m_CamDist;
		m_NextSwop += m_InterSize;
		m_LastLayer = m_WhichLayer;
		// The layer picked at the last swap becomes active, and a new one is queued, so
		// m_WhichLayerNext is always one step ahead.
		m_WhichLayer = m_WhichLayerNext;
		//Pick a new layer
		bool found = false;
		while(!found)
		{
			found = CheckChunkCD(UnityEngine.Random.Range(0,11));
		}
		}

		// The cast truncates toward zero, so negative positions fall into chunk 0 too.
		m_CamChunkX = (int)(m_pCamera.position.x/m_ChunkWorldSize);
		m_CamChunkZ = (int)(m_pCamera.position.z/m_ChunkWorldSize);
		CheckForNewChunks();
		// New chunks are added before old ones are culled, so this frame's count includes both.
		CheckForOldChunks();
		m_NumActiveChunks = m_ChunkList.Count;

		if (Input.GetKeyDown(KeyCode.Alpha0)) {
			m_WhichLayer = 0;
		}
		if (Input.GetKeyDown(KeyCode.Alpha1)) {
			m_WhichLayer = 1;
		}
		if (Input.GetKeyDown(KeyCode.Alpha2)) {
			m_WhichLayer = 2;
		}
		if (Input.GetKeyDown(KeyCode.Alpha3)) {
			m_WhichLayer = 3;
		}
		if (Input.GetKeyDown(KeyCode.Alpha4)) {
			m_WhichLayer = 4;
		}
		if (Input.GetKeyDown(KeyCode.Alpha5)) {
			m_WhichLayer = 5;
		}


	}

	//Using this list is much faster than getting all objects of
	//type GameObject
	public List<GameObject> m_ChunkList = new List<GameObject>();

	void CheckForOldChunks()
	{
		List<GameObject> temporaryList = new List<GameObject>();
		//Get all chunks if they are too far away
		for(int i=0;i<m_ChunkList.Count;i++)
		{
			Vector2 camChunk = new Vector2(m_CamChunkX,m_CamChunkZ);
			Vector2 thisChunk = new Vector2(m_ChunkList[i].transform.position.x/m_ChunkWorldSize,m_ChunkList[i].transform.position.z/m_ChunkWorldSize);
			
			// THIS IS DONE THIS WAY TO IMPROVE SPEED. CHECK IF THE CHUNK IS BEHIND YOU INSTEAD
			if(thisChunk.y < camChunk.y -2)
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
				// Removed from the list after Destroy so ChunkExists stops matching the name and
				// the row could be rebuilt.
				m_ChunkList.Remove(temporaryList[i]);
			}
			m_ChunkList.TrimExcess();
		}
			
	}

	void CheckForNewChunks()
	{
	
		Vector3 chunkDimensions = new Vector3 (m_ChunkSideSize, m_ChunkHeight, m_ChunkSideSize);
		int cX,cZ;


		//This method is a lot faster than creating a distance for each
		//One loop walks along Z in the camera's column
		int j = 0;
			// Only column j = 0 is walked, so chunks are made solely in the camera's X column,
			// from range rows behind to range rows ahead.
			for(int i=-m_ChunkViewRange;i<=m_ChunkViewRange;i++)
			{
				cX = m_CamChunkX+j;
				cZ = m_CamChunkZ+i;

				// IF no -1 chunks. IF -1 comment the next two lines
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

				if(m_IsMenu == false)
				{
					gob.GetComponent<C_VoxChunk>().Build(chunkDimensions,new Vector3(cX,0,cZ),m_Scale);
				}
				else if(m_IsMenu == true)
				{
					gob.GetComponent<C_VoxChunkMenu>().Build(chunkDimensions,new Vector3(cX,0,cZ),m_Scale);
				}
						
					
					float gate = 20; // every gate trigger 

					float tempGate = cZ;
					// Checks whether cZ is a multiple of 20: the truncated quotient times 20
					// equals cZ only then, e.g. 40 gives 40 and 40, 45 gives 40 and 45.
					tempGate = tempGate/gate;
					
					int floatTOint = (int)tempGate;
					floatTOint *= (int)gate;
					
					tempGate = tempGate*gate;

					// Without the UI display this returns, skipping the remaining rows for this
					// frame.
					if(C_UIDisplay.m_Instance == null)
						return;
					
					// Gates are placed only once the shown distance exceeds 10.
					if(C_UIDisplay.m_Instance.m_Dist > 10)
					if(floatTOint == tempGate)
							{

								spawnpos.x = 500;
								spawnpos.y = 350;
						
								GameObject pGate = Instantiate(m_pGate, spawnpos, Quaternion.identity) as GameObject;
								pGate.name = "Gate";
						
								pGate.transform.localScale = new Vector3(600,500,1);
						
								// The gate is parented to the chunk so it is destroyed with it.
								pGate.transform.parent = gob.transform;
							}
				}
				else
				{
					//Chunk already there, do nothing
				}
			}
	}

	/// <summary>
	/// Linear scan by name; cost grows with the number of active chunks and is paid per checked
	/// cell each frame.
	/// </summary>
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
