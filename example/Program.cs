// The host's part: starts the game as Unity would (scene 0), then reads host events from standard
// input, one a line, and after each prints what a player would see.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Runs a text-driven session of the game: Main prepares a persistent-data folder, loads scene 0,
/// then reads one command per line from standard input, hands it to Command, prints any reply and
/// calls Show to print the player's view. Commands name objects by name or by a slash path. Named
/// and Matches search the scene roots, the ObjectPool object and the player cars, and Find picks
/// the nearest match relative to the car. Contact and Hit turn those objects into collider objects
/// through Colliders before passing trigger or collision events to Host. Show clears
/// AudioSource.started each time, so its sound line lists only the sounds started since the
/// previous screen.
/// </summary>
public static class Program
{
	/// <summary>
	/// One frame's length in seconds, used by run and by the single frame stepped after key and
	/// answer.
	/// </summary>
	const float FrameTime = 1f / 30f;

	const string Help = @"commands:
  run N | run Ns     N frames of 1/30 s, or N seconds
  tap NAME           tap the button or toggle NAME (a name, or a path ""Parent/Child""; a car of the roulette is its number)
  scroll I           the car roulette snaps to item I
  touch N            N fingers on the screen (Input.touchCount)
  tilt X Y Z         the device's acceleration (steers)
  orient O           the device's orientation (Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight)
  key Escape         the back key
  hold B / release B hold or let go of an input button (Fire1 = nitro, Jump = brake)
  contact A B        trigger contact between A and B (leave A B: they part)
  hit A B [SPEED]    collision of A and B (the car loses SPEED, default all of it); stay A B, exit A B
  ramp [VY]          the car runs up a ramp and is thrown up at VY (default 12)
  answer 1|2|3       answer the open dialog with its first, second or third button
  pause / resume     the application is paused / resumed
  show               print the screen again
  tool ...           the level tools' menu (tool help)
  motion             the menus' motion and layout: positions, rotations, fog, FPS, shadows
  achieve NAME N ... an achievement manager's calls: Update<NAME>(N) (or N calls), CheckAchievements, WriteManagerToDisk
  mesh X,Y,Z[,SX,SY,SZ[,RX,RY,RZ]] ...  combine unit quads placed so (MeshData.CombineMeshes)
  quit
names: car = the player car's body, shave = its close-call trigger; a road object by its name (the nearest to the car)";

	public static void Main(string[] args)
	{
		// The folder is created under the working directory before Scene.Setup receives its path,
		// so every run from the same directory gets the same path.
		string persistent = Path.Combine(Directory.GetCurrentDirectory(), ".persistent");
		Directory.CreateDirectory(persistent);
		Scene.Setup(persistent);
		Host.LoadScene(0);
		Console.WriteLine("Type help for the commands.");
		string line;
		// Ends on end of input or once a quit is requested; the read in the condition happens only
		// when no quit is pending.
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null) {
			line = line.Trim();
			// Blank lines and lines starting with # are skipped with no echo and no screen
			// refresh, so command scripts can carry notes.
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			Console.WriteLine("> " + line);
			string said;
			try {
				// Empty entries are dropped, so repeated spaces make no empty words, and a
				// nonblank line always gives Command at least one word.
				said = Command(line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
			} catch (Exception e) {
				// Any exception, such as a missing argument or a name that matches nothing,
				// becomes an error line, and the loop carries on to show the screen.
				said = "error: " + e.Message;
			}
			// Null from Command means quit; an empty string means nothing to say, but the screen
			// is still shown.
			if (said == null)
				break;
			if (said.Length > 0)
				Console.WriteLine(said);
			if (Host.QuitRequested)
				break;
			Show();
		}
		// Input ran out without a quit request, so the quit is requested here; a quit already
		// requested is not repeated.
		if (!Host.QuitRequested)
			Application.Quit();
		Console.WriteLine("bye");
	}

	// Does one host event; returns what to say (null: quit).
	static string Command(string[] w)
	{
		// Everything after the command word is rejoined with single spaces, so names containing
		// spaces reach Tap intact.
		string rest = string.Join(" ", w.Skip(1));
		switch (w[0]) {
		case "help":
			return Help;
		case "run":
			// N frames, or N seconds as "Ns"
			Host.Frames(w.Length < 2 ? 1 : w[1].EndsWith("s") ? (int)(float.Parse(w[1].TrimEnd('s')) / FrameTime) : int.Parse(w[1]), FrameTime);
			return "";
		case "tap":
			return Tap(rest);
		case "scroll":
			GameManager.instance.rouletteControl.list.ScrollToItem(int.Parse(w[1]), 0f);
			return "";
		case "touch":
			Input.touchCount = int.Parse(w[1]);
			return "";
		case "orient":
			Input.deviceOrientation = (DeviceOrientation)Enum.Parse(typeof(DeviceOrientation), w[1]);
			return "";
		case "tilt":
			Input.acceleration = new Vector3(float.Parse(w[1]), float.Parse(w[2]), float.Parse(w[3]));
			return "";
		case "key":
			Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
			// One frame is stepped after the key press, so the press is followed by a frame before
			// the screen is printed.
			Host.Frame(FrameTime);
			return "";
		case "hold":
		case "release":
			Host.SetButton(w[1], w[0] == "hold");
			return "";
		case "contact":
		case "leave":
			Contact(Find(w[1], true), Find(w[2], true), w[0] == "contact");
			return "";
		case "hit":
		case "stay":
		case "exit":
			// Without a fourth word the speed is -1, which Hit reads as all of the car's forward
			// speed.
			Hit(w[0], Find(w[1], true), Find(w[2], true), w.Length > 3 ? float.Parse(w[3]) : -1f);
			return "";
		case "ramp":
			Ramp(w.Length > 1 ? float.Parse(w[1]) : 12f);
			return "";
		case "answer":
			if (AlertDialogFacade.OpenDialog == null)
				return "no dialog is open";
			// Buttons are shown numbered from 1, so the typed number is shifted to a zero-based
			// index.
			AlertDialogFacade.Answer(int.Parse(w[1]) - 1);
			Host.Frame(FrameTime);
			return "";
		case "pause":
		case "resume":
			Host.ApplicationPause(w[0] == "pause");
			return "";
		case "show":
			return "";
		case "tool":
			return Road.Tool(w.Skip(1).ToArray());
		case "motion":
			return Motion();
		case "achieve":
			return Achieve(w);
		case "mesh":
			return CombineQuads(w);
		case "quit":
			Application.Quit();
			// Returning null makes Main leave its loop without showing the screen.
			return null;
		}
		return "unknown command (help lists them)";
	}

	// ---- finding what the player names ----

	// Every object the host can name: the scenes' roots, the pool and the player cars.
	static IEnumerable<GameObject> Named(string name)
	{
		// A copy, so the pool and the cars can be added without changing Build.roots.
		List<GameObject> trees = new List<GameObject>(Build.roots);
		GameObject pool = GameObject.Find("ObjectPool");
		if (pool != null)
			trees.Add(pool);
		if (GameManager.instance != null && GameManager.instance.playerCars != null)
			trees.AddRange(GameManager.instance.playerCars);
		string[] path = name.Split('/');
		foreach (GameObject tree in trees) {
			if (tree == null)
				continue;
			foreach (Transform t in tree.GetComponentsInChildren<Transform>()) {
				if (!t.gameObject.active || !Matches(t, path))
					continue;
				yield return t.gameObject;
			}
		}
	}

	static bool Matches(Transform t, string[] path)
	{
		// Compares the path's last segment with t, the one before it with t's parent, and so on
		// upward; "Bar Top/Title" matches any Title whose parent is Bar Top, wherever Bar Top
		// sits, and the match fails if the parents run out first.
		for (int i = path.Length - 1; i >= 0; i--, t = t.parent)
			if (t == null || t.name != path[i])
				return false;
		return true;
	}

	// The nearest object so named, those ahead of the car first (a pick-up just taken rides along with the
	// car); for a contact, only one that has a collider.
	static GameObject Find(string name, bool solid = false)
	{
		GameManager game = GameManager.instance;
		if (name == "car" || name == "shave") {
			if (game == null || !game.playerCarWasSet)
				throw new Exception("no player car yet");
			// These two names bypass the search; the close-call trigger is the CloseCallTrigger
			// child of the player car.
			return name == "car" ? game.playerCar : game.playerCar.transform.Find("CloseCallTrigger").gameObject;
		}
		GameObject found = null;
		float best = float.MaxValue;
		// With no player car set, distances are measured from z 0.
		float carZ = game != null && game.playerCarWasSet ? game.playerCarTransform.position.z : 0f;
		foreach (GameObject go in Named(name)) {
			if (solid && go.GetComponentInChildren<Collider>() == null)
				continue;
			float dz = go.transform.position.z - carZ;
			// Objects more than 0.01 ahead rank by their distance, and all others rank after them,
			// nearest behind first. With the car at z 10, a match at z 30 scores 20, one at z 10
			// scores 100000 and one at z 5 scores 100005, so z 30 wins.
			float distance = dz > 0.01f ? dz : 100000f - dz;
			if (distance < best) {
				best = distance;
				found = go;
			}
		}
		if (found == null)
			throw new Exception("nothing visible is named " + name);
		return found;
	}

	public static string Tap(string name)
	{
		GameObject go = null;
		// A named object that is itself a button or toggle wins, taken as the first found in
		// search order rather than the nearest.
		foreach (GameObject candidate in Named(name))
			if (candidate.GetComponent<UIButton>() != null || candidate.GetComponent<UIStateToggleBtn>() != null) {
				go = candidate;
				break;
			}
		if (go == null) {
			// a roulette car, a shop item: its own button
			UIButton inner = Find(name).GetComponentInChildren<UIButton>();
			if (inner == null)
				return "nothing to tap named " + name;
			go = inner.gameObject;
		}
		UIStateToggleBtn toggle = go.GetComponent<UIStateToggleBtn>();
		// Toggles are tapped without an enabled check; plain buttons are refused while
		// controlIsEnabled is false.
		if (toggle != null) {
			toggle.Tap();
			return "";
		}
		UIButton button = go.GetComponent<UIButton>();
		if (!button.controlIsEnabled)
			return name + " is disabled";
		button.Tap();
		return "";
	}

	// A trigger contact begins or ends; the car's colliders are its body (the pick-ups check the collider's
	// parent is "Player Car") and its root.
	public static void Contact(GameObject first, GameObject second, bool enter)
	{
		// Every collider object on one side is paired with every one on the other, so the player
		// car against a pick-up sends two events, one from the car's root and one from CarBody.
		foreach (GameObject x in Colliders(first))
			foreach (GameObject y in Colliders(second)) {
				if (enter)
					Host.TriggerEnter(x, y);
				else
					Host.TriggerExit(x, y);
			}
	}

	static List<GameObject> Colliders(GameObject go)
	{
		List<GameObject> list = new List<GameObject>();
		// The player car yields its root first, then CarBody; Hit uses only the first entry, so
		// its collision messages come from the root.
		if (GameManager.instance != null && go == GameManager.instance.playerCar) {
			list.Add(go);
			list.Add(go.transform.Find("CarBody").gameObject);
			return list;
		}
		// Other objects use their own collider, else the first collider in their subtree, else the
		// object itself.
		if (go.collider != null)
			list.Add(go);
		else {
			Collider inner = go.GetComponentInChildren<Collider>();
			list.Add(inner != null ? inner.gameObject : go);
		}
		return list;
	}

	// The car runs up a ramp and is thrown up at vy.
	public static void Ramp(float vy)
	{
		GameObject car = GameManager.instance.playerCar;
		car.rigidbody.velocity += Vector3.up * vy;
		car.transform.position += Vector3.up * 0.5f;
	}

	// A collision ("hit", "stay" or "exit"): both sides get the message, then on a hit the car is slowed by
	// the impact (the physics' part): by speed, or all of it when speed is negative.
	public static void Hit(string how, GameObject first, GameObject second, float speed)
	{
		GameObject car = GameManager.instance.playerCarWasSet ? GameManager.instance.playerCar : null;
		// Only a hit involving the player car slows it; stay and exit never change its velocity.
		bool slowsCar = how == "hit" && car != null && (first == car || second == car);
		float loss = 0f;
		if (slowsCar) {
			float vz = car.rigidbody.velocity.z;
			// With the car at vz 20, a speed of 5 gives a loss of 5, a speed of 30 is capped at
			// 20, and a negative speed takes all 20.
			loss = speed < 0f ? vz : Mathf.Min(speed, vz);
			speed = loss;
		}
		// In collisions that don't slow the car, a negative speed is sent as 0 and any other speed
		// is sent unchanged.
		Vector3 relative = new Vector3(0f, 0f, speed < 0f ? 0f : speed);
		first = Colliders(first)[0];
		second = Colliders(second)[0];
		// The messages go out before the car is slowed, so their receivers see the velocity from
		// before the impact.
		if (how == "hit")
			Host.CollisionEnter(first, second, relative);
		else if (how == "stay")
			Host.CollisionStay(first, second, relative);
		else
			Host.CollisionExit(first, second, relative);
		if (slowsCar)
			car.rigidbody.velocity -= new Vector3(0f, 0f, loss);
	}

	// ---- what the player sees ----

	static readonly string[] Menus = { "Main Menu", "Garage Menu", "Game Over Menu", "Credits", "Subscription" };

	static void Show()
	{
		GameManager game = GameManager.instance;
		if (game == null) {
			Console.WriteLine("  [loading] t=" + Time.time.ToString("0.0") + "s");
			return;
		}
		PlayerProfile profile = PlayerProfile.Instance;
		string status = "  [" + game.gameState + "] t=" + Time.time.ToString("0.0") + "s bucks=" + (profile != null ? profile.Bucks : 0);
		if (game.playerCarWasSet) {
			Rigidbody body = game.playerCar.rigidbody;
			status += " lives=" + Life.Instance.currentLives + "/" + Life.Instance.maxLives
				+ " nitro=" + Nitro.instance.currentNitro.ToString("0") + "/" + Nitro.instance.maxNitro.ToString("0")
				+ " speed=" + body.velocity.magnitude.ToString("0.0") + " x=" + game.playerCarTransform.position.x.ToString("0.0") + " z=" + game.playerCarTransform.position.z.ToString("0")
				+ " y=" + game.playerCarTransform.position.y.ToString("0.0");
			// timeScale is printed only while it is below 1.
			if (Time.timeScale < 1f)
				status += " timeScale=" + Time.timeScale;
		}
		Console.WriteLine(status);
		GameObject pool = GameObject.Find("ObjectPool");
		if (game.playerCarWasSet && pool != null) {
			// the road the player sees: what the pool has handed out, and how far it reaches
			int count = 0;
			float farthest = 0f;
			string near = "";
			// Active children of both pools are counted; farthest starts at 0, so a road lying
			// wholly behind z 0 reports z=0.
			foreach (Transform t in Pooled("ObjectPool", "ObjectPool2")) {
				if (!t.gameObject.active)
					continue;
				count++;
				float z = t.position.z;
				farthest = Mathf.Max(farthest, z);
				float ahead = z - game.playerCarTransform.position.z;
				if (ahead > -5f && ahead < 40f)
					near += " " + t.name + "@" + t.position.x.ToString("0.#") + "," + ahead.ToString("0");
			}
			Console.WriteLine("  road: " + count + " objects out to z=" + farthest.ToString("0") + (near.Length > 0 ? "; ahead:" + near : ""));
		}
		List<string> open = new List<string>();
		foreach (string menu in Menus) {
			// A menu counts as open when its root exists and is active; the HUD is judged by game
			// state instead.
			GameObject root = Build.roots.Find(r => r != null && r.name == menu);
			if (root != null && root.active)
				open.Add(menu);
		}
		bool hudShown = game.gameState == GameManager.GameState.Playing || game.gameState == GameManager.GameState.Paused;
		if (hudShown)
			open.Add("Game HUD");
		Console.WriteLine("  open: " + (open.Count > 0 ? string.Join(", ", open) : "-"));
		foreach (string menu in open) {
			GameObject root = Build.roots.Find(r => r != null && r.name == menu);
			// HUD labels leave out the pause tab, which is printed as Pause only while paused;
			// other menus print whole, and only the Game Over Menu gets complete marks.
			if (menu == "Game HUD") {
				Transform tab = root.transform.Find("Pause Tab");
				Texts("Game HUD", root, tab, false);
				if (game.gameState == GameManager.GameState.Paused)
					Texts("Pause", tab.gameObject, null, false);
			} else
				Texts(menu, root, null, menu == "Game Over Menu");
		}
		// the speaker: the settings, the music, the shown toggles, and the sounds started since the last line
		AudioSource music = GameObject.Find("BG_Music").audio;
		string sound = "  sound: SFX " + (game.SFXEnabled ? "on" : "off") + ", music " + (game.MusicEnabled ? "on" : "off")
			+ ", playing " + (music.isPlaying ? music.clip.name : "-") + (music.mute ? " (muted)" : "");
		// Toggles under the HUD are listed only while paused, the same condition under which the
		// pause tab's labels are printed.
		foreach (string menu in open)
			foreach (UIStateToggleBtn toggle in Build.roots.Find(r => r != null && r.name == menu).GetComponentsInChildren<UIStateToggleBtn>())
				if (menu != "Game HUD" || game.gameState == GameManager.GameState.Paused)
					sound += ", " + toggle.name + " " + toggle.StateName;
		Console.WriteLine(sound + (AudioSource.started.Count > 0 ? "; started: " + string.Join(", ", AudioSource.started) : ""));
		// Cleared after printing, so the next screen lists only the sounds started after this one.
		AudioSource.started.Clear();
		AlertDialogFacade.Dialog dialog = AlertDialogFacade.OpenDialog;
		if (dialog != null) {
			string buttons = "";
			// Empty button slots are skipped but keep their numbers, so each shown number is the
			// one answer takes.
			for (int i = 0; i < dialog.buttons.Length; i++)
				if (!string.IsNullOrEmpty(dialog.buttons[i]))
					buttons += " [" + (i + 1) + " " + dialog.buttons[i] + "]";
			Console.WriteLine("  dialog: " + dialog.title + " - " + dialog.message + buttons);
		}
	}

	// The labels with text under a menu (skipping the subtree "except"): "name: text"; ticks: the missions' complete marks.
	static void Texts(string title, GameObject root, Transform except, bool ticks)
	{
		List<string> texts = new List<string>();
		foreach (SpriteText text in root.GetComponentsInChildren<SpriteText>()) {
			// Labels with empty text are skipped, as is any label at or under except.
			if (string.IsNullOrEmpty(text.Text) || (except != null && Under(text.transform, except)))
				continue;
			// A label named Text goes by its parent's name; Price or Description goes by the
			// parent's name plus the lowercased word, so Description under Item gives "Item
			// description"; others keep their own name.
			string label = text.name == "Text" ? text.transform.parent.name
				: text.name == "Price" || text.name == "Description" ? text.transform.parent.name + " " + text.name.ToLower() : text.name;
			Transform tick = text.transform.parent.Find("Complete");
			// With ticks set, a Text label gets (complete) when its parent has an active child
			// named Complete.
			texts.Add(label + ": " + text.Text + (ticks && text.name == "Text" && tick != null && tick.gameObject.active ? " (complete)" : ""));
		}
		foreach (UISlider slider in root.GetComponentsInChildren<UISlider>())
			texts.Add((slider.name == "Level" ? slider.transform.parent.name + " level" : slider.name) + ": " + slider.Value.ToString("0.##"));
		if (texts.Count > 0)
			Console.WriteLine("  " + title + " | " + string.Join(" | ", texts));
	}

	static bool Under(Transform t, Transform ancestor)
	{
		// t itself counts, so the labels on except itself are skipped too.
		for (; t != null; t = t.parent)
			if (t == ancestor)
				return true;
		return false;
	}

	// The children of the named pools' root objects that exist.
	public static IEnumerable<Transform> Pooled(params string[] roots)
	{
		// Iterating a transform visits its direct children only, active or not; callers do their
		// own filtering by active.
		foreach (string root in roots) {
			GameObject go = GameObject.Find(root);
			if (go != null)
				foreach (Transform t in go.transform)
					yield return t;
		}
	}

	// ---- the menus' motion and layout ----

	// The object at a path ("Parent/Child") under the scenes' roots, shown or not.
	static Transform At(string path)
	{
		// Inactive objects are searched too, so closed menus can be measured; the first match in
		// root order wins, and null comes back when nothing matches.
		foreach (GameObject root in Build.roots)
			if (root != null)
				foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
					if (Matches(t, path.Split('/')))
						return t;
		return null;
	}

	// " path (x, y, z)": where the layout put each.
	static string Places(params string[] paths)
	{
		string said = "";
		// A path that matches nothing makes At return null and the position read throw, which ends
		// the motion command with an error line.
		foreach (string path in paths)
			said += " " + path + " " + At(path).localPosition;
		return said;
	}

	static string Motion()
	{
		string said = "side tab x=" + At("Side Tab").localPosition.x.ToString("0.00") + " " + At("Side Tab/Tab").GetComponent<UIStateToggleBtn>().StateName
			+ "; showcase car turned " + At("Showcase Car").eulerAngles.y.ToString("0.0")
			+ "\nHUD:" + Places("Score Group", "Pause Button", "Speedometer", "Hud Camera")
			+ "\ngarage: bar width " + At("Bar Top").GetComponent<PackedSprite>().width.ToString("0.0") + Places("Bar Top", "Bar Top/Back Button", "Bar Top/Bucks", "Bar Top/Title")
			+ "\ncredits: background " + At("Credits/Background").GetComponent<PackedSprite>().width.ToString("0.0") + "x" + At("Credits/Background").GetComponent<PackedSprite>().height.ToString("0.0")
			+ Places("Credits/Close") + " names width " + At("Credits/Names").GetComponent<UIScrollList>().viewableArea.x.ToString("0.0")
			+ "\nUI cameras (" + Input.deviceOrientation + "):";
		// Each UI camera's roll about z, read under the orientation last set by orient.
		foreach (EZCameraSettings cam in GameObject.Find("UI Manager").GetComponent<UIManager>().uiCameras)
			said += " " + cam.camera.name + " " + cam.camera.transform.eulerAngles.z.ToString("0");
		said += "\nfog " + RenderSettings.fogDensity.ToString("0.0000") + ", FPS " + GameObject.Find("FPS").guiText.text;
		GameManager game = GameManager.instance;
		if (game.playerCarWasSet) {
			Transform car = game.playerCarTransform;
			said += "\ncar rotation " + car.eulerAngles + ", Shadow " + car.Find("Shadow").position + " scale " + car.Find("Shadow").localScale
				+ ", Blob Shadow " + car.Find("Blob Shadow").position + ", Effects rotation " + car.Find("Effects").eulerAngles;
		}
		return said;
	}

	// ---- achievements and combined meshes: a caller's calls ----

	// A new manager, its Start, the typed Update calls ("Distance 300": UpdateDistance(300); "Overtakes 3": three calls),
	// CheckAchievements and WriteManagerToDisk; then the totals, and what the next manager reads.
	static string Achieve(string[] w)
	{
		AchievementManager manager = new AchievementManager();
		manager.Start();
		// Words after achieve are taken in pairs, and an unpaired last word is ignored.
		for (int i = 1; i + 1 < w.Length; i += 2) {
			// GetMethod gives null for an unknown name, so a wrong name throws at the next call,
			// and Main prints it as an error.
			System.Reflection.MethodInfo update = typeof(AchievementManager).GetMethod("Update" + w[i]);
			float n = float.Parse(w[i + 1]);
			// A one-parameter Update gets the number itself; a parameterless one is called while k
			// < n, so 3 gives three calls and 2.5 also gives three.
			if (update.GetParameters().Length == 1)
				update.Invoke(manager, new object[] { n });
			else
				for (int k = 0; k < n; k++)
					update.Invoke(manager, null);
		}
		manager.CheckAchievements();
		manager.WriteManagerToDisk();
		// The second manager is built fresh and gets no Start call, so its totals show what a new
		// instance holds after the write.
		return "totals:" + Totals(manager) + "\nthe next manager reads:" + Totals(new AchievementManager());
	}

	static string Totals(AchievementManager manager)
	{
		// Each public property is printed under its name with the first five characters dropped.
		return string.Concat(typeof(AchievementManager).GetProperties().Select(p => " " + p.Name.Substring(5) + "=" + p.GetValue(manager)));
	}

	// A unit quad (in x-z, facing up) of one colour, placed by the transform.
	public static LevelMeshCombiner.MeshInstance Quad(Matrix4x4 transform, Color color)
	{
		LevelMeshCombiner.MeshInstance quad = new LevelMeshCombiner.MeshInstance();
		quad.vertexCount = 4;
		// Corners of the unit square in the x-z plane, with up normals and uv running 0 to 1
		// across it; uv1 shares the same array.
		quad.vertices = new[] { Vector3.zero, Vector3.right, new Vector3(1, 0, 1), Vector3.forward };
		quad.normals = new[] { Vector3.up, Vector3.up, Vector3.up, Vector3.up };
		quad.tangents = new[] { new Vector4(1, 0, 0, -1), new Vector4(1, 0, 0, -1), new Vector4(1, 0, 0, -1), new Vector4(1, 0, 0, -1) };
		quad.uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };
		quad.uv1 = quad.uv;
		quad.colors = new[] { color, color, color, color };
		// Two triangles split the square along the diagonal from corner 0 to corner 2.
		quad.triangles = new[] { 0, 2, 1, 0, 3, 2 };
		quad.transform = transform;
		return quad;
	}

	// Unit quads, each placed by a typed "x,y,z[,sx,sy,sz[,rx,ry,rz]]", combined into one mesh.
	static string CombineQuads(string[] w)
	{
		LevelMeshCombiner.MeshInstance[] quads = new LevelMeshCombiner.MeshInstance[w.Length - 1];
		for (int i = 0; i < quads.Length; i++) {
			// Each word after mesh holds comma-separated floats: three give a position, six add a
			// scale, nine add Euler angles. "2,0,5,3,1,3" places a quad scaled by 3 at (2,0,5),
			// spanning x 2 to 5 and z 5 to 8.
			float[] v = Array.ConvertAll(w[i + 1].Split(','), float.Parse);
			quads[i] = Quad(Matrix4x4.TRS(new Vector3(v[0], v[1], v[2]), v.Length > 6 ? Quaternion.Euler(v[6], v[7], v[8]) : Quaternion.identity,
				v.Length > 3 ? new Vector3(v[3], v[4], v[5]) : Vector3.one), Color.white);
		}
		GameObject go = new GameObject("Combined Mesh");
		go.AddComponent<MeshFilter>();
		// The MeshData is sized at four vertices and six triangle indices per quad, matching
		// Quad's layout.
		new MeshData(4 * quads.Length, 6 * quads.Length).CombineMeshes(go, quads);
		Mesh mesh = go.GetComponent<MeshFilter>().sharedMesh;
		// The temporary object is destroyed once its mesh reference is taken, and the summary is
		// read through that reference.
		GameObject.Destroy(go);
		return "vertices " + string.Join(" ", mesh.vertices) + "\nnormals " + string.Join(" ", mesh.normals)
			+ "\ntriangles " + string.Join(" ", mesh.triangles) + "\nbounds " + mesh.bounds.min + " to " + mesh.bounds.max;
	}
}
