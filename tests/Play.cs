using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The scene and the game's static state are shared, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example's scene as the program does, on a temporary copy of the server data.</summary>
public abstract class Play : IDisposable
{
	protected readonly string serverData = Path.GetTempFileName();

	protected Play() => File.Copy(Path.Combine(AppContext.BaseDirectory, "GameServer", "Server.json"), serverData, true);

	protected string Start(Action<JObject> edit = null)
	{
		if (edit != null)
			Edit(edit);
		return Program.Start(serverData);
	}

	protected static string Run(params string[] lines) => string.Concat(lines.Select(Program.Run));

	protected JObject Data => JObject.Parse(File.ReadAllText(serverData));

	protected void Edit(Action<JObject> edit)
	{
		JObject data = Data;
		edit(data);
		File.WriteAllText(serverData, data.ToString());
	}

	protected static T Get<T>(string path) where T : class => Program.Find(path).GetComponent<T>();

	protected static string Text(string path) => Get<UILabel>(path).text;

	protected static bool Active(string path) => Program.Find(path).activeInHierarchy;

	protected static string[] Children(string path)
	{
		Transform parent = Program.Find(path).transform;
		return Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i).name).ToArray();
	}

	public void Dispose() => File.Delete(serverData);
}
