// Stand-in for the Unity engine, which cannot run here: a plain replacement holding only the
// members that src/ and the example call, each doing its plain work. It renders and raises nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Color
	{
	}

	public class Transform
	{
		public GameObject gameObject { get; internal set; }
		public Vector3 position;
		internal readonly List<Transform> children = new List<Transform>();

		public void SetParent(Transform parent)
		{
			parent.children.Add(this);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}

	/// <summary>
	/// Every object here is a UI object, so its transform is a RectTransform.
	/// </summary>
	public class GameObject
	{
		public string name;
		public Transform transform { get; } = new RectTransform();
		readonly List<MonoBehaviour> components = new List<MonoBehaviour>();

		public GameObject(string name)
		{
			this.name = name;
			transform.gameObject = this;
		}

		public T AddComponent<T>() where T : MonoBehaviour, new()
		{
			var component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		/// <summary>
		/// Looks on this object first, then depth first through its children.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			foreach (var component in components)
				if (component is T found)
					return found;
			foreach (var child in transform.children)
			{
				var found = child.gameObject.GetComponentInChildren<T>();
				if (found != null)
					return found;
			}
			return default;
		}
	}

	public class MonoBehaviour
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponentInChildren<T>()
		{
			return gameObject.GetComponentInChildren<T>();
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text;
	}

	public class Image : MonoBehaviour
	{
	}

	public class Dropdown : MonoBehaviour
	{
		public class OptionData
		{
			public string text;
			public OptionData(string text)
			{
				this.text = text;
			}
		}

		public class DropdownEvent
		{
			readonly List<Action<int>> listeners = new List<Action<int>>();
			public void AddListener(Action<int> listener)
			{
				listeners.Add(listener);
			}
			public void Invoke(int value)
			{
				foreach (var listener in listeners)
					listener(value);
			}
		}

		public List<OptionData> options = new List<OptionData>();
		public DropdownEvent onValueChanged = new DropdownEvent();
		int current;

		/// <summary>
		/// Assigning a new value calls the listeners; assigning the same one does nothing.
		/// </summary>
		public int value
		{
			get => current;
			set
			{
				if (value == current)
					return;
				current = value;
				onValueChanged.Invoke(value);
			}
		}

		public void ClearOptions()
		{
			options.Clear();
		}

		public void AddOptions(List<OptionData> added)
		{
			options.AddRange(added);
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
	}

	public interface IPointerDownHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerEnterHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}
}
