/*
 * Runs xunit tests that each load a scene with Play.Scene, move simulated time on with Play.For or
 * single Engine.Step calls of 0.02 seconds, and then assert on the singletons and components that
 * the scene built. Input is fed through Input.Press before a step, played sounds are read back
 * with Play.Cues, and spawned effects are looked up with Play.Named. The stopwatch test loads no
 * scene and uses real time through Thread.Sleep.
 */
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// One test a job of ../shared/DESIGN.md, through the scenes as host/ builds them.
public class JobTests
{
	/// <summary>
	/// These getters are read on each use, so they follow whichever instance the latest scene load
	/// set.
	/// </summary>
	static C_UIDisplay Ui { get { return C_UIDisplay.m_Instance; } }
	static Transform Craft { get { return C_AlignmentTracker.m_Instance.transform; } }
	static CharacterMotor Motor { get { return Play.One<CharacterMotor>(); } }

	[Fact]
	public void StartUpFadesInFromWhitePlaysTheCuesAndThenFreesTheControls()
	{
		// After 0.1 s the controls are still locked and the fader is almost opaque; after five
		// more seconds the four cues have played in that order, the controls are free and the
		// fader renderer is off.
		Play.Scene( "game" );
		Play.For( 0.1f );
		Assert.False( Ui.m_pFPSInputController.m_Active );
		Assert.True( C_ScreenFader.m_Instance.m_pMyMat.GetColor( "_TintColor" ).a > 0.9f );
		Play.For( 5 );
		Assert.Equal( new[] { "Cue11", "Cue10", "Cue9", "Cue23" }, Play.Cues() );
		Assert.True( Ui.m_pFPSInputController.m_Active );
		Assert.False( C_ScreenFader.m_Instance.renderer.enabled );
	}

	[Fact]
	public void ThrottleFliesTheCraftAndTheHudFollows()
	{
		Play.Scene( "game" );
		// The distance label is z divided by 100 and truncated, so z 5230 shows "52". The gate
		// indicator maps a distance of 0 to x of -7 and 220 to x of 7, so 110 gives x of 0.
		Play.For( 12.5f );
		Assert.True( Craft.position.z > 5000 );
		Assert.Equal( ( (int)( Craft.position.z / 100 ) ).ToString(), Ui.m_DistLabel.Text );
		Assert.Equal( "22", Ui.m_TimeLabel.Text );
		Assert.Equal( "119.9", Ui.m_SpeedLabel.Text );
		Assert.Equal( "30%", Ui.m_ChargeLabel.Text );
		Assert.Equal( 0.3f, Ui.m_pChargeSlider.Value, 3 );
		Assert.Equal( "Launch Zone to \n" + Ui.m_RegionStrings[Ui.m_pVoxManager.m_WhichLayerNext], Ui.m_RegionLabel.Text );
		Assert.Equal( 0.3f, Ui.m_pEngineNoise.volume, 3 );
		Assert.Equal( 30, Ui.m_pCraft.transform.eulerAngles.x, 0 );
		Assert.Equal( Ui.m_Dist / 220 * 14 - 7, Ui.m_pGateIndicator.transform.position.x, 3 );
	}

	[Fact]
	public void TheCountdownEndsInAFadeAndTheEndLevelKeepsTheDistance()
	{
		Play.Scene( "game" );
		Play.For( 36 );
		C_MusicManager music = C_MusicManager.m_Instance;
		Assert.True( Ui.m_TimeOut );
		Assert.True( music.m_Pitch < 1 );
		Assert.Null( Application.loadedLevelName );
		// The prefab is read before the level change and then handed to a new checker in the end
		// level, which checks that one step leaves exactly one C_Persist.
		GameObject persist = Play.One<P_PersistChecker>().m_pPersistPrefab;
		Play.For( 1 );
		Assert.Equal( "__EndGame", Application.loadedLevelName );
		Assert.Equal( (int)Ui.m_Dist - 100, C_Persist.m_Instance.m_DistanceTravelled );
		Assert.Empty( Object.FindObjectsOfType<C_UIDisplay>() );
		new GameObject( "PersistChecker" ).AddComponent<P_PersistChecker>().m_pPersistPrefab = persist;
		Engine.Step( 0.02f );
		Assert.Single( Object.FindObjectsOfType<C_Persist>() );
	}

	[Fact]
	public void TerrainStreamsAlongTheCamerasColumnWithGatesAndLayerKeys()
	{
		Play.Scene( "game" );
		Play.For( 1 );
		C_VoxChunkLocalGenerator gen = C_VoxChunkLocalGenerator.m_Instance;
		// The first chunk's mesh is kept so the test can later check that streaming destroyed it.
		Mesh culled = gen.m_ChunkList[0].GetComponent<MeshFilter>().mesh;
		Play.For( 24 );
		Assert.False( culled );
		int row = gen.m_CamChunkZ;
		// The chunk list holds five chunks at X=0 centred on the camera's row, so row 7 gives Z=5
		// to Z=9 in that order.
		Assert.Equal( Enumerable.Range( row - 2, 5 ).Select( z => "VoxChunk_X=0_Z=" + z ), gen.m_ChunkList.Select( c => c.name ) );
		Assert.All( gen.m_ChunkList, c => Assert.NotEmpty( c.GetComponent<MeshFilter>().mesh.vertices ) );
		Assert.Equal( new[] { "VoxChunk_X=0_Z=20" }, Play.Named( "Gate" ) );
		Assert.NotEqual( 11, gen.m_WhichLayer );
		Input.Press( "Alpha3" );
		Engine.Step( 0.02f );
		Assert.Equal( 3, gen.m_WhichLayer );
	}

	[Fact]
	public void TheMenuRebuildsItsFirstChunkEveryTenSeconds()
	{
		Play.Scene( "menu" );
		Play.For( 1 );
		MeshFilter first = C_VoxChunkLocalGenerator.m_Instance.m_ChunkList[0].GetComponent<MeshFilter>();
		// The mesh must still be the same object at 10 s and have new vertices by 11 s.
		Mesh before = first.mesh;
		Play.For( 9 );
		Assert.Same( before, first.mesh );
		Play.For( 1 );
		Assert.NotEqual( before.vertices, first.mesh.vertices );
	}

	[Fact]
	public void TheGridBuildsOneChunkEachHalfSecond()
	{
		Play.Scene( "grid" );
		Play.For( 0.6f );
		Assert.Equal( 2, Program.ChunksWithMesh() );
		Play.For( 1.5f );
		Assert.Equal( 4, Program.ChunksWithMesh() );
	}

	[Fact]
	public void SavedChunksLoadThroughTheMeshSerializer()
	{
		string dir = Directory.CreateTempSubdirectory().FullName;
		Directory.CreateDirectory( dir + "/SavedChunks" );
		// Two counts of three, then nine floats as three vertices, then the three triangle
		// indices.
		using ( BinaryWriter w = new BinaryWriter( File.Create( dir + "/SavedChunks/VoxChunk_X=0_Z=0" ) ) )
		{
			w.Write( 3 );
			w.Write( 3 );
			foreach ( float f in new float[] { 0, 0, 0, 0, 10, 1, 1, 10, 0 } ) { w.Write( f ); }
			foreach ( int i in new[] { 0, 1, 2 } ) { w.Write( i ); }
		}
		foreach ( string scene in new[] { "load", "localload" } )
		{
			Play.Scene( scene, dir );
			Play.For( 0.2f );
			GameObject chunk = GameObject.Find( "VoxChunk_X=0_Z=0" );
			Assert.Equal( new[] { 0, 1, 2 }, chunk.GetComponent<MeshFilter>().mesh.triangles );
			Assert.Same( chunk.GetComponent<MeshFilter>().mesh, chunk.GetComponent<MeshCollider>().sharedMesh );
			Assert.Equal( 1, Program.ChunksWithMesh() );
			// Only the saved chunk gets a mesh, yet four MeshColliders exist; the same checks run
			// for both loader scenes.
			Assert.Equal( 4, Object.FindObjectsOfType<MeshCollider>().Length );
		}
		Mesh loaded = GameObject.Find( "VoxChunk_X=0_Z=0" ).GetComponent<MeshFilter>().mesh;
		// Moving the loader's camera to z 5500 must drop the loaded mesh within one step.
		Play.One<C_VoxChunkLocalLoader>().m_pCamera.position = new Vector3( 0, 0, 5 * 1100 );
		Engine.Step( 0.02f );
		Assert.False( loaded );
	}

	[Fact]
	public void PathPointsRunAlongTheTrackWithPickupsPastZ11000()
	{
		Play.Scene( "game" );
		Play.For( 20 );
		C_PowerupManager pm = C_PowerupManager.m_Instance;
		Assert.All( pm.m_PathList, p => Assert.Equal( 500, p.x ) );
		C_Powerup[] pickups = Object.FindObjectsOfType<C_Powerup>();
		Assert.NotEmpty( pickups );
		Assert.All( pickups, p => Assert.True( p.transform.position.z >= 11000 && p.transform.parent.parent.name.StartsWith( "VoxChunk" ) ) );
		// The nearest path point to z 12000 must be the one at z 12100.
		Assert.Equal( 12100, pm.ReturnNearestPoint( new Vector3( 0, 0, 12000 ) ).z );
	}

	[Fact]
	public void APickupChargesPlaysASoundAndGoes()
	{
		Play.Scene( "game" );
		Play.For( 1 );
		// A pickup placed on the craft is gone after one step, the charge is 45, and one explosion
		// clone sits under Player.
		GameObject pickup = Play.Spawn( C_PowerupManager.m_Instance.m_PrefabTimeAdd, Craft.position );
		Engine.Step( 0.02f );
		Assert.False( pickup );
		Assert.Equal( 45, Ui.m_Charge );
		Assert.Equal( new[] { "Player" }, Play.Named( "P_Explosion(Clone)" ) );
		Assert.Matches( "^Cue[0-6]$", Play.Cues().Single() );
	}

	[Fact]
	public void AHazardDistortsAndSlowsAndNearOneCharges()
	{
		Play.Scene( "game" );
		Play.For( 1 );
		// A hazard passing 75 units to the side charges to 40 within 0.2 s; a direct hit later
		// sets distortion 8, slows the craft to 600 and plays Cue7.
		Play.Spawn( C_PowerupManager.m_Instance.m_PrefabBad, Craft.position + new Vector3( 75, 0, 0 ) );
		Play.For( 0.2f );
		Assert.Equal( 40, Ui.m_Charge, 2 );
		Play.For( 11 );
		GameObject hazard = Play.Spawn( C_PowerupManager.m_Instance.m_PrefabBad, Craft.position );
		Engine.Step( 0.02f );
		Assert.False( hazard );
		Assert.Equal( 8, Ui.m_Distort );
		Assert.Equal( 600, Motor.movement.velocity.z, 0 );
		Assert.Equal( new[] { "Cue7" }, Play.Cues() );
		Assert.Equal( new[] { "Player" }, Play.Named( "P_Explosion(Clone)" ) );
	}

	[Fact]
	public void AFullChargeGlowsOnceAndABoostSpendsIt()
	{
		Play.Scene( "game" );
		Play.For( 12 );
		// 500 is capped to a charge of 100.
		Ui.AddCharge( 500 );
		Assert.Equal( 100, Ui.m_Charge );
		Play.For( 0.1f );
		Assert.Equal( new[] { "Cue21" }, Play.Cues() );
		Assert.Equal( 1, Ui.m_ShipEngineRenderer.material.GetColor( "_Color" ).a );
		Assert.Equal( 1, Ui.m_pChargePulse.material.GetColor( "_TintColor" ).g );
		C_ChargeBoost boost = C_ChargeBoost.m_Instance;
		Input.Press( "Boost" );
		Engine.Step( 0.02f );
		Assert.Equal( 0, Ui.m_Charge );
		Assert.True( boost.m_IsBoosting );
		Assert.Equal( 1200 + boost.m_BoostSpeed, Motor.movement.velocity.z, 0 );
		// One second into the boost the glow alpha is about half, the craft is still above 1200,
		// and by 2.1 s the boost is over with no second Cue21.
		Play.For( 1 );
		Assert.InRange( Ui.m_ShipEngineRenderer.material.GetColor( "_Color" ).a, 0.45f, 0.55f );
		Assert.True( Motor.movement.velocity.z > 1200 );
		Play.For( 1.1f );
		Assert.False( boost.m_IsBoosting );
		Assert.Equal( new[] { "Cue21" }, Play.Cues() );
	}

	[Fact]
	public void SelfDestructRespawnsAtTheNearestPathPointAndEscapePauses()
	{
		Play.Scene( "game" );
		Play.For( 12 );
		C_SelfDestruct sd = Play.One<C_SelfDestruct>();
		Input.Press( "SelfDestruct" );
		Engine.Step( 0.02f );
		Assert.False( sd.m_pGraphics.activeSelf );
		Assert.False( sd.m_pFPSInputController.m_Active );
		Assert.Equal( new[] { "Cue7" }, Play.Cues() );
		Assert.Single( Play.Named( "P_Explosion(Clone)" ) );
		Play.For( 0.5f );
		// The second explosion must be pitched to about 270 degrees.
		Assert.InRange( GameObject.Find( "P_Explosion2(Clone)" ).transform.eulerAngles.x, 269.9f, 270.1f );
		while ( sd.m_IsDetonating ) { Engine.Step( 0.02f ); }
		// The craft respawns 10 units above the nearest path point.
		Vector3 point = Craft.position - new Vector3( 0, 10, 0 );
		Assert.Equal( C_PowerupManager.m_Instance.ReturnNearestPoint( Craft.position ), point );
		Assert.True( sd.m_pGraphics.activeSelf && sd.m_pFPSInputController.m_Active );
		Input.Press( "Escape" );
		Engine.Step( 0.02f );
		Assert.Equal( 0, Time.timeScale );
		// While time is paused, self-destruct must not start.
		Input.Press( "SelfDestruct" );
		Engine.Step( 0.02f );
		Assert.False( sd.m_IsDetonating );
		Input.Press( "Escape" );
		Engine.Step( 0.02f );
		Assert.Equal( 1, Time.timeScale );
	}

	[Fact]
	public void TheMusicCountsBarsQueuesOnTheBeatAndFadesChannels()
	{
		Play.Scene( "game" );
		Play.For( 8.1f );
		C_MusicManager music = C_MusicManager.m_Instance;
		Assert.Equal( 2, music.m_Bar );
		Assert.Equal( 1, music.m_pSoundSets[0].m_pChannels[0].audio.volume );
		music.PlayNext( 1 );
		Play.For( 0.3f );
		Assert.Empty( music.m_NextPlayList );
		Assert.True( music.m_pQuantizedFX[1].isPlaying );
		// The queued effect must start on the beat, within two samples of the metronome.
		Assert.InRange( music.m_pQuantizedFX[1].timeSamples - music.m_ASMetronome.timeSamples, -2, 2 );
		music.PlaySFX( 0, Vector3.zero );
		Assert.True( music.audio.isPlaying );
		C_SoundSet hats = music.m_pSoundSets[3];
		music.MakeMajorChange();
		Assert.Equal( 1, hats.m_ActiveNumChannels );
		Play.For( 2.1f );
		// After a major change the hats keep one active channel, and 2.1 s later exactly one
		// channel is at full volume.
		Assert.Single( hats.m_pChannels, c => c.m_Vol == 1 );
	}

	[Fact]
	public void TheSunAndMoonFollowTheTimeOfDay()
	{
		Play.Scene( "game" );
		Play.For( 1 );
		C_SunManager sun = C_SunManager.m_Instance;
		Assert.Equal( 6.1f, sun.TIME, 3 );
		// At TIME 6.1 the turn is about 1.597 radians, so the sun sits at y of about 118 and about
		// 4498 ahead of the craft in z.
		float turn = sun.TIME / 24 * 2 * Mathf.PI;
		Assert.Equal( -4500 * Mathf.Cos( turn ), sun.m_pSunSphere.transform.position.y, 1 );
		Assert.Equal( Craft.position.z + 4500 * Mathf.Sin( turn ), sun.m_pSunSphere.transform.position.z, 1 );
		Assert.Equal( -sun.m_pSunSphere.transform.position.y, sun.m_pSkyGlow.transform.position.y, 1 );
		Assert.Equal( Color.Lerp( Color.black, sun.m_SunDawnDuskColor, 0.1f ).r, sun.m_pLight.GetComponent<Light>().color.r, 3 );
		sun.TIME = 9;
		// At hour 9 the sun must be above the craft, with the light pointing from the sun toward
		// the craft.
		sun.SetPosition3();
		Vector3 sunToCraft = Craft.position - sun.m_pSunSphere.transform.position;
		Assert.True( sunToCraft.y < 0 && Vector3.Distance( sunToCraft.normalized, sun.m_pLight.transform.forward ) < 0.001f );
		sun.TIME = 9;
		sun.SetPosition2();
		Assert.Equal( -50, sun.m_Sunangle, 3 );
		sun.SetPosition( 12 );
		Assert.Equal( 46125, sun.sunPosition.magnitude, 0 );
		Assert.True( Vector3.Distance( sun.sunDirection2, sun.transform.forward ) < 0.001f );
	}

	[Fact]
	public void PostEffectsReachTheShadersAndDistortionDecays()
	{
		Play.Scene( "game" );
		Play.For( 1 );
		Play.One<C_PostFX>()._FX3 = 0.25f;
		Ui.AddDistort( 8 );
		Engine.Step( 0.02f );
		Assert.Equal( 0.25f, Shader.GetGlobalFloat( "_FX3" ) );
		Assert.Equal( 4, Shader.GetGlobalFloat( "_FX1" ) );
		Play.For( 1 );
		// Distortion 8 gives _FX1 4 at once, (8 − 5) / 2 = 1.5 a second later, and 0 after two
		// seconds.
		Assert.Equal( ( 8 - 5f ) / 2, Shader.GetGlobalFloat( "_FX1" ), 2 );
		Play.For( 1 );
		Assert.Equal( 0, Shader.GetGlobalFloat( "_FX1" ) );
	}

	[Fact]
	public void TheScreenFaderFadesFromTheShownColourAndHidesWhenClear()
	{
		Play.Scene( "game" );
		Play.For( 6 );
		C_ScreenFader fader = C_ScreenFader.m_Instance;
		fader.SetColor( new Color( 1, 0, 0, 1 ) );
		Assert.True( fader.renderer.enabled );
		fader.StartFade( new Color( 1, 0, 0, 0 ), 2 );
		Play.For( 0.3f );
		// The colours are compared as strings to three decimals, so float noise doesn't fail the
		// test; alpha falls to 0.4 after 0.3 s and the renderer is off after 0.55 s.
		Assert.Equal( new Color( 1, 0, 0, 0.4f ).ToString(), fader.m_pMyMat.GetColor( "_TintColor" ).ToString() );
		Assert.True( fader.renderer.enabled );
		Play.For( 0.25f );
		Assert.False( fader.renderer.enabled );
	}

	[Fact]
	public void FollowersTrackThePlayerAndSpinnersTurn()
	{
		Play.Scene( "game" );
		Play.For( 12 );
		Vector3 p = Craft.position;
		Assert.Equal( new Vector3( 500, 0, p.z + 500 ), Play.One<C_PlayerFollow>().transform.position );
		Assert.Equal( new Vector3( p.x, 100, p.z ), Play.One<C_SkyScroll>().transform.position );
		Vector3 away = Ui.m_pCam.transform.rotation * Vector3.back;
		Assert.True( Vector3.Distance( away, Play.One<C_FaceCamera>().transform.forward ) < 0.001f );
		Assert.Equal( 240, Play.One<C_RotLight>().transform.eulerAngles.z, 0 );
		Assert.Equal( 240, Play.One<C_WingTip>().transform.eulerAngles.z, 0 );
		foreach ( GameObject prefab in new[] { C_PowerupManager.m_Instance.m_PrefabTimeAdd, C_PowerupManager.m_Instance.m_PrefabBad } )
		{
			Play.Spawn( prefab, p + new Vector3( 1000, 0, 0 ) );
			Transform thing = Object.FindObjectsOfType<Transform>().Last( t => t.name == "Pickup" );
			Play.For( 0.5f );
			float spin = thing.eulerAngles.y;
			Engine.Step( 0.02f );
			// Each pickup turns 1.6 degrees per 0.02 s step; adding 360 and taking the remainder
			// handles the wrap past 360.
			Assert.Equal( 1.6f, ( thing.eulerAngles.y - spin + 360 ) % 360, 2 );
			Assert.InRange( thing.position.y - p.y, -1.5f, 1.5f );
		}
	}

	[Fact]
	public void TheStopWatchTimesInWholeMilliseconds()
	{
		C_StopWatch.m_Instance.StartWatch();
		Thread.Sleep( 30 );
		int ms = C_StopWatch.m_Instance.StopWatch();
		// The result is whole milliseconds and matches the stopwatch's own elapsed count.
		Assert.InRange( ms, 30, 5000 );
		Assert.Equal( ms, (int)C_StopWatch.m_Instance.m_Stopwatch.ElapsedMilliseconds );
	}

	[Fact]
	public void ATemporarySoundPlaysItsClipAndGoesAfterItsLengthAndThreeSeconds()
	{
		Play.Scene( "game" );
		Engine.Step( 0.02f );
		GameObject sound = Play.Spawn( Ui.m_pTempSound, Vector3.zero );
		sound.GetComponent<C_TempSound>().Init( 5 );
		Assert.Equal( "Cue5", sound.audio.clip.name );
		Assert.True( sound.audio.isPlaying );
		// The sound must still exist at 3.9 s and be gone by 4.1 s.
		Play.For( 3.9f );
		Assert.True( sound );
		Play.For( 0.2f );
		Assert.False( sound );
	}
}
