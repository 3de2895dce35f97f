/*
 * Records path points passed to NewPathPoint and spawns pickups or obstacles at them, parented to
 * the given object. ReturnNearestPoint later returns the recorded point closest in z, which
 * C_SelfDestruct uses to place the player. A point is accepted only when its z is a whole multiple
 * of m_PowerUpSpacing and differs from the last recorded z. Nothing spawns before z 11000. The
 * static m_Instance is set in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class C_PowerupManager : MonoBehaviour
{

	public GameObject m_PrefabTimeAdd;
	public GameObject m_PrefabBad;
	public GameObject m_PrefabBarrier;
	public GameObject m_PrefabHigh;
	
	
	/// <summary>
	/// This class only ever adds to the list, and each stored point already has its y raised by 2.
	/// </summary>
	public List<Vector3> m_PathList = new List<Vector3>();
	
		public static C_PowerupManager m_Instance
		{
			get;
			private set;
		}
		
		public float m_PowerUpSpacing;
		public float m_BarrierSpacing;
		
		public bool m_Active = true;
		
		void Awake()
		{
			m_Instance = this;
		}
	
		
		// Use this for initialization
		void Start ()
		{
		}
		
		// Update is called once per frame
		void Update ()
		{
		}
		
		public Vector3 ReturnNearestPoint( Vector3 input )
		{
			float dif;
			
			// whichdif starts at 10000, so when every point lies more than 10000 away in z,
			// nothing is chosen. Because the test is <=, the later of two equally near points
			// wins.
			float whichdif = 10000;
			
			int index = -1;
			
			for ( int i=0; i<m_PathList.Count; i++ )
			{
				dif = (m_PathList[i].z-input.z);
				
				if ( dif < 0 ) { dif*=-1; }
				
				if ( dif <= whichdif )
				{
					whichdif = dif;
					
					index = i;
				}
				
			}
			
			if ( index > -1 )
			{
				return m_PathList[index];
			}
			else
			{
			
				// An empty list also lands here.
				return Vector3.zero;
			}
		}
		
		// spawn a powerup
		
		public void NewPathPoint( Vector3 spawn, GameObject parent, float z )
		{
			if ( m_Active == false )
				{ return; }
				
			float dif = z;
			
			// Tests whether z is a whole multiple of the spacing. With spacing 100, z 1200 gives
			// 12, then 1200 against 1200, so it spawns. z 1250 gives 12.5, then 1200 against 1250,
			// so it is skipped.
			dif = dif/m_PowerUpSpacing;
			
			float roundedZ = (int)dif;
			roundedZ = roundedZ*m_PowerUpSpacing;
			dif = dif*m_PowerUpSpacing;
			
			if (  roundedZ == dif  )
			{
				GameObject tempgob;
				
				spawn.y += 2;
				
				if ( m_PathList.Count > 0 )
				{
					// A repeat of the last recorded z is ignored, so repeated calls for the same
					// position spawn nothing more.
					if ( spawn.z == m_PathList[m_PathList.Count-1].z )
					{
						return;
					}
				}
				

				m_PathList.Add( spawn );
				
				
				// Points before z 11000 are still recorded for respawning but spawn nothing.
				if  ( spawn.z < 11000 )
				{
					return;
				}
			
				
				// About 80% of points take the pickup branch. Within it, values 21..99 (79%) place
				// a time pickup. Otherwise three high pickups are placed 80 units up, each 120
				// further along z, with a jitter of -10..9 on x and y.
				if ( Random.Range(0, 100) < 80 )
				{
					if ( Random.Range(0, 100) > 20 )
					{
						tempgob = Instantiate( m_PrefabTimeAdd, spawn,Quaternion.identity ) as GameObject;
						
						tempgob.transform.parent = parent.transform;
					}
					else
					{
						spawn.y += 80;

						tempgob = Instantiate( m_PrefabHigh, spawn,Quaternion.identity ) as GameObject;
						tempgob.transform.parent = parent.transform;
						
						
						// NEXT ONE!
						
						spawn.z += 120;
						spawn.x += Random.Range ( -10, 10 );
						spawn.y += Random.Range ( -10, 10 );
						
						tempgob = Instantiate( m_PrefabHigh, spawn,Quaternion.identity ) as GameObject;
						tempgob.transform.parent = parent.transform;
						
						
						// NEXT ONE!
						
						spawn.z += 120;
						spawn.y += Random.Range ( -10, 10 );
						spawn.x += Random.Range ( -10, 10 );
						
						tempgob = Instantiate( m_PrefabHigh, spawn,Quaternion.identity ) as GameObject;
						tempgob.transform.parent = parent.transform;
						
					}
				}
				else
				{
				
					float dist = C_UIDisplay.m_Instance.m_Dist;
					
					// The obstacle chance grows with the distance value: at 500 it is 500 in 2000,
					// or 25%, and at 2000 or more it is certain.
					if ( Random.Range(0, 2000) < dist )
					{
						//VIRUSES GO HERE
				
						if ( Random.Range(0, 100) > 50 )
						{
								// A barrier is always placed at x 550 and scaled to 120 by 5.
								spawn.x = 550;
							
							tempgob = Instantiate( m_PrefabBarrier, spawn,Quaternion.identity ) as GameObject;
						
							tempgob.transform.localScale = new Vector3( 120, 5, 1 );
							
							tempgob.transform.parent = parent.transform;
						}
						else
						{
							// The bad cluster is one object at the point and four more offset
							// diagonally by 100..399 in x and z.
							tempgob = Instantiate( m_PrefabBad, spawn,Quaternion.identity ) as GameObject;
							tempgob.transform.parent = parent.transform;
							
							Vector3 temp = spawn;
							temp.x += Random.Range( 100, 400 );
							temp.z += Random.Range( 100, 400 );
							
							tempgob = Instantiate( m_PrefabBad, temp, Quaternion.identity ) as GameObject;
							tempgob.transform.parent = parent.transform;
							
							temp = spawn;
							temp.x -= Random.Range( 100, 400 );
							temp.z += Random.Range( 100, 400 );
							
							tempgob = Instantiate( m_PrefabBad, temp, Quaternion.identity ) as GameObject;
							tempgob.transform.parent = parent.transform;
							
							temp = spawn;
							temp.x += Random.Range( 100, 400 );
							temp.z -= Random.Range( 100, 400 );
							
							tempgob = Instantiate( m_PrefabBad, temp, Quaternion.identity ) as GameObject;
							tempgob.transform.parent = parent.transform;
							
							temp = spawn;
							temp.x -= Random.Range( 100, 400 );
							temp.z -= Random.Range( 100, 400 );
							
							tempgob = Instantiate( m_PrefabBad, temp, Quaternion.identity ) as GameObject;
							tempgob.transform.parent = parent.transform;
						}
					}
				
				}
				
			}
			
		}
		
		public void CheckFreeSpace( Vector3 spawn, GameObject parent, float z )
		{
		}
		
		
}
