using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

// Runs the host's scenes as the program does: a fixed seed, then frames of 1/50 s.
static class Play
{
	public static void Scene( string name, string dataPath = "." )
	{
		UnityEngine.Random.seed = 7;
		Scenes.Build( name, dataPath );
	}

	public static void For( float seconds )
	{
		for ( int i = 0; i < Math.Round( seconds / 0.02f ); i++ ) { Engine.Step( 0.02f ); }
	}

	public static T One<T>() where T : Component { return UnityEngine.Object.FindObjectsOfType<T>()[0]; }

	public static GameObject Spawn( GameObject prefab, Vector3 at ) { return (GameObject)UnityEngine.Object.Instantiate( prefab, at, Quaternion.identity ); }

	// The clips of the temporary sounds now playing, in the order they started.
	public static List<string> Cues() { return UnityEngine.Object.FindObjectsOfType<C_TempSound>().Select( t => t.audio.clip.name ).ToList(); }

	public static List<string> Named( string name ) { return UnityEngine.Object.FindObjectsOfType<Transform>().Where( t => t.name == name ).Select( t => t.parent == null ? "" : t.parent.name ).ToList(); }
}
