/*
 * Plays level 2 as Level.build makes it, one Application.frame at a time, and checks what the
 * game's scripts leave behind: positions, names, materials, played clips and GUI labels. The
 * scene, the played list, the labels and GameManager's flags are all static, so the constructor
 * resets them and reloads the level before every test, and the assembly attribute keeps tests from
 * running in parallel. The helpers build on each other: start starts the game on frame 30 and
 * moves the player away, grab then places him on an orb, and die grabs orb 1, which ends the game.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

//The game as it plays, through level 2 as the example builds it
public class GameTests {

	/// <summary>
	/// xUnit creates a new instance for each test, so this runs before every one. The two flags are
	/// reset by hand because Application.clear does not touch them.
	/// </summary>
	public GameTests(){
		Application.clear();
		GameManager.gameStarted = GameManager.gameOver = false;
		Application.level = Level.build;
		Application.LoadLevel(2);
	}

	static void run(int frames){
		for(int i = 0; i < frames; i++){
			Application.frame();
		}
	}

	/// <summary>
	/// Application.frame clears Input.up at its end, so each call is a release seen by exactly one
	/// frame.
	/// </summary>
	static void release(){
		Input.release(Screen.width / 2, Screen.height / 2);
		Application.frame();
	}

	static Transform find(string path){
		return GameObject.Find(path).transform;
	}

	static List<Transform> children(string path){
		List<Transform> list = new List<Transform>();
		foreach(Transform child in find(path)){
			list.Add(child);
		}
		return list;
	}

	//Starts the game on frame 30 and puts the player far from the orbs
	static void start(){
		run(29);
		release();
		find("Player").position = new Vector3(0, 100, 0);
	}

	//Puts the player where Unity's collision would stop him at an orb
	static Transform grab(int orb){
		// The index follows the child order under GameManager/Orbs. The 1.72 offset above the
		// Rotater is the distance that pullGrabAndLaunch expects to be kept.
		Transform rotater = children("GameManager/Orbs")[orb].Find("Rotater");
		find("Player").position = rotater.position + new Vector3(0, 1.72f, 0);
		run(1);
		return rotater;
	}

	static float moved(Transform tr){
		float x = tr.position.x;
		run(1);
		return tr.position.x - x;
	}

	[Fact]
	public void levelTwoStarts(){
		run(1);
		// With the camera at x 0, size 10 and a 640-pixel screen, the left edge is (0 - 480) x
		// 20/640 = -15. After one frame, tile 2 should therefore sit at -15 + 18.9 - .03 = 3.87;
		// the .03 and .02 are the per-frame scroll that backgroundParallax measures.
		float edge = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).x;
		List<Transform> tiles = children("GameManager/Backgrounds");
		Assert.Equal(12, tiles.Count);
		for(int i = 0; i < 6; i++){
			Assert.Equal(edge + 18.9f * i - .03f, tiles[2 * i].position.x, 3);
			Assert.Equal(edge + 13.45f * i - .02f, tiles[2 * i + 1].position.x, 3);
		}
		List<Transform> orbs = children("GameManager/Orbs");
		Assert.Equal(17, orbs.Count);
		Assert.Equal(new string[]{ "P_Orb", "P_Orb" }, new string[]{ orbs[0].name, orbs[1].name });
		for(int i = 0; i < 17; i++){
			Assert.Equal(8f * (i - 2), orbs[i].position.x);
		}
		Assert.Equal(new Vector3(1.8f, 0, 0), find("Player").position);
		Assert.Equal(new float[]{ -15.78125f, 15.78125f, -10.15625f, 11.5625f }, new float[]{ find("GameManager/Stage/Colliders/0").position.x,
			find("GameManager/Stage/Colliders/1").position.x, find("GameManager/Stage/Colliders/2").position.y, find("GameManager/Stage/Colliders/3").position.y });
		AudioSource bgm = GameObject.Find("GO_BGM").GetComponent<AudioSource>();
		Assert.True(bgm.loop && bgm.isPlaying);
		Assert.Equal("background", bgm.clip.name);
		Assert.Equal(Settings.Music / 3, bgm.volume);
	}

	[Fact]
	public void tapStartsAfterThirtyFrames(){
		run(28);
		// This release falls on frame 29 and is ignored; the next one, on frame 30, starts the
		// game.
		release();
		Assert.False(GameManager.gameStarted);
		Assert.DoesNotContain("launch", AudioSource.played);
		release();
		Assert.True(GameManager.gameStarted);
		Assert.Contains("Release the mouse to let go of an orb", GUI.labels);
		Assert.Equal("launch", AudioSource.played[^1]);
	}

	[Fact]
	public void pullGrabAndLaunch(){
		run(29);
		Transform player = find("Player");
		Assert.Equal(new Vector3(-15, 0, 0), player.rigidbody.velocity);
		release();
		Transform rotater = grab(2);
		Assert.Equal("grab", AudioSource.played[^1]);
		Assert.Same(rotater, player.parent);
		Assert.True(player.GetComponent<PlayControls>().IsAttached);
		Assert.Equal(new Vector3(-2.291752f, 0, .1f), find("Player/Graphics/MagnetL").localPosition);
		Assert.Equal(new Vector3(-1.316155f, 0, .1f), find("Player/Graphics/L_upperArm").localPosition);
		Assert.True(find("Player/Graphics/MagnetL").rigidbody.isKinematic);
		Vector3 arm = player.position - rotater.position;
		run(1);
		Assert.Equal(1.72f, Vector3.Distance(player.position, rotater.position), 2);
		Assert.NotEqual(arm.x, (player.position - rotater.position).x, 2);
		Vector3 velocity = player.rigidbody.velocity;
		release();
		Assert.Null(player.parent);
		Assert.Equal(50, Vector3.Distance(velocity, player.rigidbody.velocity), 3);
		Assert.Equal("launch", AudioSource.played[^1]);
	}

	[Fact]
	public void scoreAndMilestones(){
		start();
		GameManager script_manager = find("GameManager").GetComponent<GameManager>();
		run(99);
		// The score rises by one per frame after the start, so 99 frames give 99. The 100th frame
		// plays the milestone, and the next 100 frames, up to 200, play none.
		Assert.Equal(99, script_manager.getScore);
		Assert.DoesNotContain("milestone", AudioSource.played);
		run(1);
		Assert.Equal("milestone", AudioSource.played[^1]);
		run(100);
		Assert.Single(AudioSource.played.FindAll(s => s == "milestone"));
	}

	[Fact]
	public void orbStream(){
		start();
		List<Transform> orbs = children("GameManager/Orbs");
		float step = moved(orbs[4]);
		Assert.True(step < 0);
		run(30);
		// Within 30 frames, orbs[0] has wrapped to 8 to 8.2 units past orbs[4], been renamed W_Orb
		// and placed at a y within 5 of zero. Meanwhile orbs 5 to 9 stand at x 50 to 90 on the
		// axis.
		Assert.InRange(orbs[0].position.x - orbs[4].position.x, 8, 8.2f);
		Assert.Equal("W_Orb", orbs[0].name);
		Assert.InRange(orbs[0].position.y, -5, 5);
		for(int i = 5; i < 10; i++){
			Assert.Equal(new Vector3(i * 10, 0, 0), orbs[i].position);
		}
		run(120);
		Assert.True(moved(orbs[4]) < step - .005f);
		GameManager.gameOver = true;
		run(40);
		Assert.True(moved(orbs[4]) > 0);
	}

	[Fact]
	public void orbLookAndSound(){
		run(17);
		List<Transform> orbs = children("GameManager/Orbs");
		Assert.True((orbs[0].Find("Rotater").rotation * Vector3.right).y * (orbs[1].Find("Rotater").rotation * Vector3.right).y < 0);
		Orb script_orb = orbs[0].GetComponent<Orb>();
		Assert.Equal("orb_police", orbs[0].renderer.material.name);
		Assert.Equal("glow_police", orbs[0].Find("Rotater/Glow").renderer.material.name);
		Assert.Equal("electricity", orbs[0].audio.clip.name);
		Assert.Equal(.25f, orbs[0].audio.volume);
		Texture2D texture = script_orb.mat_orb[1].mainTexture;
		run(15);
		Assert.NotSame(texture, script_orb.mat_orb[1].mainTexture);
		// Calling worker on both P_Orbs stops the police texture from changing. Thirty frames
		// later, orbs[0] is a silent W_Orb with the plain orb and glow materials.
		script_orb.worker();
		orbs[1].GetComponent<Orb>().worker();
		texture = script_orb.mat_orb[1].mainTexture;
		run(30);
		Assert.Same(texture, script_orb.mat_orb[1].mainTexture);
		Assert.Equal("W_Orb", orbs[0].name);
		Assert.True(orbs[0].audio.clip == null && !orbs[0].audio.isPlaying);
		Assert.Equal("orb", orbs[0].renderer.material.name);
		Assert.Equal("glow", orbs[0].Find("Rotater/Glow").renderer.material.name);
	}

	static void die(){
		start();
		run(20);
		grab(1);
	}

	[Fact]
	public void electricOrbKills(){
		die();
		Assert.True(GameManager.gameOver);
		Assert.Contains("death", AudioSource.played);
		Assert.Contains("Game over! Score: 0", GUI.labels);
		// Destroy takes effect only at the end of a frame, so the joints, the collider and the
		// player's Rigidbody are checked after one more frame.
		run(1);
		Transform player = find("Player");
		Assert.Equal(0, Vector3.Distance(player.position, GameObject.Find("Explosion(Clone)").transform.position), 3);
		foreach(Transform part in find("Player/Graphics")){
			Assert.Null(part.GetComponent<CharacterJoint>());
			Assert.True(part.rigidbody.velocity.sqrMagnitude > 0);
		}
		Assert.Null(find("Player/Graphics/body/bodyback").GetComponent<SphereCollider>());
		Assert.Null(player.rigidbody);
	}

	[Fact]
	public void gameOverAndRetry(){
		die();
		GameObject manager = GameObject.Find("GameManager"), bgm = GameObject.Find("GO_BGM");
		GameManager script_manager = manager.GetComponent<GameManager>();
		run(10);
		Assert.InRange(script_manager.getCountScore, 1, script_manager.getScore - 1);
		Assert.DoesNotContain("Retry", GUI.labels);
		// A release while the score is still counting up jumps it to the final score and shows
		// Retry. The next release reloads the level, giving a new GameManager but leaving the same
		// GO_BGM in the scene.
		release();
		Assert.Equal(script_manager.getScore, script_manager.getCountScore);
		Assert.Contains("Retry", GUI.labels);
		release();
		Assert.False(GameManager.gameStarted || GameManager.gameOver);
		Assert.NotSame(manager, GameObject.Find("GameManager"));
		Assert.Same(bgm, GameObject.Find("GO_BGM"));
	}

	[Fact]
	public void backgroundParallax(){
		run(1);
		List<Transform> tiles = children("GameManager/Backgrounds");
		tiles[0].renderer.material = null;
		Assert.Equal(-.03f, moved(tiles[2]), 4);
		Assert.Equal(-.02f, moved(tiles[3]), 4);
		start();
		Assert.Equal(-.08f, moved(tiles[2]), 4);
		Assert.Equal(-.06f, moved(tiles[3]), 4);
		Assert.InRange(tiles[0].position.x - tiles[10].position.x, 18.9f, 19);
		Assert.Contains(tiles[0].renderer.material, tiles[0].GetComponent<Building_1>().mat_building);
		GameManager.gameOver = true;
		Assert.Equal(0, moved(tiles[3]));
	}

	[Fact]
	public void namedSoundsAndTheRepeatRule(){
		SoundManager script_sound = find("GameManager").GetComponent<SoundManager>();
		AudioSource.played.Clear();
		// Nine requests give seven clips. Launch twice in a row plays twice, milestone twice in a
		// row plays once, milestone after levelup plays again, and jump plays nothing.
		foreach(string sound in new string[]{ "launch", "launch", "grab", "death", "milestone", "milestone", "levelup", "milestone", "jump" }){
			script_sound.play(sound);
		}
		Assert.Equal(new string[]{ "launch", "launch", "grab", "death", "milestone", "levelup", "milestone" }, AudioSource.played);
	}

	[Fact]
	public void libraryCalls(){
		run(1);
		StageBoundary boundary = new StageBoundary();
		boundary.StartBoundary();
		Assert.Equal(new float[]{ -15.78125f, 15.78125f, -10.15625f, 11.5625f }, boundary.getBoundary());
		Assert.Equal(-15, boundary.getEdgeScreen);
		ArmDefualtPositions arms = new ArmDefualtPositions();
		Assert.Equal(new Vector3(1.316155f, 0, .1f), arms.returnArmPos("upper_right")[0]);
		Assert.Equal(new Vector3(0, 180, 0), arms.returnArmPos("lower_left")[1]);
		GameObject kept = new GameObject("Kept");
		kept.AddComponent<DontDestroyLoad>();
		new GameObject("Lost");
		run(1);
		Application.LoadLevel(2);
		Assert.Same(kept, GameObject.Find("Kept"));
		Assert.Null(GameObject.Find("Lost"));
	}

	[Fact]
	public void everySeventhOrbIsElectricWithADouble(){
		start();
		List<Transform> orbs = children("GameManager/Orbs");
		float[] x = new float[5];
		// A wrap is one of the first five orbs whose x did not fall during a frame. Twenty-one
		// wraps make the electric P_Orb come up at wraps 7, 14 and 21.
		for(int wraps = 0; wraps < 21; ){
			for(int i = 0; i < 5; i++){
				x[i] = orbs[i].position.x;
			}
			run(1);
			for(int i = 0; i < 5; i++){
				Transform orb = orbs[i];
				if(orb.position.x < x[i]) continue;
				wraps++;
				float y = orb.position.y;
				Assert.InRange(y, -5, 5);
				Assert.Equal(wraps % 7 == 0 ? "P_Orb" : "W_Orb", orb.name);
				// The twin mirrors a y beyond 3 and otherwise shifts it 6 toward the other side: y
				// 4 gives -4, y 1 gives -5, and y -2 gives 4. The twin must be among orbs 10 to
				// 16, within .5 in x.
				float twin = y > 3 || y < -3 ? -y : (y >= 0 ? y - 6 : y + 6);
				Assert.True(wraps % 7 != 0 || orbs.GetRange(10, 7).Exists(o => o.position.y == twin && System.Math.Abs(o.position.x - orb.position.x) < .5f));
			}
		}
	}
}
