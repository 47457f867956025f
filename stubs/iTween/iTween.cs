// Stand-in for the iTween plug-in: a small working replacement with only the members the game calls.
// MoveTo moves at a fixed speed and sends oncomplete on arrival; ValueTo sends onupdate every frame
// and ends on its target value; DrawLine and DrawPath draw gizmo lines.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Hashtable args;
	bool move;
	float elapsed;

	// Keys are read without regard to case, so "onUpdate" and "onupdate" are the same.
	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i < args.Length - 1; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, true);

	public static void ValueTo(GameObject target, Hashtable args) => Launch(target, args, false);

	static void Launch(GameObject target, Hashtable args, bool move)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.move = move;
	}

	void Update()
	{
		if (move)
		{
			Vector3 goal = ((Transform)args["position"]).position;
			transform.position = Vector3.MoveTowards(transform.position, goal, Convert.ToSingle(args["speed"]) * Time.deltaTime);
			if (transform.position == goal)
				Finish();
			return;
		}
		elapsed += Time.deltaTime;
		float from = Convert.ToSingle(args["from"]), to = Convert.ToSingle(args["to"]);
		float done = Math.Min(1, elapsed / Convert.ToSingle(args["time"]));
		gameObject.SendMessage((string)args["onupdate"], from + (to - from) * done, SendMessageOptions.DontRequireReceiver);
		if (done >= 1)
			Finish();
	}

	void Finish()
	{
		Destroy(this);
		if (args["oncomplete"] is string method)
			gameObject.SendMessage(method, SendMessageOptions.DontRequireReceiver);
	}

	public static void DrawLine(Transform[] line, Color color)
	{
		Gizmos.color = color;
		for (int i = 0; i < line.Length - 1; i++)
			Gizmos.DrawLine(line[i].position, line[i + 1].position);
	}

	// A Catmull-Rom curve through the points, drawn as short lines.
	public static void DrawPath(Transform[] path, Color color)
	{
		const int steps = 10;
		Gizmos.color = color;
		Vector3 Point(int i) => path[Math.Max(0, Math.Min(path.Length - 1, i))].position;
		for (int i = 0; i < path.Length - 1; i++)
		{
			Vector3 p0 = Point(i - 1), p1 = Point(i), p2 = Point(i + 1), p3 = Point(i + 2), previous = p1;
			for (int s = 1; s <= steps; s++)
			{
				float t = (float)s / steps;
				Vector3 next = 0.5f * (2 * p1 + (p2 - p0) * t + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (t * t) + (3 * p1 - p0 - 3 * p2 + p3) * (t * t * t));
				Gizmos.DrawLine(previous, next);
				previous = next;
			}
		}
	}
}
