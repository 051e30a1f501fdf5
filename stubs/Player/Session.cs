// The Player plays the Unity engine's part and no more: it starts the game as a fresh process
// would, builds scene 0 (Scene0.cs), runs frames, and carries out typed commands: tap NAME, back,
// wait SECONDS, show, quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.StandIn;
using Object = UnityEngine.Object;

namespace Player
{
	public sealed class Session
	{
		static Dictionary<FieldInfo, object> s_initialStatics;

		/// <summary>Starts the game as a new process would: its own statics as at start, then scene 0 and its first frame.</summary>
		public void Start()
		{
			RestoreStatics();
			Engine.Reset();
			Engine.LoadScene = Scene0.Build;
			Scene0.Build(0);
			Engine.Step();
		}

		public bool Quit { get { return Engine.QuitRequested; } }

		/// <summary>Carries out one command line and returns what it printed for itself.</summary>
		public string Run(string line)
		{
			string[] parts = line.Trim().Split(new[] { ' ' }, 2);
			string arg = parts.Length > 1 ? parts[1].Trim() : "";
			switch (parts[0])
			{
				case "": return "";
				case "tap": return Tap(arg);
				case "back": Back(); return "";
				case "wait":
					float seconds;
					if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) return "wait takes seconds";
					Engine.Run(seconds);
					return "";
				case "show": return Show();
				case "quit": Application.Quit(); return "";
				default: return "unknown command: " + parts[0] + " (tap NAME, back, wait SECONDS, show, quit)";
			}
		}

		/// <summary>The active object of that name, the first one that can be touched if several share it.</summary>
		public static GameObject Find(string name)
		{
			GameObject found = null;
			foreach (Transform t in Object.FindObjectsOfType(typeof(Transform)))
				if (t.name == name && (found == null || (found.GetComponents<Collider2D>().Length == 0 && t.GetComponents<Collider2D>().Length > 0)))
					found = t.gameObject;
			return found;
		}

		/// <summary>Touches the object at its point: pressed one frame, released the next.</summary>
		public string Tap(string name)
		{
			GameObject target = Find(name);
			if (target == null) return "no active object named " + name;
			Collider2D[] colliders = target.GetComponents<Collider2D>();
			Vector3 point = target.transform.position;
			if (colliders.Length > 0) point += (Vector3)Vector2.Scale(colliders[0].offset, target.transform.lossyScale);
			// A coin or crystal is touched where its image lies: the child that its arc moves.
			foreach (CoinObject coin in target.GetComponents<CoinObject>()) point = coin.coin.position;
			foreach (CrystalObject crystal in target.GetComponents<CrystalObject>()) point = crystal.crystal.position;
			UI2DTouchSensor sensor = Object.FindObjectOfType<UI2DTouchSensor>();
			Vector3 screen = sensor.GetComponent<Camera>().WorldToScreenPoint(point);
			Input.SetTouch(screen, true, true, false);
			Engine.Step();
			Input.SetTouch(screen, false, false, true);
			Engine.Step();
			return "";
		}

		/// <summary>The Android back key (Escape) for one frame.</summary>
		public void Back()
		{
			Input.SetKeyDown(KeyCode.Escape);
			Engine.Step();
		}

		/// <summary>What the screen would show: the touchable objects, the texts, and the game's state.</summary>
		public string Show()
		{
			StringBuilder sb = new StringBuilder();
			List<string> touchable = new List<string>();
			foreach (UITouchEventHandler h in Object.FindObjectsOfType(typeof(UITouchEventHandler)))
				if (h.enabled && h.GetComponents<Collider2D>().Length > 0 && !Parked(h) && !touchable.Contains(h.name)) touchable.Add(h.name);
			sb.Append("touch: ").Append(string.Join(", ", touchable)).Append('\n');
			List<string> pick = new List<string>();
			foreach (ObjectBase o in Object.FindObjectsOfType(typeof(ObjectBase)))
				if ((o is CoinObject || o is CrystalObject) && o.currentState == ObjectBase.ObjectState.Active && !Parked(o)) pick.Add(o.name);
			sb.Append("pick up: ").Append(string.Join(", ", pick)).Append('\n');
			List<string> hurdles = new List<string>();
			foreach (BlockObject b in Object.FindObjectsOfType(typeof(BlockObject)))
				if (b.currentType == BlockManager.BlockType.Hurdle && !Parked(b)) hurdles.Add(b.name);
			sb.Append("hurdle: ").Append(string.Join(", ", hurdles)).Append('\n');
			sb.Append("open: ").Append(string.Join(", ", Open())).Append('\n');
			foreach (TextMesh t in Object.FindObjectsOfType(typeof(TextMesh)))
				if (!string.IsNullOrEmpty(t.text)) sb.Append("text ").Append(t.name).Append(": ").Append(t.text.Replace("\n", " / ")).Append('\n');
			sb.AppendFormat(CultureInfo.InvariantCulture, "gold {0}, crystals {1}, stage {2}, floor {3}, day {4}, play {5}",
				GameManager.gold, GameManager.crystal, GameManager.stage, GameManager.currentFloor, GameManager.day,
				GameManager.Instance == null ? "-" : GameManager.Instance.currentPlayType.ToString());
			return sb.ToString();
		}

		static readonly string[] s_popups = { "isQuit", "isShop", "isSetting", "isUpgrade", "isBuildHouse", "isStageMenu", "isBook", "isPet", "isTip",
			"isCredit", "isLanguageSetter", "isPromotion", "isSavingPage", "isDoubleCoinUI", "isItemInfoOpen", "isShopOpen", "isPurchaseOpen" };

		/// <summary>The popups the UI holds open (its true flags), then the walk-through's active panels and pointers.</summary>
		static IEnumerable<string> Open()
		{
			BindingFlags fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			if (IngameUIManager.Instance != null)
				foreach (string flag in s_popups)
					if ((bool)typeof(IngameUIManager).GetField(flag, fields).GetValue(IngameUIManager.Instance)) yield return flag;
			if (Tutorial.Instance != null)
				foreach (FieldInfo f in typeof(Tutorial).GetFields())
				{
					GameObject panel = f.FieldType == typeof(GameObject) ? (GameObject)f.GetValue(Tutorial.Instance) : null;
					if (panel != null && panel.activeInHierarchy) yield return f.Name;
				}
		}

		/// <summary>Pools park their idle objects far off screen, at 999 or 9999.</summary>
		static bool Parked(Component c) { return c.transform.position.x >= 990f && c.transform.position.x < 10000f; }

		// ------------------------------------------------------------ a fresh process

		static IEnumerable<Type> StaticHolders()
		{
			foreach (Assembly a in new[] { typeof(GameManager).Assembly, typeof(AndroidMessage).Assembly })
				foreach (Type t in a.GetTypes())
				{
					if (t.ContainsGenericParameters) continue;
					yield return t;
					for (Type b = t.BaseType; b != null; b = b.BaseType)
						if (b.IsGenericType && !b.ContainsGenericParameters && b.Assembly == a) yield return b;
				}
		}

		/// <summary>Puts every static field of the game and the plug-ins back to its value at process start.</summary>
		static void RestoreStatics()
		{
			if (s_initialStatics == null)
			{
				s_initialStatics = new Dictionary<FieldInfo, object>();
				foreach (Type t in StaticHolders().Distinct())
				{
					System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral && (!f.IsInitOnly || f.GetValue(null) is IList)) s_initialStatics[f] = Copy(f.GetValue(null));
				}
			}
			foreach (KeyValuePair<FieldInfo, object> kv in s_initialStatics)
			{
				if (!kv.Key.IsInitOnly)
				{
					kv.Key.SetValue(null, Copy(kv.Value));
					continue;
				}
				// A read-only list keeps its object: its items go back instead.
				IList list = (IList)kv.Key.GetValue(null);
				list.Clear();
				foreach (object item in (IList)kv.Value) list.Add(item);
			}
			Social.Active = null;
		}

		static object Copy(object value)
		{
			if (value == null) return null;
			Array a = value as Array;
			if (a != null) return a.Clone();
			Type t = value.GetType();
			if (t.IsGenericType && value is ICollection)
			{
				ConstructorInfo c = t.GetConstructors().FirstOrDefault(k => k.GetParameters().Length == 1 && k.GetParameters()[0].ParameterType.IsAssignableFrom(t) && k.GetParameters()[0].ParameterType != typeof(int));
				if (c != null) return c.Invoke(new[] { value });
			}
			return value;
		}
	}
}
