// A plain stand-in for the Unity engine: objects, components, the transform hierarchy and the scene,
// with only the members that the game's scripts and its host call. No physics, rendering or sound output.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {

		internal static List<Object> destroyed = new List<Object>();

		public virtual string name { get; set; }

		/// <summary>
		/// Unity's Instantiate also accepts a GameObject, but this stub casts the original to
		/// Component, so a GameObject throws. While a level is loading it also skips Awake on the
		/// clone, which Unity calls at once.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation){
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = GameObject.clone(((Component) original).gameObject, null, map);
			clone.name += "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			foreach(Object o in map.Values){ //Points references inside the original at the clone's own parts
				for(System.Type t = o.GetType(); t != typeof(Object); t = t.BaseType){
					foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)){
						Object v = f.GetValue(o) as Object;
						if(v != null && map.ContainsKey(v)) f.SetValue(o, map[v]);
					}
				}
			}
			if(!Application.loading) clone.awake();
			return map[original];
		}

		//Done at the end of the frame, as in Unity
		public static void Destroy(Object obj){
			destroyed.Add(obj);
		}

		/// <summary>
		/// Unity also accepts a Component here and keeps its GameObject; this stub casts to
		/// GameObject, so a Component throws.
		/// </summary>
		public static void DontDestroyOnLoad(Object target){
			((GameObject) target).kept = true;
		}

		internal Object copy(){
			return (Object) MemberwiseClone();
		}
	}

	public class Component : Object {

		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		/// <summary>
		/// Here a method name that no component has is silently ignored, whereas Unity's
		/// SendMessage with its default options logs an error for a missing receiver.
		/// </summary>
		public void SendMessage(string methodName){
			foreach(Component c in gameObject.components.ToArray()) c.call(methodName);
		}

		internal object call(string methodName){
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m == null ? null : m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}

	public class GameObject : Object {

		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool kept;

		public string tag = "Untagged";

		public Transform transform { get; private set; }

		public GameObject(string name){
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public T GetComponent<T>() where T : Component {
			foreach(Component c in components) if(c is T) return (T) c;
			return null;
		}

		public T AddComponent<T>() where T : Component, new(){
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			if(c is MonoBehaviour b && scene.Contains(this) && !Application.loading) b.awake();
			return c;
		}

		//An object by its name, or by a path of names, "A/B/C"
		public static GameObject Find(string name){
			string[] path = name.Split('/', 2);
			foreach(GameObject g in scene){
				if(g.name != path[0]) continue;
				Transform t = path.Length > 1 ? g.transform.Find(path[1]) : g.transform;
				if(t != null) return t.gameObject;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag){
			return scene.FindAll(g => g.tag == tag).ToArray();
		}

		//Host: takes the object and its children out of the scene, as a prefab that Instantiate copies
		public GameObject prefab(){
			leave();
			return this;
		}

		internal void leave(){
			scene.Remove(this);
			foreach(Transform child in transform) child.gameObject.leave();
		}

		internal void awake(){
			foreach(Component c in components.ToArray()) if(c is MonoBehaviour b) b.awake();
			foreach(Transform child in transform) child.gameObject.awake();
		}

		internal static GameObject clone(GameObject original, Transform parent, Dictionary<Object, Object> map){
			GameObject g = new GameObject(original.name);
			g.tag = original.tag;
			g.transform.attach(parent);
			g.transform.localPosition = original.transform.localPosition;
			g.transform.localRotation = original.transform.localRotation;
			map[original] = g;
			map[original.transform] = g.transform;
			foreach(Component c in original.components){
				if(c is Transform) continue;
				Component copy = (Component) c.copy();
				copy.gameObject = g;
				g.components.Add(copy);
				map[c] = copy;
			}
			foreach(Transform child in original.transform) clone(child.gameObject, g.transform, map);
			return g;
		}
	}

	public class Transform : Component {

		Transform up;
		List<Transform> children = new List<Transform>();
		internal Quaternion localRotation = Quaternion.identity;

		public Vector3 localPosition;

		public Vector3 position {
			get { return up == null ? localPosition : up.position + up.rotation * localPosition; }
			set { localPosition = up == null ? value : Quaternion.Inverse(up.rotation) * (value - up.position); }
		}

		public Quaternion rotation {
			get { return up == null ? localRotation : up.rotation * localRotation; }
			set { localRotation = up == null ? value : Quaternion.Inverse(up.rotation) * value; }
		}

		public Vector3 eulerAngles { set { rotation = Quaternion.Euler(value); } }

		public Vector3 localEulerAngles { set { localRotation = Quaternion.Euler(value); } }

		//Keeps the world position and rotation
		public Transform parent {
			get { return up; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				attach(value);
				position = p;
				rotation = r;
			}
		}

		internal void attach(Transform parent){
			if(up != null) up.children.Remove(this);
			up = parent;
			if(up != null) up.children.Add(this);
		}

		public Transform Find(string name){
			Transform t = this;
			foreach(string part in name.Split('/')){
				t = t.children.Find(c => c.name == part);
				if(t == null) return null;
			}
			return t;
		}

		public void Rotate(Vector3 eulerAngles){
			localRotation = localRotation * Quaternion.Euler(eulerAngles);
		}

		public IEnumerator GetEnumerator(){
			return children.ToArray().GetEnumerator();
		}
	}

	public class MonoBehaviour : Component {

		class Routine {
			public IEnumerator routine;
			public string invoke;
			public double at;
			public float rate;
		}

		List<Routine> routines;
		internal bool awoken, started;

		public void StartCoroutine(string methodName){
			Routine r = new Routine { routine = (IEnumerator) call(methodName) };
			if(step(r)) (routines ??= new List<Routine>()).Add(r);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate){
			(routines ??= new List<Routine>()).Add(new Routine { invoke = methodName, at = Application.time + time, rate = repeatRate });
		}

		public void CancelInvoke(string methodName){
			routines?.RemoveAll(r => r.invoke == methodName);
		}

		internal void awake(){
			if(awoken) return;
			awoken = true;
			call("Awake");
		}

		//The coroutines and invokes that are due
		internal void tick(){
			if(routines == null) return;
			foreach(Routine r in routines.ToArray()){
				if(r.at > Application.time + 1e-6 || !routines.Contains(r)) continue;
				if(r.invoke != null){
					r.at += r.rate;
					call(r.invoke);
				}else if(!step(r)){
					routines.Remove(r);
				}
			}
		}

		bool step(Routine r){
			if(!r.routine.MoveNext()) return false;
			WaitForSeconds wait = r.routine.Current as WaitForSeconds;
			r.at = Application.time + (wait == null ? 0 : wait.seconds);
			return true;
		}
	}
}
