// Stand-in for the Unity player's frame loop (Unity is not rebuilt here), with Time, Input, Debug,
// Screen and Application. Engine.Step runs one frame; Engine.Prefab takes a built object out of the
// scene as an asset; Engine.Clear empties the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Routine
		{
			public MonoBehaviour m_Owner;
			public IEnumerator m_Routine;
			public float m_WakeTime;
		}

		internal class Invoke
		{
			public MonoBehaviour m_Owner;
			public string m_Method;
			public float m_Next;
			public float m_Rate;
		}

		internal static List<GameObject> m_Objects = new List<GameObject>();
		internal static List<GameObject> m_ToDestroy = new List<GameObject>();
		internal static List<Routine> m_Routines = new List<Routine>();
		internal static List<Invoke> m_Invokes = new List<Invoke>();
		static Dictionary<string, MethodInfo> m_Methods = new Dictionary<string, MethodInfo>();

		public static GameObject Prefab( GameObject root )
		{
			m_Objects.Remove( root );
			foreach ( Transform child in root.transform.m_Children ) { Prefab( child.gameObject ); }
			return root;
		}

		public static void Clear()
		{
			new List<GameObject>( m_Objects ).ForEach( Remove );
			m_ToDestroy.Clear();
			m_Routines.Clear();
			m_Invokes.Clear();
			Time.time = 0;
			Time.timeScale = 1;
			Input.Clear();
			Application.loadedLevelName = null;
		}

		public static void Step( float step )
		{
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			// Awake runs here for each component not yet awoken, on the first frame after it was
			// added. Unity runs Awake at once on AddComponent or Instantiate of an active object,
			// so in this stub the fields Scenes sets are already in place when Awake runs.
			foreach ( Component c in Active() ) { if ( !c.m_Awoken ) { Awake( c ); } }
			foreach ( Component c in Active() ) { if ( !c.m_Started ) { c.m_Started = true; Call( c, "Start" ); } }
			// FixedUpdate runs once per frame unless time is paused; Unity runs it on its own
			// fixed timestep, zero or more times a frame.
			if ( Time.timeScale > 0 ) { foreach ( Component c in Active() ) { Call( c, "FixedUpdate" ); } }
			foreach ( Component c in Active() ) { Call( c, "Update" ); }
			foreach ( Routine r in m_Routines.ToArray() )
			{
				if ( r.m_Owner && Time.time >= r.m_WakeTime ) { Resume( r ); }
			}
			foreach ( Invoke i in m_Invokes.ToArray() )
			{
				if ( i.m_Owner && Time.time >= i.m_Next ) { i.m_Next += i.m_Rate; Call( i.m_Owner, i.m_Method ); }
			}
			foreach ( Component c in Active() ) { if ( c is AudioSource ) { ((AudioSource)c).Advance( step ); } }
			Input.Clear();
			foreach ( GameObject g in m_ToDestroy ) { Remove( g ); }
			m_ToDestroy.Clear();
			if ( Application.m_PendingLevel != null )
			{
				m_Objects.FindAll( g => !g.m_Kept && ReferenceEquals( g.transform.parent, null ) ).ForEach( Remove );
				Application.loadedLevelName = Application.m_PendingLevel;
				Application.m_PendingLevel = null;
			}
			m_Routines.RemoveAll( r => !r.m_Owner );
			m_Invokes.RemoveAll( i => !i.m_Owner );
		}

		static List<Component> Active()
		{
			List<Component> all = new List<Component>();
			foreach ( GameObject g in m_Objects.ToArray() )
			{
				if ( g.activeInHierarchy ) { all.AddRange( g.m_Components ); }
			}
			return all;
		}

		static void Remove( GameObject g )
		{
			if ( g.m_Destroyed ) { return; }
			g.m_Destroyed = true;
			g.m_Components.ForEach( c => c.m_Destroyed = true );
			m_Objects.Remove( g );
			foreach ( Transform child in g.transform.m_Children.ToArray() ) { Remove( child.gameObject ); }
			g.transform.parent = null;
		}

		internal static GameObject Copy( Transform source, List<Component> copies )
		{
			GameObject copy = new GameObject( source.name );
			copy.m_Active = source.gameObject.m_Active;
			copy.transform.position = source.position;
			copy.transform.rotation = source.rotation;
			copy.transform.localScale = source.localScale;
			foreach ( Component c in source.gameObject.m_Components )
			{
				if ( !( c is Transform ) ) { copies.Add( c.CloneTo( copy ) ); }
			}
			foreach ( Transform child in source.m_Children )
			{
				Copy( child, copies ).transform.parent = copy.transform;
			}
			return copy;
		}

		internal static void Awake( Component c )
		{
			c.m_Awoken = true;
			Call( c, "Awake" );
		}

		// Calls a message method by name, private or inherited, as Unity does.
		internal static object Call( Component c, string method )
		{
			string key = c.GetType().FullName + "." + method;
			MethodInfo info;
			if ( !m_Methods.TryGetValue( key, out info ) )
			{
				for ( Type t = c.GetType(); t != null && info == null; t = t.BaseType )
				{
					info = t.GetMethod( method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null );
				}
				m_Methods[key] = info;
			}
			if ( info == null ) { return null; }
			try { return info.Invoke( c, null ); }
			catch ( TargetInvocationException e ) { throw e.InnerException; }
		}

		internal static void StartRoutine( MonoBehaviour owner, IEnumerator routine )
		{
			Routine r = new Routine { m_Owner = owner, m_Routine = routine };
			m_Routines.Add( r );
			Resume( r );
		}

		// Runs to the next yield: null waits a frame, WaitForSeconds scaled time, WWW until done.
		static void Resume( Routine r )
		{
			if ( !r.m_Routine.MoveNext() )
			{
				m_Routines.Remove( r );
				return;
			}
			WaitForSeconds wait = r.m_Routine.Current as WaitForSeconds;
			r.m_WakeTime = wait == null ? Time.time : Time.time + wait.m_Seconds;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1;
	}

	public enum KeyCode { Escape, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5 }

	public static class Input
	{
		static HashSet<string> m_Pressed = new HashSet<string>();
		static Dictionary<string, float> m_Axes = new Dictionary<string, float>();

		public static bool GetButtonDown( string buttonName ) { return m_Pressed.Contains( buttonName ); }
		public static bool GetKeyDown( KeyCode key ) { return m_Pressed.Contains( key.ToString() ); }

		public static float GetAxis( string axisName )
		{
			float value;
			// An axis that was never set gives 0 in this stub; Unity throws for an axis that is
			// not set up in its input settings.
			m_Axes.TryGetValue( axisName, out value );
			return value;
		}

		// For the host: a button or key name held down for the next frame, and an axis held.
		public static void Press( string name ) { m_Pressed.Add( name ); }
		public static void SetAxis( string axisName, float value ) { m_Axes[axisName] = value; }

		internal static void Clear() { m_Pressed.Clear(); }
	}

	public static class Debug
	{
		public static void Log( object message ) { Console.WriteLine( message ); }
	}

	public static class Screen
	{
		public static bool showCursor = true;
		public static bool lockCursor;
	}

	public static class Application
	{
		public static string dataPath = ".";
		public static string loadedLevelName;
		internal static string m_PendingLevel;

		// No scenes exist here: at the end of the frame every object not kept is destroyed and the
		// level's name is recorded.
		public static void LoadLevel( string name ) { m_PendingLevel = name; }
	}
}
