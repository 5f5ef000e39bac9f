// The start's typed commands: each one drives the frame loop and answers with what changed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	public static class Commands
	{
		/// <summary>Frames run after a click or key so its effects (and a scene load) show.</summary>
		const int SettleFrames = 5;

		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		/// <summary>Runs one typed command and returns the text to print.</summary>
		public static string Run(string line)
		{
			string[] parts = line.Trim().Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0)
				return "";
			string cmd = parts[0].ToLowerInvariant();
			string rest = parts.Length > 1 ? parts[1].Trim() : "";
			try
			{
				switch (cmd)
				{
				case "click": return Changes(() => Click(rest));
				case "hold": return Changes(() => Hold(rest));
				case "release": return Changes(Release);
				case "drag": return Changes(() => Drag(rest));
				case "key": return Changes(() => Key(rest));
				case "tilt": return Changes(() => Tilt(rest));
				case "phone": return Phone(rest);
				case "wait": return Changes(() => { Engine.RunSeconds(Num(rest)); return null; });
				case "show": return rest.Contains(" ") && Find(rest, false) == null ? ShowField(rest) : Show(rest);
				case "set": return Set(rest);
				case "screen": return ScreenTexts();
				case "prefs": return Prefs();
				case "quit": return "";
				default: return "unknown command: " + cmd + " (click, hold, release, drag, key, tilt, phone, wait, show, set, screen, prefs, quit)";
				}
			}
			catch (Exception e) when (e is FormatException || e is InvalidCastException)
			{
				return "bad argument: " + e.Message;
			}
		}

		/// <summary>Runs frames until the named scene is loaded (at most a few frames), then one more so its Starts have run.</summary>
		public static void FrameUntilLoaded(string scene)
		{
			for (int i = 0; i < 10; i++)
			{
				Engine.Frame();
				if (Application.loadedLevelName == scene)
				{
					Engine.Frame();
					break;
				}
			}
		}

		// ---- commands ----

		static string Click(string name)
		{
			GameObject go = Find(name, true);
			if (go == null)
				return "no active object named " + name;
			Button button = go.GetComponent<Button>();
			if (button != null)
			{
				if (!button.interactable)
					return name + " is not interactable";
				button.onClick.Invoke();
				Engine.Run(SettleFrames);
				return "clicked button " + name;
			}
			if (go.GetComponent<ButtonListener>() != null)
			{
				Input.mousePosition = Centre(go);
				Input.SetMouseButton(0, true);
				Engine.Frame();
				Input.SetMouseButton(0, false);
				Engine.Frame();
				Engine.Run(SettleFrames);
				return "pressed " + name + " at " + Xy(Input.mousePosition);
			}
			go.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
			Engine.Run(SettleFrames);
			return "clicked " + name;
		}

		/// <summary>The GUITexture or collider object that the held mouse went down on.</summary>
		static GameObject held;
		static Vector3 heldAt;
		/// <summary>Whether the held pointer is over the held GUITexture's rect.</summary>
		static bool heldInside;

		static string Hold(string name)
		{
			GameObject go = Find(name, true);
			if (go == null)
				return "no active object named " + name;
			Rect? rect = ScreenRect(go);
			Input.mousePosition = rect != null ? (Vector3)rect.Value.center : Centre(go);
			Input.SetMouseButton(0, true);
			heldInside = true;
			// A GUITexture or collider object gets the mouse messages, as Unity sends them.
			held = go.GetComponent<ButtonListener>() == null ? go : null;
			if (held != null)
				held.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
			heldAt = Input.mousePosition;
			Engine.Frame();
			return "holding " + name + " at " + Xy(Input.mousePosition);
		}

		static string Release()
		{
			Input.SetMouseButton(0, false);
			if (held)
				held.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
			// Released over what was pressed (a GUITexture's rect, else where it was pressed): Unity also sends OnMouseUpAsButton.
			if (held && (ScreenRect(held) != null ? heldInside : Input.mousePosition == heldAt))
				held.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
			held = null;
			Engine.Frame();
			Engine.Run(SettleFrames);
			return "released at " + Xy(Input.mousePosition);
		}

		/// <summary>Moves the mouse by DX DY in steps of at most 20 pixels, one frame each.</summary>
		static string Drag(string args)
		{
			string[] a = Args(args, 2);
			float dx = Num(a[0]), dy = Num(a[1]);
			int steps = Math.Max(1, (int)Math.Ceiling(Math.Max(Math.Abs(dx), Math.Abs(dy)) / 20f));
			for (int i = 0; i < steps; i++)
			{
				Input.mousePosition = Input.mousePosition + new Vector3(dx / steps, dy / steps, 0);
				if (held)
				{
					held.SendMessage("OnMouseDrag", SendMessageOptions.DontRequireReceiver);
					// As Unity does, a GUITexture hears the held pointer leave its rect and come back.
					Rect? rect = ScreenRect(held);
					if (rect != null && rect.Value.Contains(Input.mousePosition) != heldInside)
					{
						heldInside = !heldInside;
						held.SendMessage(heldInside ? "OnMouseEnter" : "OnMouseExit", SendMessageOptions.DontRequireReceiver);
					}
				}
				Engine.Frame();
			}
			return "mouse at " + Xy(Input.mousePosition);
		}

		static string Key(string args)
		{
			string[] a = Args(args, 2);
			float value = Num(a[1]);
			if (a[0] == "Horizontal" || a[0] == "Vertical")
				Input.SetAxis(a[0], value);
			else
				Input.SetButton(a[0], value != 0);
			Engine.Frame();
			return a[0] + " = " + value.ToString(Inv);
		}

		static string Tilt(string args)
		{
			Vector3 acc = Input.acceleration;
			Input.acceleration = new Vector3(Num(args), acc.y, acc.z);
			Engine.Frame();
			return "tilt " + Input.acceleration.x.ToString(Inv);
		}

		/// <summary>touch or tilt: the engine reports a phone and the phone's controls setting (0 touch, 1 tilt) is saved for the
		/// next race; off: the desktop again (keys).</summary>
		static string Phone(string mode)
		{
			if (mode != "touch" && mode != "tilt" && mode != "off")
				throw new FormatException("phone touch, tilt or off");
			Application.isMobilePlatform = mode != "off";
			if (mode != "off")
				PlayerPrefs.SetInt("ControlsType", mode == "tilt" ? 1 : 0);
			return mode == "off" ? "desktop: keys" : "phone: " + mode + " controls from the next race";
		}

		static string Show(string name)
		{
			GameObject go = Find(name, true) ?? Find(name, false);
			if (go == null)
				return "no object named " + name;
			StringBuilder sb = new StringBuilder();
			sb.Append(go.name).Append(go.activeInHierarchy ? " active" : " inactive");
			Text text = go.GetComponent<Text>();
			if (text != null)
				sb.Append(" text=\"").Append(text.text).Append('"');
			Graphic graphic = go.GetComponent<Graphic>();
			if (graphic != null)
				sb.Append(" colour=").Append(Rgba(graphic.color)).Append(graphic.enabled ? "" : " (hidden)");
			// A mesh effect (Gradient) colours the Text's quad: its bottom and top vertices.
			if (text != null && text.vertices.Count == 4 && Array.Exists(go.GetComponents<BaseMeshEffect>(), e => e.enabled))
				sb.Append(" bottom=").Append(Rgba(text.vertices[0].color)).Append(" top=").Append(Rgba(text.vertices[1].color));
			Image image = go.GetComponent<Image>();
			if (image != null)
				sb.Append(" fill=").Append(image.fillAmount.ToString("0.###", Inv));
			RawImage raw = go.GetComponent<RawImage>();
			if (raw != null && raw.texture != null)
				sb.Append(" texture=").Append(raw.texture.name);
			GUITexture gui = go.GetComponent<GUITexture>();
			if (gui != null)
				sb.Append(" inset=(").Append(gui.pixelInset.x.ToString("0.##", Inv)).Append(", ").Append(gui.pixelInset.y.ToString("0.##", Inv)).Append(", ")
					.Append(gui.pixelInset.width.ToString("0.##", Inv)).Append(", ").Append(gui.pixelInset.height.ToString("0.##", Inv)).Append(')')
					.Append(" texture=").Append(gui.texture != null ? gui.texture.name : "none").Append(gui.enabled ? "" : " (hidden)");
			Renderer renderer = go.GetComponent<Renderer>();
			if (renderer != null && renderer.material.mainTexture != null)
				sb.Append(" texture=").Append(renderer.material.mainTexture.name);
			AudioSource audio = go.GetComponent<AudioSource>();
			if (audio != null)
				sb.Append(" sound=").Append(audio.clip != null ? audio.clip.name : "none").Append(audio.isPlaying ? " playing" : " stopped")
					.Append(audio.mute ? " muted" : "");
			Button button = go.GetComponent<Button>();
			if (button != null)
				sb.Append(button.interactable ? " interactable" : " not-interactable");
			Vector3 p = go.transform.position;
			sb.Append(" position=(").Append(p.x.ToString("0.#", Inv)).Append(", ").Append(p.y.ToString("0.#", Inv))
				.Append(", ").Append(p.z.ToString("0.#", Inv)).Append(')');
			sb.Append(" rotation=").Append(go.transform.eulerAngles.y.ToString("0.#", Inv));
			return sb.ToString();
		}

		/// <summary>show NAME FIELD: a public field of the game's script on NAME.</summary>
		static string ShowField(string args)
		{
			string[] a = NameAnd(args, 1);
			object script;
			FieldInfo field = Field(a[0], a[1], out script);
			return a[0] + " " + a[1] + " = " + Convert.ToString(field.GetValue(script), Inv);
		}

		/// <summary>set NAME FIELD VALUE: the inspector's part; a number, true/false, or a vector as x,y or x,y,z.</summary>
		static string Set(string args)
		{
			string[] a = NameAnd(args, 2);
			object script;
			FieldInfo field = Field(a[0], a[1], out script);
			Type type = field.FieldType;
			string[] v = Args(a[2].Replace(',', ' '), type == typeof(Vector3) ? 3 : type == typeof(Vector2) ? 2 : 1);
			object value;
			if (type == typeof(Vector2))
				value = new Vector2(Num(v[0]), Num(v[1]));
			else if (type == typeof(Vector3))
				value = new Vector3(Num(v[0]), Num(v[1]), Num(v[2]));
			else if (type == typeof(bool))
				value = bool.Parse(a[2]);
			else
				value = Convert.ChangeType(Num(a[2]), type, Inv);
			field.SetValue(script, value);
			return ShowField(a[0] + " " + a[1]);
		}

		/// <summary>The public instance field of that name on one of the game's scripts of the object NAME (else a FormatException).</summary>
		static FieldInfo Field(string name, string fieldName, out object script)
		{
			script = null;
			GameObject go = Find(name, true) ?? Find(name, false);
			foreach (MonoBehaviour behaviour in go != null ? go.GetComponents<MonoBehaviour>() : new MonoBehaviour[0])
			{
				FieldInfo field = behaviour.GetType().GetField(fieldName, BindingFlags.Public | BindingFlags.Instance);
				if (field != null && behaviour.GetType().Assembly == typeof(GamePlay).Assembly)
				{
					script = behaviour;
					return field;
				}
			}
			throw new FormatException("no script on " + name + " has a public field " + fieldName);
		}

		static string ScreenTexts()
		{
			StringBuilder sb = new StringBuilder("scene " + Application.loadedLevelName);
			foreach (KeyValuePair<string, string> t in Texts())
				sb.Append('\n').Append("  ").Append(Leaf(t.Key)).Append(": ").Append(t.Value);
			return sb.ToString();
		}

		static string Prefs()
		{
			StringBuilder sb = new StringBuilder("prefs");
			foreach (KeyValuePair<string, object> pref in PlayerPrefs.All())
				sb.Append('\n').Append("  ").Append(pref.Key).Append(" = ").Append(Convert.ToString(pref.Value, Inv));
			return sb.ToString();
		}

		// ---- helpers ----

		/// <summary>Runs the action, then reports the scene change and the Text changes it made.</summary>
		static string Changes(Func<string> action)
		{
			string scene = Application.loadedLevelName;
			int loads = Scenes.Loads;
			Dictionary<string, string> before = Texts();
			string said = action();
			StringBuilder sb = new StringBuilder(said ?? "ran to frame " + Engine.frameCount);
			if (Application.loadedLevelName != scene)
				sb.Append("\nscene ").Append(scene).Append(" -> ").Append(Application.loadedLevelName);
			else if (Scenes.Loads != loads)
				sb.Append("\nscene ").Append(scene).Append(" reloaded");
			Dictionary<string, string> after = Texts();
			foreach (KeyValuePair<string, string> t in after)
			{
				string old;
				if (!before.TryGetValue(t.Key, out old))
					sb.Append("\n  + ").Append(Leaf(t.Key)).Append(": ").Append(t.Value);
				else if (old != t.Value)
					sb.Append("\n  ~ ").Append(Leaf(t.Key)).Append(": ").Append(old).Append(" -> ").Append(t.Value);
			}
			foreach (KeyValuePair<string, string> t in before)
				if (!after.ContainsKey(t.Key))
					sb.Append("\n  - ").Append(Leaf(t.Key)).Append(": ").Append(t.Value);
			return sb.ToString();
		}

		/// <summary>Every Text of an active object, keyed by its path (made unique), in creation order.</summary>
		static Dictionary<string, string> Texts()
		{
			Dictionary<string, string> texts = new Dictionary<string, string>();
			foreach (GameObject go in Engine.AllGameObjects())
			{
				if (go == null || !go.activeInHierarchy)
					continue;
				Text text = go.GetComponent<Text>();
				if (text == null)
					continue;
				string path = Path(go.transform);
				string key = path;
				for (int n = 2; texts.ContainsKey(key); n++)
					key = path + "#" + n;
				texts[key] = text.text;
			}
			return texts;
		}

		static string Path(Transform t)
		{
			return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
		}

		static string Leaf(string path)
		{
			int slash = path.LastIndexOf('/');
			return slash < 0 ? path : path.Substring(slash + 1);
		}

		/// <summary>First object named NAME; active ones only if asked, an interactable Button first.</summary>
		static GameObject Find(string name, bool activeOnly)
		{
			List<GameObject> matches = new List<GameObject>();
			foreach (GameObject go in Engine.AllGameObjects())
				if (go != null && (!activeOnly || go.activeInHierarchy) && go.name == name)
					matches.Add(go);
			foreach (GameObject go in matches)
			{
				Button b = go.GetComponent<Button>();
				if (b != null && b.interactable)
					return go;
			}
			return matches.Count > 0 ? matches[0] : null;
		}

		/// <summary>Screen point at the centre of a ButtonListener's rect (it centres its rect on the world position).</summary>
		static Vector3 Centre(GameObject go)
		{
			Vector3 p = go.transform.position;
			return new Vector3(p.x, p.y, 0);
		}

		/// <summary>A GUITexture's on-screen rect (its viewport position plus the pixel inset, as Unity places it), else null.</summary>
		static Rect? ScreenRect(GameObject go)
		{
			GUITexture gui = go.GetComponent<GUITexture>();
			if (gui == null)
				return null;
			Vector3 p = go.transform.position;
			Rect inset = gui.pixelInset;
			return new Rect(p.x * Screen.width + inset.x, p.y * Screen.height + inset.y, inset.width, inset.height);
		}

		/// <summary>NAME (an object's name may hold spaces) followed by the last COUNT words.</summary>
		static string[] NameAnd(string s, int count)
		{
			string[] a = Args(s, count + 1);
			string[] parts = new string[count + 1];
			parts[0] = string.Join(" ", a, 0, a.Length - count);
			Array.Copy(a, a.Length - count, parts, 1, count);
			return parts;
		}

		static string[] Args(string s, int count)
		{
			string[] a = s.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (a.Length < count)
				throw new FormatException("expected " + count + " arguments");
			return a;
		}

		static float Num(string s)
		{
			return float.Parse(s.Trim(), NumberStyles.Float, Inv);
		}

		static string Xy(Vector3 p)
		{
			return "(" + p.x.ToString("0.#", Inv) + ", " + p.y.ToString("0.#", Inv) + ")";
		}

		static string Rgba(Color c)
		{
			return "(" + c.r.ToString("0.##", Inv) + ", " + c.g.ToString("0.##", Inv) + ", " + c.b.ToString("0.##", Inv) + ", " + c.a.ToString("0.##", Inv) + ")";
		}
	}
}
