// Stand-in for the Unity engine (UnityEngine, UnityEngine.Events, UnityEngine.UI), not the engine
// itself: only the members the plug-in calls, in the engine's shape, doing plainly what they do there.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using UnityEngine.Events;

namespace UnityEngine
{
	public class Object
	{
		[JsonIgnore]
		public string name { get; set; }
	}

	public class GameObject : Object
	{
		private readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
		}

		public Transform transform { get; }

		public bool activeSelf { get; private set; } = true;

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		/// <summary>
		/// Attaches the component and sends it Awake.
		/// </summary>
		public T AddComponent<T>() where T : Component
		{
			// Awake is sent at once even if the object is inactive, unlike Unity, which waits
			// until the object becomes active.
			T component = (T)Activator.CreateInstance(typeof(T));
			component.gameObject = this;
			components.Add(component);
			Send(component, "Awake");
			return component;
		}

		public T GetComponent<T>()
		{
			return Components<T>().FirstOrDefault();
		}

		/// <summary>
		/// Calls the named method on every MonoBehaviour of this object and its children.
		/// </summary>
		public void BroadcastMessage(string methodName)
		{
			foreach (MonoBehaviour behaviour in transform.GetComponentsInChildren<MonoBehaviour>())
			{
				Send(behaviour, methodName);
			}
		}

		/// <summary>
		/// Finds a message as the engine does: a method of that name on the type or a base, any access.
		/// </summary>
		private static void Send(Component component, string methodName)
		{
			for (Type type = component.GetType(); type != null; type = type.BaseType)
			{
				MethodInfo method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (method != null)
				{
					method.Invoke(component, null);
					return;
				}
			}
		}

		internal IEnumerable<T> Components<T>()
		{
			return components.OfType<T>();
		}
	}

	public class Component : Object
	{
		[JsonIgnore]
		public GameObject gameObject { get; internal set; }

		[JsonIgnore]
		public Transform transform => gameObject.transform;

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		/// <summary>
		/// Inactive children are included here, unlike Unity, whose GetComponentsInChildren skips
		/// them unless includeInactive is true.
		/// </summary>
		public T[] GetComponentsInChildren<T>()
		{
			return transform.SelfAndDescendants().SelectMany(child => child.gameObject.Components<T>()).ToArray();
		}
	}

	public class Transform : Component
	{
		private readonly List<Transform> children = new List<Transform>();

		/// <summary>
		/// Only appends to the new parent's list, leaving the child in any earlier parent's list,
		/// unlike Unity, which moves it.
		/// </summary>
		public void SetParent(Transform parent)
		{
			parent.children.Add(this);
		}

		/// <summary>
		/// Finds a descendant by a path such as "A/B"; null when missing.
		/// </summary>
		public Transform Find(string path)
		{
			Transform found = this;
			foreach (string name in path.Split('/'))
			{
				found = found?.children.Find(child => child.gameObject.name == name);
			}
			return found;
		}

		internal IEnumerable<Transform> SelfAndDescendants()
		{
			return children.SelectMany(child => child.SelfAndDescendants()).Prepend(this);
		}
	}

	public class MonoBehaviour : Component
	{
	}

	public class Texture2D : Object
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public int width { get; private set; }

		public int height { get; private set; }

		/// <summary>
		/// Takes a PNG's size from its header.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			// Only width and height are read, as big-endian integers at offsets 16 and 20, and
			// true is always returned, unlike Unity, which decodes the pixels and returns false on
			// bad data.
			width = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16));
			height = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
			return true;
		}
	}

	public class Sprite : Object
	{
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		private UnityAction calls;

		public void AddListener(UnityAction call)
		{
			calls += call;
		}

		public void Invoke()
		{
			calls?.Invoke();
		}
	}

	public class UnityEvent<T0>
	{
		private UnityAction<T0> calls;

		public void AddListener(UnityAction<T0> call)
		{
			calls += call;
		}

		public void Invoke(T0 arg0)
		{
			calls?.Invoke(arg0);
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
	}

	public class Text : Graphic
	{
		public string text { get; set; }
	}

	public struct SpriteState
	{
		public Sprite highlightedSprite;

		public Sprite pressedSprite;

		public Sprite disabledSprite;
	}

	public class Selectable : MonoBehaviour
	{
		public enum Transition
		{
			SpriteSwap
		}

		public Transition transition { get; set; }

		public SpriteState spriteState { get; set; }

		public Graphic targetGraphic { get; set; }

		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		private bool m_IsOn;

		public Graphic graphic;

		public ToggleEvent onValueChanged = new ToggleEvent();

		/// <summary>
		/// A new value raises onValueChanged.
		/// </summary>
		public bool isOn
		{
			get => m_IsOn;
			set
			{
				if (m_IsOn != value)
				{
					m_IsOn = value;
					onValueChanged.Invoke(value);
				}
			}
		}

		public void SetIsOnWithoutNotify(bool value)
		{
			m_IsOn = value;
		}
	}

	public class Dropdown : Selectable
	{
		public class OptionData
		{
			public OptionData(string text)
			{
				this.text = text;
			}

			public string text { get; set; }
		}

		public class DropdownEvent : UnityEvent<int>
		{
		}

		private int m_Value;

		public List<OptionData> options { get; } = new List<OptionData>();

		public DropdownEvent onValueChanged { get; } = new DropdownEvent();

		/// <summary>
		/// A new value raises onValueChanged.
		/// </summary>
		public int value
		{
			get => m_Value;
			// The value is not clamped to the options, unlike Unity, which clamps it to
			// 0..options.Count-1.
			set
			{
				if (m_Value != value)
				{
					m_Value = value;
					onValueChanged.Invoke(value);
				}
			}
		}

		public void SetValueWithoutNotify(int input)
		{
			m_Value = input;
		}

		public void ClearOptions()
		{
			options.Clear();
		}

		public void AddOptions(List<string> options)
		{
			this.options.AddRange(options.Select(text => new OptionData(text)));
		}
	}
}
