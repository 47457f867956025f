using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The start: builds the scene (Scene.cs) and turns each line of standard input into input for it,
/// printing what the command shows and the host's log lines. The commands are in the README.
/// </summary>
public static class Program
{
	const float FrameTime = 0.02f;
	static readonly StringBuilder output = new StringBuilder();

	static void Main(string[] args)
	{
		Console.Write(Start(args.Length > 0 ? args[0] : null));
		string line;
		while ((line = Console.ReadLine()) != null)
			Console.Write(Run(line));
	}

	/// <summary>Builds the scene on this server data file (or the default one) and runs its first frame.</summary>
	public static string Start(string serverData)
	{
		Engine.Output = line => output.AppendLine(line);
		Scene.Build(serverData);
		Engine.Frame(FrameTime);
		return Take();
	}

	/// <summary>Runs one command and one frame after it, and returns what was printed.</summary>
	public static string Run(string line)
	{
		string[] words = line.Trim().Split(' ', 2);
		try
		{
			Do(words[0], words.Length > 1 ? words[1] : string.Empty);
		}
		catch (Exception e)
		{
			output.AppendLine(e.GetType().Name + ": " + e.Message);
		}
		Engine.Frame(FrameTime);
		return Take();
	}

	static void Do(string command, string rest)
	{
		string[] args = rest.Split(' ', 2);
		string second = args.Length > 1 ? args[1] : string.Empty;
		GameObject target;
		switch (command)
		{
		case "send":
			string[] message = second.Split(' ', 2);
			if (message.Length > 1)
				Find(args[0]).SendMessage(message[0], message[1]);
			else
				Find(args[0]).SendMessage(message[0]);
			break;
		case "click":
			if ((target = Tappable(rest)) != null)
				target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			break;
		case "type":
			if ((target = Tappable(args[0])) != null)
				target.GetComponent<UIInput>().value = second;
			break;
		case "pick":
			if ((target = Tappable(args[0])) != null)
				target.GetComponent<UIPopupList>().value = second;
			break;
		case "wait":
			for (int i = (int)Math.Round(double.Parse(rest, CultureInfo.InvariantCulture) / FrameTime); i > 0; i--)
				Engine.Frame(FrameTime);
			break;
		case "show":
			Show(Find(rest).transform, 0);
			break;
		case "gui":
			Print(Engine.Gui(rest.Length > 0 ? rest : null));
			break;
		case "gizmos":
			Print(Engine.DrawGizmos());
			break;
		case "player":
			output.AppendLine(JsonConvert.SerializeObject(MainPlayer.mainPlayer, Formatting.Indented));
			break;
		case "pref":
			PlayerPrefs.SetString(args[0], second);
			break;
		default:
			output.AppendLine("unknown command: " + command);
			break;
		}
	}

	/// <summary>A name, or names joined by '/': the first is found anywhere in the scene, the rest among
	/// children, and NAME#N picks the N-th of that name.</summary>
	public static GameObject Find(string path)
	{
		IEnumerable<Transform> pool = Engine.Roots.SelectMany(root => All(root.transform));
		Transform found = null;
		foreach (string part in path.Split('/'))
		{
			string[] name = part.Split('#');
			found = pool.Where(t => t.name == name[0]).Skip(name.Length > 1 ? int.Parse(name[1]) - 1 : 0).FirstOrDefault();
			if (found == null)
				throw new ArgumentException("no object " + path);
			pool = Children(found);
		}
		return found.gameObject;
	}

	// A tap is refused when the object is inactive in the hierarchy or its button or collider is disabled.
	static GameObject Tappable(string path)
	{
		GameObject target = Find(path);
		UIButton button = target.GetComponent<UIButton>();
		BoxCollider collider = target.GetComponent<BoxCollider>();
		if (target.activeInHierarchy && (button == null || button.isEnabled) && (collider == null || collider.enabled))
			return target;
		output.AppendLine("refused: " + path);
		return null;
	}

	static void Show(Transform transform, int depth)
	{
		GameObject shown = transform.gameObject;
		StringBuilder line = new StringBuilder(new string(' ', depth * 2) + transform.name);
		if (!shown.activeSelf)
			line.Append(" (inactive)");
		if (shown.GetComponent<UILabel>() is UILabel label)
			line.Append(" \"" + label.text.Replace("\n", "\\n") + "\"");
		if (shown.GetComponent<UIInput>() is UIInput input)
			line.Append(" input=\"" + input.value + "\"");
		if (shown.GetComponent<UISlider>() is UISlider slider)
			line.Append(" value=" + slider.value.ToString("0.###", CultureInfo.InvariantCulture));
		if (shown.GetComponent<UISprite>() is UISprite sprite)
			line.Append(" sprite=" + sprite.spriteName);
		if (shown.GetComponent<UIButton>() is UIButton { isEnabled: false })
			line.Append(" (disabled)");
		if (shown.GetComponent<BoxCollider>() is BoxCollider { enabled: false })
			line.Append(" (collider off)");
		if (shown.GetComponent<Renderer>() is Renderer renderer)
			line.Append((renderer.enabled ? " shown" : " hidden") + " at " + transform.position);
		else if (transform.localPosition != Vector3.zero)
			line.Append(" at " + transform.localPosition);
		output.AppendLine(line.ToString());
		foreach (Transform child in Children(transform))
			Show(child, depth + 1);
	}

	internal static IEnumerable<Transform> Children(Transform transform) => Enumerable.Range(0, transform.childCount).Select(transform.GetChild);

	static IEnumerable<Transform> All(Transform transform) => new[] { transform }.Concat(Children(transform).SelectMany(All));

	static void Print(List<string> lines) => lines.ForEach(line => output.AppendLine(line));

	static string Take()
	{
		string text = output.ToString();
		output.Clear();
		return text;
	}
}
