/*
 * Runs the game's scripts without the Unity player by parsing the arguments, having Scenes build
 * the chosen scene and stepping the engine in 0.02 s frames for the given number of seconds. Each
 * timed input is pressed just before the frame it falls on. Once a second it prints the HUD
 * labels, or for other scenes the count of chunks with a mesh. A level load ends the run at once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: does the Unity player's part. Builds a scene, runs frames of 1/50 s, presses inputs
/// at their times and prints what the HUD shows once a second.
/// usage: [SCENE] [SECONDS] [AT:INPUT ...] [--data DIR]
/// </summary>
public static class Program
{
	public static int Main( string[] args )
	{
		string scene = "game";
		string data = Directory.GetCurrentDirectory();
		float seconds = 40;
		List<KeyValuePair<float, string>> inputs = new List<KeyValuePair<float, string>>();

		for ( int i = 0; i < args.Length; i++ )
		{
			float number;
			string[] timed = args[i].Split( ':' );
			// Each argument is tried first as --data, then as AT:INPUT with a number before the
			// colon, then as a bare number of seconds; anything else names the scene, so a later
			// name replaces an earlier one.
			if ( args[i] == "--data" && i + 1 < args.Length ) { data = args[++i]; }
			else if ( timed.Length == 2 && float.TryParse( timed[0], NumberStyles.Float, CultureInfo.InvariantCulture, out number ) ) { inputs.Add( new KeyValuePair<float, string>( number, timed[1] ) ); }
			else if ( float.TryParse( args[i], NumberStyles.Float, CultureInfo.InvariantCulture, out number ) ) { seconds = number; }
			else { scene = args[i]; }
		}

		if ( !Scenes.Build( scene, data ) )
		{
			Console.Error.WriteLine( "unknown scene " + scene + "; scenes: game, menu, grid, load, localload" );
			return 2;
		}

		const float step = 0.02f;
		int frames = (int)Math.Round( seconds / step );
		for ( int frame = 1; frame <= frames; frame++ )
		{
			float now = frame * step;
			foreach ( KeyValuePair<float, string> input in inputs )
			{
				// An input at 5 s goes to frame 250; a time near 0 rounds to frame 0 and is moved
				// to frame 1, the first frame run.
				if ( Math.Max( 1, (int)Math.Round( input.Key / step ) ) == frame ) { Input.Press( input.Value ); }
			}

			Engine.Step( step );

			if ( Application.loadedLevelName != null )
			{
				Console.WriteLine( string.Format( CultureInfo.InvariantCulture, "{0:F2}s level {1} loaded, distance {2}", now, Application.loadedLevelName, C_Persist.m_Instance.m_DistanceTravelled ) );
				return 0;
			}
			if ( frame % 50 == 0 || frame == frames )
			{
				Console.WriteLine( string.Format( CultureInfo.InvariantCulture, "{0:F2}s {1}", now, scene == "game" ? Hud() : "chunks with a mesh: " + ChunksWithMesh() ) );
			}
		}
		return 0;
	}

	static string Hud()
	{
		C_UIDisplay ui = C_UIDisplay.m_Instance;
		return string.Format( CultureInfo.InvariantCulture, "dist {0} | time {1} | speed {2} | charge {3} | region {4} | pos {5} | beat {6} bar {7} | sun {8:F2}",
			ui.m_DistLabel.Text, ui.m_TimeLabel.Text, ui.m_SpeedLabel.Text, ui.m_ChargeLabel.Text, ui.m_RegionLabel.Text.Replace( "\n", "" ),
			ui.transform.position, C_MusicManager.m_Instance.m_Beat, C_MusicManager.m_Instance.m_Bar, C_SunManager.m_Instance.TIME );
	}

	public static int ChunksWithMesh()
	{
		int count = 0;
		foreach ( MeshFilter filter in UnityEngine.Object.FindObjectsOfType<MeshFilter>() )
		{
			if ( filter.mesh && filter.mesh.vertices.Length > 0 ) { count++; }
		}
		return count;
	}
}
