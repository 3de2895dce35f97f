/*
 * Checks the game's rule methods through the shared Play helpers: each test builds a scene with
 * the fixed seed, steps frames of 0.02 s, writes the singletons' fields directly and asserts the
 * result. The tests share the static m_Instance objects and scene state, so they run one at a
 * time, and each test steps at least one frame before reading an m_Instance field.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules and branches that the jobs rest on.
public class RuleTests
{
	[Fact]
	public void NewPathPointKeepsTheSpacingSkipsRepeatsAndSpawnsOnlyPastZ11000()
	{
		Play.Scene( "game" );
		Engine.Step( 0.02f );
		C_PowerupManager pm = C_PowerupManager.m_Instance;
		// Clearing first makes every count below start from an empty path.
		pm.m_PathList.Clear();
		GameObject parent = new GameObject( "parent" );
		// A point at z=5000 is expected to leave the list empty.
		pm.NewPathPoint( new Vector3( 500, 100, 5000 ), parent, 100 );
		Assert.Empty( pm.m_PathList );
		pm.NewPathPoint( new Vector3( 500, 100, 10450 ), parent, 209 );
		pm.NewPathPoint( new Vector3( 500, 100, 10450 ), parent, 220 );
		// The repeated point is kept once and stored 2 units higher: y 100 becomes 102.
		Assert.Equal( new[] { new Vector3( 500, 102, 10450 ) }, pm.m_PathList );
		Assert.Empty( Play.Named( "P_TimeAdd(Clone)" ) );
		// Thirty points 550 apart, z 11000 to 26950, should spawn time pickups but no P_Bad or
		// P_Barrier clones while m_Dist is at its starting value.
		for ( int i = 0; i < 30; i++ ) { pm.NewPathPoint( new Vector3( 500, 100, 11000 + i * 550 ), parent, 220 + i * 11 ); }
		Assert.NotEmpty( Play.Named( "P_TimeAdd(Clone)" ) );
		Assert.Empty( Play.Named( "P_Bad(Clone)" ).Concat( Play.Named( "P_Barrier(Clone)" ) ) );
		// Setting m_Dist to 5000 is what allows hazards on the next thirty points; P_Bad clones
		// must be parented to the given object and come in multiples of five.
		C_UIDisplay.m_Instance.m_Dist = 5000;
		for ( int i = 30; i < 60; i++ ) { pm.NewPathPoint( new Vector3( 500, 100, 11000 + i * 550 ), parent, 220 + i * 11 ); }
		Assert.NotEmpty( Play.Named( "P_Bad(Clone)" ).Concat( Play.Named( "P_Barrier(Clone)" ) ) );
		Assert.All( Play.Named( "P_Bad(Clone)" ), name => Assert.Equal( "parent", name ) );
		Assert.Equal( 0, Play.Named( "P_Bad(Clone)" ).Count % 5 );
	}

	[Fact]
	public void ReturnNearestPointGivesZeroWhenEmptyOrFarAndTheLaterPointOnATie()
	{
		Play.Scene( "game" );
		Engine.Step( 0.02f );
		C_PowerupManager pm = C_PowerupManager.m_Instance;
		pm.m_PathList.Clear();
		Assert.Equal( Vector3.zero, pm.ReturnNearestPoint( new Vector3( 1, 2, 3 ) ) );
		pm.m_PathList.Add( new Vector3( 1, 0, 50000 ) );
		// A single point 50000 away still gives zero, so distance has an upper limit.
		Assert.Equal( Vector3.zero, pm.ReturnNearestPoint( Vector3.zero ) );
		pm.m_PathList.Add( new Vector3( 2, 0, 100 ) );
		pm.m_PathList.Add( new Vector3( 3, 0, 200 ) );
		// z=150 is 50 from both z=100 and z=200; the point added later (x=3) wins, while z=140
		// picks the nearer x=2.
		Assert.Equal( 3, pm.ReturnNearestPoint( new Vector3( 0, 0, 150 ) ).x );
		Assert.Equal( 2, pm.ReturnNearestPoint( new Vector3( 0, 0, 140 ) ).x );
	}

	[Fact]
	public void SetChangeWaitsOutItsCooldownAndSwapsOneForOneWhenMinEqualsMax()
	{
		Play.Scene( "game" );
		Play.For( 0.1f );
		C_SoundSet bass = C_MusicManager.m_Instance.m_pSoundSets[1];
		// With a 3 s cooldown, calls at 0.1 s and 2.2 s must leave the active channel count at 1.
		bass.m_CooldownTime = 3;
		bass.SetChange( 1, 0, 4 );
		Assert.Equal( 1, bass.m_ActiveNumChannels );
		Play.For( 2.1f );
		bass.SetChange( 1, 0, 4 );
		bass.SetChange( 1, 0, 4 );
		Assert.Equal( 1, bass.m_ActiveNumChannels );
		// Equal min and max of 2 still keeps one channel active; after the fades settle, exactly
		// one of the four channels is at full volume.
		bass.SetChange( 1, 2, 2 );
		Assert.Equal( 1, bass.m_ActiveNumChannels );
		Play.For( 2.1f );
		C_AudioChannel[] full = bass.m_pChannels.Where( c => c.m_Vol == 1 ).ToArray();
		Assert.Single( full );
		Assert.Equal( 3, bass.m_pChannels.Count( c => c.m_Vol == 0 ) );
		Assert.Equal( 1, full[0].audio.volume );
	}

	[Fact]
	public void TheMetronomeCountsABeatALoopSixteenABarAndHoldsTheBarAt40()
	{
		Play.Scene( "game" );
		Play.For( 1.1f );
		C_MusicManager music = C_MusicManager.m_Instance;
		// By 1.1 s four beats have counted; by 4.1 s the beat has wrapped to 0 and the bar is 1.
		Assert.Equal( 4, music.m_Beat );
		Play.For( 3 );
		Assert.Equal( 0, music.m_Beat );
		Assert.Equal( 1, music.m_Bar );
		// From beat 15 at bar 40, one more beat wraps the beat to 0 but leaves the bar at 40.
		music.m_Bar = 40;
		music.m_Beat = 15;
		Play.For( 0.25f );
		Assert.Equal( 0, music.m_Beat );
		Assert.Equal( 40, music.m_Bar );
	}

	[Fact]
	public void NoLayerIsDrawnAgainWithinFourPicks()
	{
		Play.Scene( "game" );
		Engine.Step( 0.02f );
		C_VoxChunkLocalGenerator gen = C_VoxChunkLocalGenerator.m_Instance;
		// A bare probe replaces the camera; moving it by one layer span plus one, scaled by
		// m_Scale, each frame forces a new layer pick on every step.
		gen.m_pCamera = new GameObject( "probe" ).transform;
		List<int> picks = new List<int> { gen.m_WhichLayerNext };
		for ( int i = 0; i < 30; i++ )
		{
			gen.m_pCamera.position += new Vector3( 0, 0, ( gen.m_InterSize + gen.m_TransitionSize + 1 ) * gen.m_Scale );
			Engine.Step( 0.02f );
			picks.Add( gen.m_WhichLayerNext );
		}
		for ( int i = 0; i < picks.Count; i++ )
		{
			Assert.DoesNotContain( picks[i], picks.Skip( i + 1 ).Take( 4 ) );
		}
		// m_WhichLayer trails m_WhichLayerNext by exactly one pick.
		Assert.Equal( picks[picks.Count - 2], gen.m_WhichLayer );
	}

	[Fact]
	public void TheDayWrapsAndColoursBlendOnlyInTheirWindows()
	{
		Play.Scene( "game" );
		Play.For( 0.1f );
		C_SunManager sun = C_SunManager.m_Instance;
		sun.TIME = 23.999f;
		Engine.Step( 0.02f );
		// 23.999 becoming 0.001 means one 0.02 s step adds 0.002 and TIME wraps past 24.
		Assert.Equal( 0.001f, sun.TIME, 4 );
		// Freezing holds TIME so each colour check reads exactly the hour set; 8.5 and 17.5 are
		// the midpoints of their blend windows.
		sun.m_Freeze = true;
		sun.TIME = 8.5f;
		Engine.Step( 0.02f );
		Assert.Equal( Color.Lerp( sun.m_SunDawnDuskColor, sun.m_SunNoonColor, 0.5f ), sun.m_SunColor );
		Assert.Equal( Color.Lerp( sun.m_AmbDawnDuskColor, sun.m_AmbNoonColor, 0.5f ), RenderSettings.ambientLight );
		Color fog = Color.Lerp( sun.m_FogDawnDuskColor, sun.m_FogNoonColor, 0.5f );
		fog.a = 0.7f;
		Assert.Equal( fog, RenderSettings.fogColor );
		sun.TIME = 12;
		Engine.Step( 0.02f );
		// Fog keeps its 8.5 value with alpha 0.7 at noon and at 17.5.
		Assert.Equal( fog, RenderSettings.fogColor );
		sun.TIME = 17.5f;
		Engine.Step( 0.02f );
		Assert.Equal( Color.Lerp( sun.m_SunDawnDuskColor, Color.black, 0.5f ), sun.m_pLight.GetComponent<Light>().color );
		Assert.Equal( fog, RenderSettings.fogColor );
	}

	[Fact]
	public void TheCountdownCuesEachSecondUnderTenAndTimesOutOnce()
	{
		Play.Scene( "game" );
		Play.For( 24 );
		List<C_TempSound> seen = new List<C_TempSound>();
		int fades = 0;
		float last = C_ScreenFader.m_Instance.m_FadeTimer;
		// The loop runs until a level name is set, collecting each temporary sound once and
		// counting drops of the fade timer.
		while ( Application.loadedLevelName == null )
		{
			Engine.Step( 0.02f );
			seen.AddRange( Object.FindObjectsOfType<C_TempSound>().Except( seen ) );
			if ( C_ScreenFader.m_Instance.m_FadeTimer < last ) { fades++; }
			last = C_ScreenFader.m_Instance.m_FadeTimer;
		}
		string[] countdown = { "Cue17", "Cue16", "Cue15", "Cue14", "Cue13", "Cue12", "Cue11", "Cue10", "Cue9", "Cue19" };
		Assert.Equal( countdown, seen.Select( t => t.audio.clip.name ).Where( c => countdown.Contains( c ) ) );
		Assert.Equal( 1, fades );
	}

	[Fact]
	public void AFailedSavedChunkKeepsThePrefabsMeshAndFarLocalChunksAreCulled()
	{
		string dir = Directory.CreateTempSubdirectory().FullName;
		Directory.CreateDirectory( dir + "/SavedChunks" );
		// A 9-byte saved chunk at X=1, Z=0; after loading, four meshes are expected to share the
		// prefab's mesh.
		File.WriteAllBytes( dir + "/SavedChunks/VoxChunk_X=1_Z=0", new byte[] { 1, 0, 0, 0, 0, 0, 0, 0, 0 } );
		Play.Scene( "load", dir );
		Play.For( 0.2f );
		Mesh prefabMesh = Play.One<C_VoxChunkLoader>().m_pChunkPrefab.GetComponent<MeshFilter>().sharedMesh;
		Assert.Equal( 4, Object.FindObjectsOfType<MeshFilter>().Count( f => f.sharedMesh == prefabMesh ) );
		Play.Scene( "localload", dir );
		C_VoxChunkLocalLoader loader = Play.One<C_VoxChunkLocalLoader>();
		Play.For( 0.1f );
		// Moving to z=5500 should leave two chunks each at Z 4, 5 and 6.
		loader.m_pCamera.position = new Vector3( 500, 0, 5 * 1100 );
		Play.For( 0.1f );
		Assert.Equal( new[] { 4, 4, 5, 5, 6, 6 }, loader.m_ChunkList.Select( c => int.Parse( c.name.Substring( c.name.IndexOf( "_Z=" ) + 3 ) ) ).OrderBy( z => z ) );
	}

	[Fact]
	public void AChunkBlendsToTheNextLayerPastTheTransitionAndWallsItsEdges()
	{
		Play.Scene( "game" );
		Engine.Step( 0.02f );
		C_VoxChunkLocalGenerator gen = C_VoxChunkLocalGenerator.m_Instance;
		C_VoxChunk chunk = Play.Spawn( gen.m_pChunkPrefab, Vector3.zero ).GetComponent<C_VoxChunk>();
		Vector3[][] meshes = new Vector3[3][];
		// Rows give layer, next layer and swap point; with a swap point of 0 the build should
		// match building from layer 2 directly.
		int[,] layers = { { 9, 2, 100000 }, { 2, 2, 100000 }, { 9, 2, 0 } };
		for ( int i = 0; i < 3; i++ )
		{
			gen.m_WhichLayer = layers[i, 0];
			gen.m_WhichLayerNext = layers[i, 1];
			gen.m_NextSwop = layers[i, 2];
			gen.m_TransitionSize = 1;
			chunk.Build( new Vector3( 22, 8, 22 ), new Vector3( 0, 0, 3 ), 50 );
			meshes[i] = chunk.GetComponent<MeshFilter>().mesh.vertices;
			Assert.Same( chunk.GetComponent<MeshFilter>().mesh, chunk.GetComponent<MeshCollider>().sharedMesh );
		}
		Assert.NotEqual( meshes[0], meshes[1] );
		Assert.Equal( meshes[1], meshes[2] );
		// A vertex at x=0, y=0 is expected from the wall along the chunk's edge.
		Assert.Contains( meshes[0], v => v.y == 0 && v.x == 0 );
	}
}
