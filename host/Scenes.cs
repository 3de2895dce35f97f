/*
 * Builds each scene the host can run by wiring objects and components together in code, before any
 * frame runs. Shared templates such as sounds, explosions, chunks and pickups are built as
 * ordinary objects and passed to Engine.Prefab, which takes them out of the stepped scene, so
 * scripts reach them only through the fields that hold them. The game scene links the player, HUD,
 * music, terrain generator, pickups, sun and persistence objects by assigning references directly.
 * Each of the other four scenes sets up one chunk generator or loader around a camera.
 */
using UnityEngine;

/// <summary>
/// Builds each scene's objects and prefabs in code, as the Unity scenes would hold them. Art and
/// sound are blank placeholders.
/// </summary>
public static class Scenes
{
	public static bool Build( string scene, string dataPath )
	{
		// Clearing first removes every object, routine and invoke of an earlier build and resets
		// time, time scale and input. An unknown name still leaves the engine cleared and returns
		// false.
		Engine.Clear();
		Application.dataPath = dataPath;
		switch ( scene )
		{
			case "game": Game(); return true;
			case "menu": Menu(); return true;
			case "grid": Grid(); return true;
			case "load": Load(); return true;
			case "localload": LocalLoad(); return true;
		}
		return false;
	}

	public static void Game()
	{
		// The sound template gets 24 one-second cues, and its source does not play on wake.
		GameObject tempSound = new GameObject( "P_TempSound" );
		tempSound.AddComponent<AudioSource>().playOnAwake = false;
		tempSound.AddComponent<C_TempSound>().m_SFX = Clips( "Cue", 24, 44100 );
		Engine.Prefab( tempSound );
		GameObject explosion = Engine.Prefab( new GameObject( "P_Explosion" ) );
		GameObject explosion2 = Engine.Prefab( new GameObject( "P_Explosion2" ) );

		GameObject player = new GameObject( "Player" );
		// The position must be set before the children below are made, because Child places each
		// one at the parent's current position plus its offset; x 500 is the line along which
		// C_VoxChunk lays the track's path points.
		player.transform.position = new Vector3( 500, 400, 0 );
		CharacterMotor motor = player.AddComponent<CharacterMotor>();
		// With the Vertical axis held at 1, the motor moves forward speed toward 1200 at 600 per
		// second and reaches it after 2 s.
		motor.movement.maxForwardSpeed = 1200;
		motor.movement.maxSidewaysSpeed = 400;
		motor.movement.maxGroundAcceleration = 600;
		FPSInputController input = player.AddComponent<FPSInputController>();
		C_UIDisplay ui = player.AddComponent<C_UIDisplay>();
		C_AlignmentTracker tracker = player.AddComponent<C_AlignmentTracker>();
		player.AddComponent<C_ChargeBoost>();
		C_SelfDestruct selfDestruct = player.AddComponent<C_SelfDestruct>();
		// This source keeps the default playOnAwake, so it starts when Awake runs on the first
		// frame, after its clip and loop are set here.
		AudioSource engineNoise = player.AddComponent<AudioSource>();
		engineNoise.clip = AudioClip.Create( "Engine", 44100, 44100 );
		engineNoise.loop = true;
		GameObject graphics = Child( player, "Graphics", Vector3.zero );
		C_WingTip wingTip = Child( graphics, "WingTip", new Vector3( 20, 0, 0 ) ).AddComponent<C_WingTip>();
		wingTip.m_Rot = 1;
		wingTip.m_pC_AlignmentTracker = tracker;
		GameObject engineGlow = Child( graphics, "EngineGlow", new Vector3( 0, 0, -10 ) );
		GameObject cam = Child( player, "Camera", new Vector3( 0, 60, -200 ) );
		Camera camera = cam.AddComponent<Camera>();
		C_PostFX postFX = cam.AddComponent<C_PostFX>();

		selfDestruct.m_pCharacterMotor = motor;
		selfDestruct.m_pFPSInputController = input;
		selfDestruct.m_pGraphics = graphics;
		selfDestruct.m_pTempSound = tempSound;
		selfDestruct.m_PrefabExplosion = explosion;
		selfDestruct.m_PrefabExplosion2 = explosion2;

		// Program.Hud reads the text of these labels once a second.
		ui.m_DistLabel = new GameObject( "DistLabel" ).AddComponent<SpriteText>();
		ui.m_TimeLabel = new GameObject( "TimeLabel" ).AddComponent<SpriteText>();
		ui.m_RegionLabel = new GameObject( "RegionLabel" ).AddComponent<SpriteText>();
		ui.m_SpeedLabel = new GameObject( "SpeedLabel" ).AddComponent<SpriteText>();
		ui.m_ChargeLabel = new GameObject( "ChargeLabel" ).AddComponent<SpriteText>();
		ui.m_pChargeSlider = new GameObject( "ChargeSlider" ).AddComponent<UISlider>();
		ui.m_pChargePulse = new GameObject( "ChargePulse" ).AddComponent<Renderer>();
		ui.m_ShipEngineRenderer = engineGlow.AddComponent<Renderer>();
		ui.m_pGateIndicator = new GameObject( "GateIndicator" );
		ui.m_pC_AlignmentTracker = tracker;
		ui.m_pFPSInputController = input;
		ui.m_pCam = cam;
		ui.m_pCraft = graphics;
		ui.m_pC_PostFX = postFX;
		ui.m_pEngineNoise = engineNoise;
		ui.m_pTempSound = tempSound;
		ui.m_RegionStrings = new string[] { "Prison Planet Zone", "Decontaminate Dimensions", "Total Party", "Glass Hills", "Static Plains", "Neon Ridge",
			"Deep Sine", "Bass Valley", "Hat Fields", "Kick Flats", "Synth Peaks", "Launch Zone" };

		GameObject fader = new GameObject( "ScreenFader" );
		fader.AddComponent<Renderer>();
		fader.AddComponent<C_ScreenFader>();
		new GameObject( "InGameMenu" ).AddComponent<C_InGameMenu>();

		GameObject channel = new GameObject( "P_Channel" );
		channel.AddComponent<AudioSource>().loop = true;
		channel.AddComponent<C_AudioChannel>();
		Engine.Prefab( channel );
		GameObject music = new GameObject( "MusicManager" );
		music.AddComponent<AudioSource>().playOnAwake = false;
		C_MusicManager musicManager = music.AddComponent<C_MusicManager>();
		// Four half-second effect clips (22050 samples at 44.1 kHz), one for each quantized source
		// below; source i takes clip i, so both counts must stay four.
		musicManager.m_SFX = Clips( "SFX", 4, 22050 );
		musicManager.m_MetronomeClip = AudioClip.Create( "Metronome", 11025, 44100 );
		musicManager.m_ASMetronome = Child( music, "Metronome", Vector3.zero ).AddComponent<AudioSource>();
		musicManager.m_pQuantizedFX = new AudioSource[4];
		for ( int i = 0; i < 4; i++ )
		{
			musicManager.m_pQuantizedFX[i] = Child( music, "QuantizedFX" + i, Vector3.zero ).AddComponent<AudioSource>();
			musicManager.m_pQuantizedFX[i].clip = musicManager.m_SFX[i];
			musicManager.m_pQuantizedFX[i].playOnAwake = false;
		}
		// Each of the four sound sets gets four 8-second clips and the P_Channel template with its
		// looping source and fade channel.
		string[] sets = { "P_SoundSet-Kicks", "P_SoundSet-Bass", "P_SoundSet-Synths", "P_SoundSet-Hats" };
		musicManager.m_pSoundSets = new C_SoundSet[4];
		for ( int i = 0; i < 4; i++ )
		{
			C_SoundSet set = Child( music, sets[i], Vector3.zero ).AddComponent<C_SoundSet>();
			set.m_Clips = Clips( sets[i], 4, 44100 * 8 );
			set.m_pChannelPrefab = channel;
			musicManager.m_pSoundSets[i] = set;
		}

		C_VoxChunkLocalGenerator gen = Generator( ChunkPrefab<C_VoxChunk>(), cam.transform );
		gen.m_pGate = Engine.Prefab( new GameObject( "P_Gate" ) );
		gen.m_InterSize = 200;
		// C_VoxChunk blends one noise layer into the next over this many voxel rows along z after
		// the swap row; 50 rows past the swap row, the height is half of each layer.
		gen.m_TransitionSize = 100;
		ui.m_pVoxManager = gen;

		C_PowerupManager powerups = new GameObject( "PowerupManager" ).AddComponent<C_PowerupManager>();
		powerups.m_PowerUpSpacing = 11;
		// Two pickups and one hazard share the explosion and sound templates; the barrier has no
		// script.
		powerups.m_PrefabTimeAdd = Pickup( "P_TimeAdd", false, explosion, tempSound );
		powerups.m_PrefabHigh = Pickup( "P_High", false, explosion, tempSound );
		powerups.m_PrefabBad = Pickup( "P_Bad", true, explosion, tempSound );
		powerups.m_PrefabBarrier = Engine.Prefab( new GameObject( "P_Barrier" ) );

		C_SunManager sun = new GameObject( "SunManager" ).AddComponent<C_SunManager>();
		sun.m_pPlayer = player;
		sun.m_pCamera = cam;
		sun.m_CycleSpeed = 1;
		sun.m_SunNoonColor = new Color( 1, 1, 0.9f );
		sun.m_SunDawnDuskColor = new Color( 1, 0.5f, 0.3f );
		sun.m_SunMidnightColor = new Color( 0.1f, 0.1f, 0.3f );
		sun.m_AmbNoonColor = new Color( 0.6f, 0.6f, 0.6f );
		sun.m_AmbDawnDuskColor = new Color( 0.4f, 0.3f, 0.3f );
		sun.m_AmbMidnightColor = new Color( 0.05f, 0.05f, 0.1f );
		sun.m_FogNoonColor = new Color( 0.7f, 0.8f, 1 );
		sun.m_FogDawnDuskColor = new Color( 0.8f, 0.5f, 0.4f );
		sun.m_FogMidnightColor = new Color( 0, 0, 0.1f );
		sun.m_pSkyMat = new GameObject( "Sky" );
		sun.m_pSkyMat.AddComponent<Renderer>();
		// The sky scrolls with the player, while the sun and its glow turn toward the player's
		// Camera component.
		sun.m_pSkyMat.AddComponent<C_SkyScroll>().m_pPlayerPos = player.transform;
		sun.m_pSunSphere = new GameObject( "Sun" );
		sun.m_pSunSphere.AddComponent<Renderer>();
		sun.m_pSunSphere.AddComponent<C_FaceCamera>().m_Camera = camera;
		sun.m_pSkyGlow = new GameObject( "SkyGlow" );
		sun.m_pSkyGlow.AddComponent<Renderer>();
		sun.m_pSkyGlow.AddComponent<C_FaceCamera>().m_Camera = camera;
		sun.m_pLight = new GameObject( "Light" );
		sun.m_pLight.AddComponent<Light>();

		GameObject persist = new GameObject( "P_Persist" );
		persist.AddComponent<C_Persist>();
		// The persist object becomes a template, and only the checker holds a reference to it.
		new GameObject( "PersistChecker" ).AddComponent<P_PersistChecker>().m_pPersistPrefab = Engine.Prefab( persist );

		C_PlayerFollow horizon = new GameObject( "Horizon" ).AddComponent<C_PlayerFollow>();
		horizon.m_pPlayer = player.transform;
		horizon.m_Level = 0;
		C_RotLight rotLight = new GameObject( "RotLight" ).AddComponent<C_RotLight>();
		rotLight.m_Rot = 1;
		rotLight.m_pC_AlignmentTracker = tracker;

		// Input.Clear drops presses but not axes, so forward stays held for the whole run.
		Input.SetAxis( "Vertical", 1 );
	}

	public static void Menu()
	{
		// The menu camera stands 300 above the x 500 line, and there is no player.
		C_VoxChunkLocalGenerator gen = Generator( ChunkPrefab<C_VoxChunkMenu>(), Camera( 300 ) );
		gen.m_IsMenu = true;
		// The swap lies just past the first voxel row, so every rebuilt chunk shows the next layer.
		gen.m_InterSize = 0;
		gen.m_TransitionSize = 1;
	}

	public static void Grid()
	{
		// A fixed 2 by 2 block of chunks with no camera.
		C_VoxChunkGenerator gen = new GameObject( "VoxManager" ).AddComponent<C_VoxChunkGenerator>();
		gen.m_pChunkPrefab = ChunkPrefab<C_VoxChunk>();
		gen.m_ChunksX = 2;
		gen.m_ChunksZ = 2;
		gen.m_ChunkSideSize = 22;
		gen.m_ChunkHeight = 8;
		gen.m_Scale = 50;
	}

	public static void Load()
	{
		C_VoxChunkLoader loader = new GameObject( "VoxLoader" ).AddComponent<C_VoxChunkLoader>();
		loader.m_pChunkPrefab = ChunkPrefab<C_VoxChunk>();
		loader.m_pCamera = Camera( 0 );
		loader.m_ChunksX = 2;
		loader.m_ChunksZ = 2;
		loader.m_ChunkSideSize = 22;
		loader.m_ChunkHeight = 8;
		loader.m_Scale = 50;
	}

	public static void LocalLoad()
	{
		C_VoxChunkLocalLoader loader = new GameObject( "VoxLoader" ).AddComponent<C_VoxChunkLocalLoader>();
		loader.m_pChunkPrefab = ChunkPrefab<C_VoxChunk>();
		loader.m_pCamera = Camera( 0 );
		loader.m_ChunkSideSize = 22;
		loader.m_ChunkHeight = 8;
		loader.m_Scale = 50;
		loader.m_ChunkViewRange = 1;
	}

	static C_VoxChunkLocalGenerator Generator( GameObject chunkPrefab, Transform camera )
	{
		C_VoxChunkLocalGenerator gen = new GameObject( "VoxManager" ).AddComponent<C_VoxChunkLocalGenerator>();
		gen.m_pChunkPrefab = chunkPrefab;
		gen.m_pCamera = camera;
		// A chunk is 22 voxels on a side and 8 tall, at 50 world units per voxel, so it spans 1100
		// units. The player's x 500 falls in chunk column 0 at voxel column (int)(500 / 50) = 10,
		// and columns stand from 50 to 400 units high.
		gen.m_ChunkSideSize = 22;
		gen.m_ChunkHeight = 8;
		gen.m_Scale = 50;
		gen.m_ChunkViewRange = 2;
		return gen;
	}

	static Transform Camera( float height )
	{
		GameObject cam = new GameObject( "Camera" );
		// Every camera made here stands at x 500, z 0, on the track's line.
		cam.transform.position = new Vector3( 500, height, 0 );
		cam.AddComponent<Camera>();
		return cam.transform;
	}

	// The chunk prefab's own mesh is an empty placeholder.
	static GameObject ChunkPrefab<T>() where T : Component, new()
	{
		// C_VoxChunk.Build replaces the MeshFilter mesh and the MeshCollider's shared mesh, so the
		// template needs both components; T is the chunk script, either C_VoxChunk or
		// C_VoxChunkMenu.
		GameObject chunk = new GameObject( "P_VoxChunk" );
		chunk.AddComponent<MeshFilter>().mesh = new Mesh();
		chunk.AddComponent<MeshCollider>();
		chunk.AddComponent<Renderer>();
		chunk.AddComponent<T>();
		return Engine.Prefab( chunk );
	}

	// C_Powerup and C_PowerDown destroy their parent, so each sits on a child of the prefab's root.
	static GameObject Pickup( string name, bool hazard, GameObject explosion, GameObject tempSound )
	{
		GameObject root = new GameObject( name );
		GameObject child = Child( root, "Pickup", Vector3.zero );
		if ( hazard )
		{
			C_PowerDown powerDown = child.AddComponent<C_PowerDown>();
			powerDown.m_Rot = 1;
			powerDown.m_PrefabExplosion = explosion;
			powerDown.m_pTempSound = tempSound;
		}
		else
		{
			C_Powerup powerup = child.AddComponent<C_Powerup>();
			powerup.m_Rot = 1;
			powerup.m_PrefabExplosion = explosion;
			powerup.m_pTempSound = tempSound;
		}
		return Engine.Prefab( root );
	}

	static GameObject Child( GameObject parent, string name, Vector3 offset )
	{
		GameObject child = new GameObject( name );
		child.transform.position = parent.transform.position + offset;
		child.transform.parent = parent.transform;
		return child;
	}

	static AudioClip[] Clips( string name, int count, int samples )
	{
		AudioClip[] clips = new AudioClip[count];
		// Every clip is made at 44100 samples per second, so samples / 44100 gives its length in
		// seconds: 22050 is 0.5 s.
		for ( int i = 0; i < count; i++ ) { clips[i] = AudioClip.Create( name + i, samples, 44100 ); }
		return clips;
	}
}
