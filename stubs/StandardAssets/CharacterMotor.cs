// Stand-in for Unity Standard Assets' CharacterMotor (outside code): steers movement.velocity toward
// the wanted motion, moves the transform by it and stands it on the MeshCollider meshes below it.
using UnityEngine;

public class CharacterMotorMovement
{
	public float maxForwardSpeed = 10;
	public float maxSidewaysSpeed = 10;
	public float maxGroundAcceleration = 30;
	public Vector3 velocity;
}

public class CharacterMotor : MonoBehaviour
{
	public Vector3 inputMoveDirection = Vector3.zero;
	public CharacterMotorMovement movement = new CharacterMotorMovement();

	void Update ()
	{
		Vector3 wanted = new Vector3( inputMoveDirection.x * movement.maxSidewaysSpeed, 0, inputMoveDirection.z * movement.maxForwardSpeed );
		movement.velocity = Vector3.MoveTowards( movement.velocity, wanted, movement.maxGroundAcceleration * Time.deltaTime );
		Vector3 pos = transform.position + movement.velocity * Time.deltaTime;
		pos.y = GroundBelow( pos, pos.y );
		transform.position = pos;
	}

	// The top of the collider triangles whose extent in x and z holds the point; none leaves y.
	static float GroundBelow( Vector3 pos, float y )
	{
		bool found = false;
		float ground = 0;
		foreach ( MeshCollider col in FindObjectsOfType<MeshCollider>() )
		{
			Mesh mesh = col.sharedMesh;
			if ( !mesh ) { continue; }
			Vector3 offset = col.transform.position;
			for ( int t = 0; t < mesh.triangles.Length; t += 3 )
			{
				Vector3 a = mesh.vertices[mesh.triangles[t]] + offset;
				Vector3 b = mesh.vertices[mesh.triangles[t + 1]] + offset;
				Vector3 c = mesh.vertices[mesh.triangles[t + 2]] + offset;
				if ( pos.x < System.Math.Min( a.x, System.Math.Min( b.x, c.x ) ) || pos.x > System.Math.Max( a.x, System.Math.Max( b.x, c.x ) ) ) { continue; }
				if ( pos.z < System.Math.Min( a.z, System.Math.Min( b.z, c.z ) ) || pos.z > System.Math.Max( a.z, System.Math.Max( b.z, c.z ) ) ) { continue; }
				float top = System.Math.Max( a.y, System.Math.Max( b.y, c.y ) );
				if ( !found || top > ground ) { ground = top; found = true; }
			}
		}
		return found ? ground : y;
	}
}
