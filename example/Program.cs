// The example host: it plays the Unity editor's and player's part for the game's scripts. It builds
// each scene's objects with their editor-set values, runs frames of 0.1 s, and turns each typed line
// into a button press or a trigger's call, printing one status line after each.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Seconds that wait lines have advanced, in steps of 0.1; only the status line reads it, scene
/// loads do not reset it, and Time.timeScale does not slow it.
/// </summary>
public static class Host
{
	public static float clock;

	static void Main()
	{
		// Reads until input ends; a line that throws, such as set with no value, an unknown scene
		// name or an argument that is not a number, prints one error line and the loop goes on.
		for (string line; (line = Console.ReadLine()) != null;)
		{
			try
			{
				Console.WriteLine(Run(line));
			}
			catch (Exception e)
			{
				Console.WriteLine($"cannot do '{line}': {e.Message}");
			}
		}
	}

	/// <summary>
	/// Runs before the first Run call, so Engine has the scene names, indexed as
	/// Application.LoadLevel uses them, and the builder before any load.
	/// </summary>
	static Host()
	{
		Engine.scenes = new[] { "MainMenu", "JeepLevel", "DesertLevel" };
		Engine.build = Build;
	}

	public static string Run(string line)
	{
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return Status();
		}
		switch (words[0])
		{
			case "set":
				// A value that parses as an integer is stored with SetInt and anything else with
				// SetString, so set ModeVal 2 stores the int 2.
				if (int.TryParse(words[2], out var value))
				{
					PlayerPrefs.SetInt(words[1], value);
				}
				else
				{
					PlayerPrefs.SetString(words[1], words[2]);
				}
				break;
			case "load":
				Application.LoadLevel(words[1]);
				break;
			case "wait":
				// Seconds become whole 0.1 s frames, rounded: wait 2.9 gives 29 frames and wait
				// 0.04 none. Engine.Frame scales each frame by Time.timeScale, while clock always
				// gains the full 0.1.
				for (int n = (int)Math.Round(float.Parse(words[1]) * 10); n > 0; n--)
				{
					Engine.Frame(0.1f);
					clock += 0.1f;
				}
				break;
			default:
				// DeclaredOnly matches only methods the script class declares itself, so inherited
				// ones such as Invoke are never found; the first match among active objects, in
				// creation order, wins.
				var method = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
				var script = Engine.Active.SelectMany(g => g.components).FirstOrDefault(c => c is MonoBehaviour && c.GetType().GetMethod(words[0], method) != null);
				if (script == null)
				{
					Console.WriteLine($"no button or trigger '{words[0]}' in this scene");
				}
				else
				{
					// The remaining words become float arguments, so GameOver 3 passes 3f; a wrong
					// argument count throws before the call, past Send's catch, and reaches the
					// error line in Main.
					Engine.Send(script, words[0], words.Skip(1).Select(a => (object)float.Parse(a)).ToArray());
				}
				break;
		}
		// A frame that takes no time, so a newly loaded scene is awoken and started before it is shown.
		Engine.Frame(0);
		return Status();
	}

	/// <summary>
	/// Walks active objects in creation order, taking the first matching case per component. Every
	/// object has a Transform, but only names ending in Panel or Canvas print it, as [name];
	/// unmatched components add nothing.
	/// </summary>
	static string Status()
	{
		var s = $"t={clock:0.0} timeScale={Time.timeScale}";
		foreach (var g in Engine.Active)
		{
			foreach (var c in g.components)
			{
				s += c switch
				{
					Transform when g.name.EndsWith("Panel") || g.name.EndsWith("Canvas") => $" [{g.name}]",
					Button b => $" {g.name}={b.image.sprite?.name}{(b.enabled ? "" : "(disabled)")}",
					Text t => $" {g.name}={t.text}",
					car k => $" torque={k.maxTorque} controlled={k.controlled} at={k.transform.position}",
					AudioSource a => $" {g.name}.mute={a.mute}" + (a.isPlaying ? $" playing={a.clip.name}" : ""),
					AudioControl => " music=on",
					Timer2 => $" clock={g.GetComponent<Image>().fillAmount:0.000}",
					Animator a => $" warning={(a.enabled ? "on" : "off")}",
					CameraRotation r => $" cameraRotation={(r.enabled ? "on" : "off")}",
					Light l => $" light={l.intensity} sky={RenderSettings.skybox?.name}",
					_ => ""
				};
			}
		}
		// Searches all objects, hidden ones included, since the lamp is often inactive;
		// activeInHierarchy also counts its parent car.
		var headLight = Engine.objects.FirstOrDefault(g => g.tag == "HeadLights");
		return s + (headLight == null ? "" : $" headlight={(headLight.activeInHierarchy ? "on" : "off")}");
	}

	/// <summary>
	/// Called by Engine.Load after it has cleared every object; any scene besides MainMenu and
	/// JeepLevel gets the desert build.
	/// </summary>
	static void Build(string scene)
	{
		if (scene == "MainMenu")
		{
			for (int i = 1; i <= 12; i++)
			{
				// Each of the twelve icons gets its number, both sprites, and the Image and Button
				// its controller reads.
				var icon = Make("Level" + i).AddComponent<LevelIconController2>();
				icon.gameObject.AddComponent<Image>();
				icon.gameObject.AddComponent<Button>();
				icon.level = i;
				icon.lockImage = new Sprite { name = "locked" };
				icon.unLockImage = new Sprite { name = "unlocked" };
			}
		}
		else if (scene == "JeepLevel")
		{
			Gui<GUIManager>(null);
			// The lamp starts active as a child of the active player car, tagged so Status can
			// find it.
			Make("HeadLights", Car("PlayerCar", true).transform).tag = "HeadLights";
			Make("AudioController").AddComponent<AudioControl>();
		}
		else
		{
			// The GUI buttons sit under PlayCanvas, so hiding the canvas hides them too, as
			// activeInHierarchy follows parents.
			var canvas = Make("PlayCanvas").transform;
			var gui = Gui<GUIManager2>(canvas);
			gui.GUIPlayModeCanvas = canvas.gameObject;
			gui.carHeadLight = Make("HeadLights", null, false);
			gui.carHeadLight.tag = "HeadLights";
			Make("AudioController").AddComponent<AudioControl>();
			var camera = Make("Main Camera").AddComponent<CameraRotation>();
			camera.enabled = false;
			// The timer and its Animator start disabled; the clock face below carries Timer2 with
			// 50 for each of the 12 levels.
			var timer = Make("Timer", canvas).AddComponent<Animator>();
			timer.enabled = false;
			var clockFace = Make("Clock", timer.transform);
			clockFace.AddComponent<Image>();
			clockFace.AddComponent<Timer2>().timerValue = Enumerable.Repeat(50f, 12).ToArray();
			var manager = Make("GameManager").AddComponent<GameManager2>();
			manager.level = Routes("CircleRoute");
			manager.CheckPointLevel = Routes("CheckpointRoute");
			// Twelve hidden spawn points: number i sits at x = 10·i and faces a quarter turn about
			// y, since (0, sin 45°, 0, cos 45°) is a 90° rotation.
			manager.spawnPoint = Enumerable.Range(1, 12).Select(i =>
			{
				var spawn = Make("SpawnPoint" + i, null, false);
				spawn.transform.position = new Vector3(i * 10, 0, 5);
				spawn.transform.rotation = new Quaternion(0, 0.7071f, 0, 0.7071f);
				return spawn;
			}).ToArray();
			// Two inactive jeeps, each tagged PlayerCar with torque 500 and an AudioSource.
			manager.jeep = new[] { Car("Jeep1", false), Car("Jeep2", false) };
			manager.directionalLight = Make("Directional Light").AddComponent<Light>().gameObject;
			manager.headLightButton = gui.headLight.gameObject;
			manager.target = camera.gameObject.AddComponent<RCCCarCamera>();
			manager.timer = timer.gameObject;
			manager.daySkybox = new Material { name = "day" };
			manager.nightSkybox = new Material { name = "night" };
			manager.checkPoints = Make("CheckPoints", canvas).AddComponent<Text>();
			manager.chkPoint = manager.checkPoints.gameObject;
			manager.coins = Make("Coins", canvas).AddComponent<Text>();
		}
	}

	static GameObject Make(string name, Transform parent = null, bool active = true)
	{
		// The object is registered with Engine at once; active sets only its own flag, so a child
		// of a hidden parent stays hidden.
		var g = new GameObject(name, parent);
		g.SetActive(active);
		return g;
	}

	static GameObject Car(string name, bool active)
	{
		var g = Make(name, null, active);
		g.tag = "PlayerCar";
		g.AddComponent<car>().maxTorque = 500;
		g.AddComponent<AudioSource>();
		return g;
	}

	/// <summary>Level n's route holds n + 2 checkpoints, in both modes.</summary>
	static GameObject[] Routes(string name) => Enumerable.Range(1, 12).Select(n =>
	{
		// Route 3 thus has Checkpoint1 to Checkpoint5 as children, which Transform.childCount
		// counts as 5.
		var route = Make(name + n, null, false);
		for (int i = 1; i <= n + 2; i++)
		{
			Make("Checkpoint" + i, route.transform);
		}
		return route;
	}).ToArray();

	/// <summary>The GUI manager object with its buttons, sprites, clips and hidden end panels; both managers hold the same fields.</summary>
	static T Gui<T>(Transform canvas) where T : MonoBehaviour, new()
	{
		var g = Make("GUI_Manager");
		var manager = g.AddComponent<T>();
		// Fields are set by name through reflection so one builder serves both managers; a missing
		// field makes GetField return null and SetValue throw.
		void Set(string field, object value) => typeof(T).GetField(field).SetValue(manager, value);
		var music = g.AddComponent<AudioSource>();
		music.clip = new AudioClip { name = "gamePlay" };
		music.loop = true;
		Set("gamePlay", music.clip);
		Set("levelComplete", new AudioClip { name = "levelComplete" });
		foreach (var name in new[] { "turbo", "sound", "headLight" })
		{
			var button = Make(name, canvas);
			// The button shows name1 at first; the manager receives the button, that sprite and a
			// second sprite name2, so Status reads turbo=turbo2 after a swap.
			button.AddComponent<Image>().sprite = new Sprite { name = name + "1" };
			Set(name, button.AddComponent<Button>());
			Set(name + "1", button.GetComponent<Image>().sprite);
			Set(name + "2", new Sprite { name = name + "2" });
		}
		foreach (var panel in new[] { "levelComplete", "gamePaused", "gameOver", "timeOver" })
		{
			// Panels have no parent and start hidden, so they sit outside the canvas and show in
			// the status line once activated.
			Set(panel + "Panel", Make(panel + "Panel", null, false));
		}
		return manager;
	}
}
