// A plain stand-in for the Unity engine: the frame loop, input, camera, bodies, sound, art and GUI, with only
// the members that the game's scripts and its host call. Bodies simulate nothing; sources sound nothing, but
// the clips they play are kept in AudioSource.played and the GUI's labels of the last frame in GUI.labels.
using System.Collections.Generic;

namespace UnityEngine {

	public static class Application {

		//Host: builds level n into the scene
		public static System.Action<int> level;
		internal static bool loading;
		internal static double time;

		public static void LoadLevel(int index){
			foreach(GameObject g in GameObject.scene.ToArray()){
				if(g.transform.parent == null && !g.kept) g.leave();
			}
			loading = true;
			level(index);
			loading = false;
			foreach(GameObject g in GameObject.scene.ToArray()) g.awake();
		}

		//Host: one frame, of 1/60 s
		public static void frame(){
			time += 1 / 60.0;
			for(bool again = true; again; ){
				again = false;
				foreach(MonoBehaviour b in behaviours()){
					if(b.started) continue;
					b.started = again = true;
					b.call("Start");
				}
			}
			each(b => b.call("Update"));
			each(b => b.tick());
			GUI.begin();
			each(b => b.call("OnGUI"));
			foreach(Object o in Object.destroyed){
				if(o is GameObject g){
					g.transform.attach(null);
					g.leave();
				}else if(o is Component c){
					c.gameObject.components.Remove(c);
				}
			}
			Object.destroyed.Clear();
			Input.up = false;
		}

		//Host: an empty scene, for a new start
		public static void clear(){
			GameObject.scene.Clear();
			Object.destroyed.Clear();
			AudioSource.played.Clear();
			GUI.labels.Clear();
			Input.up = false;
		}

		static List<MonoBehaviour> behaviours(){
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach(GameObject g in GameObject.scene){
				foreach(Component c in g.components) if(c is MonoBehaviour b) list.Add(b);
			}
			return list;
		}

		static void each(System.Action<MonoBehaviour> message){
			foreach(MonoBehaviour b in behaviours()){
				if(b.started && GameObject.scene.Contains(b.gameObject)) message(b);
			}
		}
	}

	public static class Screen {

		public static int width = 960;
		public static int height = 640;
	}

	public static class Input {

		internal static bool up;
		internal static float x, y;

		public static bool GetMouseButtonUp(int button){
			return up && button == 0;
		}

		//Host: the left button is released in the next frame at (x, y), from the screen's top left as GUI draws
		public static void release(float x, float y){
			up = true;
			Input.x = x;
			Input.y = y;
		}
	}

	public class Camera : Component {

		public float orthographicSize = 5;

		public static Camera main {
			get {
				GameObject g = GameObject.scene.Find(o => o.tag == "MainCamera");
				return g == null ? null : g.GetComponent<Camera>();
			}
		}

		//Orthographic: screen (0, 0) is the view's bottom left corner
		public Vector3 ScreenToWorldPoint(Vector3 position){
			float unit = orthographicSize * 2 / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - Screen.width / 2f) * unit, c.y + (position.y - Screen.height / 2f) * unit, c.z + position.z);
		}
	}

	public static class Physics {

		public static Vector3 gravity;
	}

	//Simulates nothing: a force changes the velocity by force x 0.02 s, for a mass of 1
	public class Rigidbody : Component {

		public bool isKinematic;
		public Vector3 velocity;

		public void AddRelativeForce(Vector3 force){
			velocity = velocity + transform.rotation * force * .02f;
		}

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius){
			Vector3 away = transform.position - explosionPosition;
			if(away.sqrMagnitude <= explosionRadius * explosionRadius) velocity = velocity + away.normalized * explosionForce * .02f;
		}
	}

	public class CharacterJoint : Component {

		public Rigidbody connectedBody;
	}

	public class SphereCollider : Component {
	}

	public class AudioSource : Component {

		//Host: the name of every clip played, in order
		public static List<string> played = new List<string>();

		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool isPlaying;

		public void Play(){
			isPlaying = clip != null;
			if(isPlaying) played.Add(clip.name);
		}

		public void Stop(){
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip clip){
			played.Add(clip.name);
		}
	}

	public class AudioClip : Object {
	}

	public class Renderer : Component {

		public Material material;
	}

	public class Material : Object {

		public Texture2D mainTexture;
	}

	public class Texture2D : Object {
	}

	public class WaitForSeconds {

		internal float seconds;

		public WaitForSeconds(float seconds){
			this.seconds = seconds;
		}
	}

	public static class Debug {

		public static void Log(object message){
			System.Console.WriteLine(message);
		}
	}

	public static class GUI {

		//Host: what was drawn in the last frame
		public static List<string> labels = new List<string>();
		static List<Rect> shown = new List<Rect>(), drawn = new List<Rect>();

		internal static void begin(){
			labels.Clear();
			shown = drawn;
			drawn = new List<Rect>();
		}

		public static void Label(Rect position, string text){
			labels.Add(text);
		}

		//Takes a release on it once it was drawn the frame before, as Unity's wants the press on it too
		public static bool Button(Rect position, string text){
			labels.Add(text);
			drawn.Add(position);
			return Input.up && shown.Contains(position) && Input.x >= position.x && Input.x <= position.x + position.width
				&& Input.y >= position.y && Input.y <= position.y + position.height;
		}
	}
}
