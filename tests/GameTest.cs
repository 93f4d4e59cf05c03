// Each test starts from a fresh engine and a fresh game: Host.Reset, the game's static state put back,
// and a temp folder as working directory holding a copy of Assets (so the level tools never write the
// shipped data) and the persistent data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected const float Dt = 1f / 30f;
	protected readonly string dir, persistent;
	readonly string oldDir;
	readonly TextWriter oldError;
	readonly StringWriter errors = new StringWriter();
	static Dictionary<FieldInfo, object> initialStatics;

	protected GameTest()
	{
		oldDir = Directory.GetCurrentDirectory();
		dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		persistent = Path.Combine(dir, "persistent");
		Directory.CreateDirectory(persistent);
		Copy(Path.Combine(AppContext.BaseDirectory, "Assets"), Path.Combine(dir, "Assets"));
		Directory.SetCurrentDirectory(dir);
		Debug.Quiet = true;
		oldError = Console.Error;
		Console.SetError(errors);
		Host.Reset();
		ResetStatics();
		Host.SetPersistentDataPath(persistent);
	}

	public void Dispose()
	{
		Host.Reset();
		Console.SetError(oldError);
		Directory.SetCurrentDirectory(oldDir);
		try { Directory.Delete(dir, true); } catch (IOException) { }
	}

	// What the engine printed as exceptions thrown by the game's messages, coroutines and invokes.
	protected string Errors { get { return errors.ToString(); } }

	static void Copy(string from, string to)
	{
		Directory.CreateDirectory(to);
		foreach (string file in Directory.GetFiles(from))
			File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
		foreach (string sub in Directory.GetDirectories(from))
			Copy(sub, Path.Combine(to, Path.GetFileName(sub)));
	}

	// The game's singletons and flags live in statics, which Unity would start fresh in a new process.
	static void ResetStatics()
	{
		if (initialStatics == null) {
			initialStatics = new Dictionary<FieldInfo, object>();
			foreach (Type t in typeof(GameManager).Assembly.GetTypes()) {
				if (t.ContainsGenericParameters)
					continue;
				RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly)
						initialStatics[f] = f.GetValue(null);
			}
		}
		foreach (KeyValuePair<FieldInfo, object> f in initialStatics) {
			f.Key.SetValue(null, f.Value);
			if (f.Value != null && f.Value.GetType().IsGenericType && f.Value is IList)
				((IList)f.Value).Clear();
			else if (f.Value is IDictionary)
				((IDictionary)f.Value).Clear();
		}
		typeof(AlertDialogFacade).GetProperty("OpenDialog").SetValue(null, null);
		InAppPurchaseFacade.Instance.SetAnswersPaidForTest(false);
		GoogleAnalyticsFacade.events.Clear();
	}

	// ---- the host's part, as the example does it ----

	// Scene 0 loads, the loader brings in the level and the game, and the main menu is up.
	protected void StartGame()
	{
		Scene.Setup(persistent);
		Host.LoadScene(0);
		for (int i = 0; i < 300 && !Ready(); i++)
			Host.Frame(Dt);
		Assert.True(Ready(), "the game did not reach the main menu");
		// the popup schedules come from the network, which fails here (in real time): wait for them
		WaitForTheNetwork(() => SubscriptionMetaSystem.Instance.GameIncrement != null
			&& RatingDialogMetaSystem.Instance.GameIncrement != null && RevMobMetaSystem.Instance.GameIncrement != null);
		Host.Frames(30, Dt);
	}

	// Runs frames, in real time, until what waits on a (failing) web request is done, for at most 6 s.
	protected static void WaitForTheNetwork(Func<bool> done)
	{
		for (int i = 0; i < 600 && !done(); i++) {
			System.Threading.Thread.Sleep(10);
			Host.Frame(Dt);
		}
	}

	static bool Ready()
	{
		GameObject spawner = GameObject.Find("LevelSpawner");
		return GameManager.instance != null && GameManager.instance.mainMenu.active
			&& spawner != null && spawner.GetComponent<LevelManager>().levelList != null;
	}

	protected static GameManager Game { get { return GameManager.instance; } }

	// Taps the active button or toggle named so (a path "Parent/Child" works too), as the example's "tap".
	protected static void Tap(string name)
	{
		string said = Program.Tap(name);
		Assert.True(said == "" || said.EndsWith(" is disabled"), said);
	}

	protected static GameObject Under(GameObject root, string name)
	{
		foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
			if (t.name == name)
				return t.gameObject;
		throw new Exception(name + " not found under " + root.name);
	}

	// Answers the open dialog with its first, second or third button (0, 1, 2).
	protected static void Answer(int button)
	{
		Assert.NotNull(AlertDialogFacade.OpenDialog);
		AlertDialogFacade.Answer(button);
		Host.Frame(Dt);
	}

	// Tap the centred (owned) car of the roulette and wait for the intro camera: the car drives.
	protected void Play()
	{
		Tap(Get<int>(Game.rouletteControl, "currentCar").ToString());
		Host.Frames(60, Dt);
		Assert.Equal(GameManager.GameState.Playing, Game.gameState);
	}

	// The car drives into the kill box of a bridge level.
	protected static void Die()
	{
		GameObject box = EditorObjectPool.GetObjectForType("KillBox", false, false);
		box.transform.position = Game.playerCarTransform.position;
		Host.Frame(Dt);
		Host.TriggerEnter(Game.playerCar, box);
		Host.Frame(Dt);
	}

	// A pooled road object of that prefab, placed at the car.
	protected static GameObject RoadObject(string prefab)
	{
		GameObject go = EditorObjectPool.GetObjectForType(prefab, false, false);
		go.transform.position = Game.playerCarTransform.position + new Vector3(0f, 0f, 2f);
		Host.Frame(Dt);
		return go;
	}

	// The car's colliders (its root and its body) touch the object's trigger, as the example's "contact".
	protected static void Contact(GameObject go)
	{
		Program.Contact(Game.playerCar, go, true);
		Host.Frame(Dt);
	}

	// The car runs into the object: the contact is reported, then the impact takes the car's speed.
	protected static void Hit(GameObject go)
	{
		Program.Hit("hit", Game.playerCar, go, -1f);
		Host.Frame(Dt);
	}

	// Past the subscription offer (shown after the first two game overs), until the game-over menu's
	// count-down has ended and its buttons work again.
	protected static void WaitForGameOverMenu()
	{
		for (int i = 0; i < 60 && Game.gameState != GameManager.GameState.Subscription && !Game.gameOverMenu.active; i++)
			Host.Frame(Dt);
		if (Game.gameState == GameManager.GameState.Subscription) {
			Host.Frames(5, Dt);
			Tap("Close Offer");
		}
		for (int i = 0; i < 600 && !(Game.gameOverMenu.active && Under(Game.gameOverMenu, "Play Again").GetComponent<UIButton>().controlIsEnabled); i++)
			Host.Frame(Dt);
	}

	protected static PlayerProfile Profile { get { return PlayerProfile.Instance; } }

	protected static int ChildCount(GameObject go)
	{
		int n = 0;
		foreach (Transform t in go.transform)
			n++;
		return n;
	}

	// A field the game keeps internal or private.
	protected static T Get<T>(object target, string field)
	{
		Type type = target as Type ?? target.GetType();
		for (; type != null; type = type.BaseType) {
			FieldInfo f = type.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			if (f != null)
				return (T)f.GetValue(target is Type ? null : target);
		}
		throw new Exception("no field " + field);
	}
}
