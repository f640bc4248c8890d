// Does the host's part, as Unity would. Builds level 2 with blank placeholder art and sounds,
// then runs frames with the mouse releases it is given, printing what happens.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the scene that the game's scripts look up by name and drives it frame by frame from the
/// command line. Main hands Level.build to Application.level, so Application.LoadLevel(2) drops
/// unkept root objects, runs build, and then wakes the scripts it attached. Each frame may first
/// queue a left-button release at the screen centre. After Application.frame, the clips newly added
/// to AudioSource.played are printed, and a status line is printed every 60th frame and on the last
/// one.
/// </summary>
public static class Level {

	//Level 2: the objects that the scripts look up by name
	public static void build(int index){

		// Camera.main finds the camera by this tag. Size 10 over a 640-pixel screen makes one
		// pixel .03125 world units, so screen x 0 maps to world x (0 - 480) x .03125 = -15.
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>().orthographicSize = 10;
		cam.transform.position = new Vector3(0, 0, -10);

		GameObject orb = new GameObject("Orb");
		orb.tag = "Hook";
		orb.AddComponent<Renderer>();
		orb.AddComponent<AudioSource>();
		Orb script_orb = orb.AddComponent<Orb>();
		script_orb.tr_rotater = part("Rotater", orb.transform);
		part("Glow", script_orb.tr_rotater).gameObject.AddComponent<Renderer>();
		script_orb.mat_orb = new Material[]{ new Material { name = "orb" }, new Material { name = "orb_police" } };
		script_orb.mat_glow = new Material[]{ new Material { name = "glow" }, new Material { name = "glow_police" } };
		script_orb.texture_police = new Texture2D[4];
		script_orb.texture_policeGlow = new Texture2D[2];
		for(int i = 0; i < 4; i++){
			script_orb.texture_police[i] = new Texture2D { name = "police" + i };
			if(i < 2){
				script_orb.texture_policeGlow[i] = new Texture2D { name = "policeGlow" + i };
			}
		}
		script_orb.clp_electricity = new AudioClip { name = "electricity" };
		// Out of the scene, the orb and its children get no messages and are not found by name or
		// tag. They serve only as the template that MoveOrbs' orbPrefab copies.
		orb.prefab();

		GameObject manager = new GameObject("GameManager");
		manager.AddComponent<GameManager>();
		SoundManager script_sound = manager.AddComponent<SoundManager>();
		script_sound.clp_launch = new AudioClip { name = "launch" };
		script_sound.clp_orbGrab = new AudioClip { name = "grab" };
		script_sound.clp_death = new AudioClip { name = "death" };
		script_sound.clp_mileStone = new AudioClip { name = "milestone" };
		script_sound.clp_lvlUp = new AudioClip { name = "levelup" };
		script_sound.clp_background = new AudioClip { name = "background" };
		manager.AddComponent<GUI_Handler>();
		Background script_bg = manager.AddComponent<Background>();
		script_bg.prefab_background1 = building<Building_1>("Building_1");
		script_bg.prefab_background2 = building<Building_2>("Building_2");
		manager.AddComponent<MoveOrbs>().orbPrefab = orb.transform;
		part("Orbs", manager.transform);
		part("Backgrounds", manager.transform);
		Transform colliders = part("Colliders", part("Stage", manager.transform));
		for(int i = 0; i < 4; i++){
			part("" + i, colliders);
		}

		GameObject player = new GameObject("Player");
		Rigidbody body = player.AddComponent<Rigidbody>();
		PlayControls script_player = player.AddComponent<PlayControls>();
		script_player.prefab_line = new GameObject("Line").prefab().transform;
		script_player.prefab_explosion = new GameObject("Explosion").prefab().transform;
		Transform graphics = part("Graphics", player.transform);
		// The two arrays run in parallel. Each part gets its x, body alone gets y -1, and each is
		// tied by a CharacterJoint to the player's Rigidbody.
		string[] parts = { "MagnetL", "MagnetR", "L_upperArm", "R_upperArm", "body" };
		float[] x = { -2.29f, 2.29f, -1.32f, 1.32f, 0 };
		for(int i = 0; i < parts.Length; i++){
			Transform tr_part = part(parts[i], graphics);
			tr_part.localPosition = new Vector3(x[i], i == 4 ? -1 : 0, 0);
			tr_part.gameObject.AddComponent<Rigidbody>();
			tr_part.gameObject.AddComponent<CharacterJoint>().connectedBody = body;
		}
		part("bodyback", graphics.Find("body")).gameObject.AddComponent<SphereCollider>();

	}

	/// <summary>
	/// The parent setter keeps the new object's world position at the origin. Every parent is still
	/// at the origin and unrotated while build runs, so the local position is zero too.
	/// </summary>
	static Transform part(string name, Transform parent){
		Transform tr = new GameObject(name).transform;
		tr.parent = parent;
		return tr;
	}

	static Transform building<T>(string name) where T : Building_1, new(){
		GameObject tile = new GameObject(name);
		tile.AddComponent<Renderer>();
		tile.AddComponent<T>().mat_building = new Material[]{ new Material { name = name + "_a" }, new Material { name = name + "_b" }, new Material { name = name + "_c" } };
		return tile.prefab().transform;
	}
}

public static class Program {

	public static int Main(string[] args){

		// A single non-integer argument empties the list, so 300 30 x prints the usage and returns
		// 2, as no arguments do.
		List<int> numbers = new List<int>();
		foreach(string arg in args){
			if(!int.TryParse(arg, out int n)){
				numbers.Clear();
				break;
			}
			numbers.Add(n);
		}
		if(numbers.Count == 0){
			System.Console.WriteLine("usage: dotnet run --project example -- FRAMES [RELEASE_FRAME ...]");
			return 2;
		}

		Application.level = Level.build;
		Application.LoadLevel(2);
		int heard = 0;
		// numbers[0] is the frame count, and searching from index 1 keeps it out of the release
		// frames. IndexOf then gives -1 or at least 1, so 300 30 releases on frame 30 only.
		for(int f = 1; f <= numbers[0]; f++){
			if(numbers.IndexOf(f, 1) > 0){
				Input.release(Screen.width / 2, Screen.height / 2);
			}
			Application.frame();
			// heard counts the clips already printed, so each frame prints only new ones. Clips
			// played while the level loaded appear under frame 1.
			for(; heard < AudioSource.played.Count; heard++){
				System.Console.WriteLine(f + ": plays " + AudioSource.played[heard]);
			}
			if(f % 60 == 0 || f == numbers[0]){
				status(f);
			}
		}
		return 0;

	}

	static void status(int f){
		Transform player = GameObject.Find("Player").transform;
		string line = f + ": score " + GameObject.Find("GameManager").GetComponent<GameManager>().getScore
			+ ", started " + GameManager.gameStarted + ", over " + GameManager.gameOver
			+ ", player (" + player.position.x.ToString("0.0") + ", " + player.position.y.ToString("0.0")
			+ ") attached " + player.GetComponent<PlayControls>().IsAttached + ", orbs";
		foreach(Transform orb in GameObject.Find("GameManager/Orbs").transform){
			line += " " + orb.name + " " + orb.position.x.ToString("0.0");
		}
		System.Console.WriteLine(line + ", gui [" + string.Join(" | ", GUI.labels) + "]");
	}
}
