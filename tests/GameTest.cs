using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the start's scene in a new save folder and drives it with the start's commands.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly string save = Directory.CreateTempSubdirectory().FullName;
	protected readonly StringWriter output = new StringWriter();
	protected Host host;

	protected GameTest() => Console.SetOut(output);

	protected Controller C => host.scene.controller;
	protected CharacterInfo[] Characters => Util.FindComponentWithTag<CharacterList>(CharacterList.TAG).list;
	protected string Screen => host.Screen();

	/// <summary>A new host on the same save folder; start runs the splash through.</summary>
	protected void Load(bool start = true)
	{
		host = new Host(save);
		if (start)
			host.Start();
	}

	protected void Do(params string[] commands)
	{
		foreach (string command in commands)
			host.Do(command);
	}

	/// <summary>Taps off the title, then jumps and lands the given number of times.</summary>
	protected void Play(int landings)
	{
		Do("tap");
		for (int i = 0; i < landings; i++)
			Do("tap", "land");
	}

	protected static GameObject[] Lanes() =>
		GameObject.FindGameObjectsWithTag(Spwaner.TAG).OrderBy(l => -l.transform.position.x).ToArray();

	/// <summary>The active items on a lane: its platforms, and its rocks, which sit half a unit off.</summary>
	protected static GameObject[] LaneItems(GameObject lane) =>
		GameObject.FindGameObjectsWithTag(Item.TAG)
			.Where(o => Math.Abs(o.transform.position.x - lane.transform.position.x) <= 0.5f).ToArray();

	public void Dispose()
	{
		Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
		Directory.Delete(save, true);
	}
}
