// Shared set-up: each test gets its own data folder and a fresh player started at the title screen.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly string DataDir;

	protected GameTest ()
	{
		DataDir = Path.Combine(Path.GetTempPath(), "mvz-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(DataDir);
		Engine.Reset();
		Database.Delete();
		Application.persistentDataPath = DataDir;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		June.Payments.PurchaseManager.Instance.SucceedPurchases = false;
		FlurryAndroid.Events.Clear();
	}

	/// <summary>Starts the game from its title screen and waits until the database is ready.</summary>
	protected void StartGame ()
	{
		Host.Start();
		Run("wait 3");
	}

	protected string Run (params string[] commands)
	{
		return string.Join("\n", commands.Select(Host.Execute).Where(s => s.Length > 0));
	}

	protected string Look () { return Host.Look(); }

	protected static GameObject Active (string name) { return Engine.FindActive(name); }

	protected static string LabelText (string name) { return Active(name).GetComponent<UILabel>().text; }
	protected static float Slider (string name) { return Active(name).GetComponent<UISlider>().sliderValue; }

	public void Dispose ()
	{
		string[] errors = Engine.Errors.ToArray();
		Engine.Reset();
		Database.Delete();
		try { Directory.Delete(DataDir, true); } catch (IOException) { }
		Assert.Empty(errors);
	}
}
