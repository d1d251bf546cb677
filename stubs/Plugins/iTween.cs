// Small replacement for the iTween plug-in, written from the game's calls (not from the original source).
using UnityEngine;
using System.Collections;

// Each call adds one iTween component to the target; it runs its tween in Update and then removes itself.
// Eases ("easeType") are accepted but every tween runs linearly.
public class iTween : MonoBehaviour {
	enum Kind { Move, Scale, ShakeScale, ShakePosition }

	Kind kind;
	Hashtable args;
	GameObject target;      // the tweened object
	float time = 1f;        // duration in seconds
	float delay;            // seconds before the tween starts
	float speed;            // units per second; when > 0 it decides the time
	float firstTime = -1f;  // Time.time of the first Update
	bool started;
	bool hasFrom;           // From variants: the start value was fixed in the call
	bool hasTo;             // ScaleTo: the end value was fixed in the call
	Vector3 from, to;       // start and end values
	Vector3 original;       // shakes: value restored at the end
	Vector3 amount;         // shakes: largest jitter per axis
	Vector3[] path;         // MoveTo with "path"

	// Builds a key/value table; keys compare without case.
	public static Hashtable Hash(params object[] args){
		Hashtable h = new Hashtable(System.StringComparer.OrdinalIgnoreCase);
		for(int i = 0; i + 1 < args.Length; i += 2){
			h[args[i]] = args[i + 1];
		}
		return h;
	}

	// Moves the world position to "x"/"y", or along "path".
	public static void MoveTo(GameObject target, Hashtable args){
		iTween t = Launch(target, args, Kind.Move);
		if(args.Contains("path")){
			Vector3[] p = args["path"] as Vector3[];
			if(p != null && p.Length > 0) t.path = p;
		}
	}

	// Puts the object at "x"/"y" now, then moves it back to where it was.
	public static void MoveFrom(GameObject target, Hashtable args){
		iTween t = Launch(target, args, Kind.Move);
		t.to = target.transform.position;
		t.from = WithAxes(t.to, args);
		t.hasFrom = true;
		target.transform.position = t.from;
	}

	// Scales the localScale to "scale".
	public static void ScaleTo(GameObject target, Hashtable args){
		iTween t = Launch(target, args, Kind.Scale);
		t.to = (Vector3)args["scale"];
		t.hasTo = true;
	}

	// Sets the localScale to "scale" now, then scales it back to what it was.
	public static void ScaleFrom(GameObject target, Hashtable args){
		iTween t = Launch(target, args, Kind.Scale);
		t.to = target.transform.localScale;
		t.from = (Vector3)args["scale"];
		t.hasFrom = true;
		t.hasTo = true;
		target.transform.localScale = t.from;
	}

	// Jitters the localScale by up to "amount", then restores it.
	public static void ShakeScale(GameObject target, Hashtable args){
		iTween t = Launch(target, args, Kind.ShakeScale);
		t.amount = (Vector3)args["amount"];
	}

	// Jitters the position by up to "amount", then restores it.
	public static void ShakePosition(GameObject target, Hashtable args){
		iTween t = Launch(target, args, Kind.ShakePosition);
		t.amount = (Vector3)args["amount"];
	}

	// Adds the component and reads the shared keys.
	static iTween Launch(GameObject target, Hashtable args, Kind kind){
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = args;
		t.target = target;
		if(args.Contains("time")) t.time = System.Convert.ToSingle(args["time"]);
		if(args.Contains("delay")) t.delay = System.Convert.ToSingle(args["delay"]);
		if(args.Contains("speed")) t.speed = System.Convert.ToSingle(args["speed"]);
		return t;
	}

	// v with "x" and/or "y" replaced by the given values.
	static Vector3 WithAxes(Vector3 v, Hashtable args){
		float x = args.Contains("x") ? System.Convert.ToSingle(args["x"]) : v.x;
		float y = args.Contains("y") ? System.Convert.ToSingle(args["y"]) : v.y;
		return new Vector3(x, y, v.z);
	}

	void Update(){
		if(target == null) return;
		if(firstTime < 0f) firstTime = Time.time;
		float elapsed = Time.time - firstTime;
		if(elapsed < delay) return;
		if(!started) Begin();
		float t = time > 0f ? Mathf.Clamp01((elapsed - delay) / time) : 1f;
		Apply(t);
		if(t >= 1f){
			Destroy(this);
			Send("oncomplete");
		}
	}

	// Runs once after the delay: reads start values and fires onstart.
	void Begin(){
		started = true;
		Transform tr = target.transform;
		switch(kind){
		case Kind.Move:
			if(path == null && !hasFrom){
				from = tr.position;
				to = WithAxes(from, args);
			}
			break;
		case Kind.Scale:
			if(!hasFrom) from = tr.localScale;
			if(!hasTo) to = from;
			break;
		case Kind.ShakeScale:
			original = tr.localScale;
			break;
		case Kind.ShakePosition:
			original = tr.position;
			break;
		}
		if(speed > 0f) time = Length() / speed;
		Send("onstart");
	}

	// Sets the value for progress t (0..1); t = 1 gives the exact end value.
	void Apply(float t){
		Transform tr = target.transform;
		switch(kind){
		case Kind.Move:
			tr.position = path != null ? OnPath(t) : Lerp(from, to, t);
			break;
		case Kind.Scale:
			tr.localScale = Lerp(from, to, t);
			break;
		case Kind.ShakeScale:
			tr.localScale = t >= 1f ? original : original + Jitter(1f - t);
			break;
		case Kind.ShakePosition:
			tr.position = t >= 1f ? original : original + Jitter(1f - t);
			break;
		}
	}

	static Vector3 Lerp(Vector3 a, Vector3 b, float t){
		return t >= 1f ? b : Vector3.Lerp(a, b, t);
	}

	// Random offset of up to amount, scaled by k (decays to 0).
	Vector3 Jitter(float k){
		return new Vector3(Random.Range(-amount.x, amount.x), Random.Range(-amount.y, amount.y), Random.Range(-amount.z, amount.z)) * k;
	}

	// Distance travelled: the whole path, or start to end.
	float Length(){
		if(path == null) return Vector3.Distance(from, to);
		float len = 0f;
		for(int i = 0; i + 1 < path.Length; i++) len += Vector3.Distance(path[i], path[i + 1]);
		return len;
	}

	// Point at fraction t of the path's length, from its first point.
	Vector3 OnPath(float t){
		Vector3 last = path[path.Length - 1];
		if(t >= 1f) return last;
		float d = t * Length();
		for(int i = 0; i + 1 < path.Length; i++){
			float seg = Vector3.Distance(path[i], path[i + 1]);
			if(d <= seg && seg > 0f) return Vector3.Lerp(path[i], path[i + 1], d / seg);
			d -= seg;
		}
		return last;
	}

	// Sends key's method to key+"target" (default: the tweened object), with key+"params" if given.
	void Send(string key){
		if(!args.Contains(key)) return;
		string method = args[key] as string;
		GameObject dest = args.Contains(key + "target") ? args[key + "target"] as GameObject : target;
		if(method == null || dest == null) return;
		if(args.Contains(key + "params")) dest.SendMessage(method, args[key + "params"]);
		else dest.SendMessage(method);
	}
}
