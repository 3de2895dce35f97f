// Stand-in for the Unity engine API (Unity is a host engine and is not rebuilt here): Object,
// GameObject, Component, Transform and MonoBehaviour, with only the members that src/ and host/ use.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_Destroyed;

		public virtual string name { get; set; }

		// As in Unity, a destroyed object compares equal to null and tests false.
		public static implicit operator bool( Object o ) { return !ReferenceEquals( o, null ) && !o.m_Destroyed; }
		public static bool operator ==( Object a, Object b ) { return ReferenceEquals( a, b ) || ( !a && !b ); }
		public static bool operator !=( Object a, Object b ) { return !( a == b ); }

		/// <summary>
		/// The original is cast to GameObject, so any other kind of Object throws here, while Unity
		/// can clone components and assets too.
		/// </summary>
		public static Object Instantiate( Object original, Vector3 position, Quaternion rotation )
		{
			List<Component> copies = new List<Component>();
			GameObject copy = Engine.Copy( ((GameObject)original).transform, copies );
			copy.name = original.name + "(Clone)";
			copy.transform.rotation = rotation;
			copy.transform.position = position;
			foreach ( Component c in copies )
			{
				if ( c.gameObject.activeInHierarchy ) { Engine.Awake( c ); }
			}
			return copy;
		}

		// A game object goes at the end of the frame, a mesh at once.
		public static void Destroy( Object obj )
		{
			if ( obj is GameObject ) { Engine.m_ToDestroy.Add( (GameObject)obj ); }
			else { obj.m_Destroyed = true; }
		}

		public static void DontDestroyOnLoad( Object target ) { ((GameObject)target).m_Kept = true; }

		/// <summary>
		/// Components on inactive game objects are returned too, unlike Unity, which leaves
		/// inactive objects out by default.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach ( GameObject g in Engine.m_Objects )
			{
				foreach ( Component c in g.m_Components )
				{
					if ( c is T ) { found.Add( (T)c ); }
				}
			}
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal bool m_Active = true;
		internal bool m_Kept;

		public GameObject( string name )
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.m_Objects.Add( this );
		}

		public Transform transform { get; private set; }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public bool activeSelf { get { return m_Active; } }
		public bool activeInHierarchy { get { return m_Active && ( transform.parent == null || transform.parent.gameObject.activeInHierarchy ); } }

		/// <summary>
		/// Only the flag changes here, while Unity also calls OnEnable or OnDisable on the object's
		/// behaviours.
		/// </summary>
		public void SetActive( bool value ) { m_Active = value; }

		public T GetComponent<T>() where T : Component
		{
			foreach ( Component c in m_Components )
			{
				if ( c is T ) { return (T)c; }
			}
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			m_Components.Add( c );
			return c;
		}

		public static GameObject Find( string name )
		{
			return Engine.m_Objects.Find( g => g.name == name && g.activeInHierarchy );
		}
	}

	public class Component : Object
	{
		internal bool m_Awoken;
		internal bool m_Started;

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		internal Component CloneTo( GameObject owner )
		{
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			c.m_Awoken = false;
			c.m_Started = false;
			owner.m_Components.Add( c );
			return c;
		}
	}

	public class Transform : Component
	{
		Vector3 m_Position;
		Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();

		/// <summary>
		/// Setting rotation here neither turns nor moves the children, unlike Unity, where they
		/// follow their parent's rotation.
		/// </summary>
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		// World position; children keep their offset when their parent moves.
		public Vector3 position
		{
			get { return m_Position; }
			set
			{
				Vector3 move = value - m_Position;
				m_Position = value;
				foreach ( Transform child in m_Children ) { child.position += move; }
			}
		}

		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				if ( !ReferenceEquals( m_Parent, null ) ) { m_Parent.m_Children.Remove( this ); }
				m_Parent = value;
				if ( !ReferenceEquals( value, null ) ) { value.m_Children.Add( this ); }
			}
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler( value ); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public void LookAt( Vector3 worldPosition ) { LookAt( worldPosition, Vector3.up ); }
		public void LookAt( Vector3 worldPosition, Vector3 worldUp ) { rotation = Quaternion.LookRotation( worldPosition - position, worldUp ); }
	}

	public class MonoBehaviour : Component
	{
		public void StartCoroutine( IEnumerator routine ) { Engine.StartRoutine( this, routine ); }
		public void StartCoroutine( string methodName ) { StartCoroutine( (IEnumerator)Engine.Call( this, methodName ) ); }

		public void InvokeRepeating( string methodName, float time, float repeatRate )
		{
			Engine.m_Invokes.Add( new Engine.Invoke { m_Owner = this, m_Method = methodName, m_Next = Time.time + time, m_Rate = repeatRate } );
		}

		public static void print( object message ) { Debug.Log( message ); }
	}
}
