/*
 * A lazily created shared wrapper around System.Diagnostics.Stopwatch: StartWatch starts a new
 * one, and StopWatch stops it and returns whole elapsed milliseconds. StartWatch must be called
 * before StopWatch.
 */
using System.Diagnostics;
using UnityEngine;

public class C_StopWatch {

	public Stopwatch m_Stopwatch;
	
	private static C_StopWatch _instance;
	
	public C_StopWatch()
	{
	}
	
	public static C_StopWatch m_Instance
	{
		get
		{
			if ( _instance == null )
			{
				_instance = new C_StopWatch();
			}
			
			return _instance;
		}
	}
	
	public void StartWatch()
	{
		m_Stopwatch = Stopwatch.StartNew();
	}
	
	public int StopWatch()
	{
		m_Stopwatch.Stop();
		
		return (int)m_Stopwatch.ElapsedMilliseconds;
	}
}
