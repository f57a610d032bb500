// Stand-in for Unity: the members this project calls, and a frame clock for the host.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public record struct Vector2(float x, float y);

public record struct Vector3(float x, float y, float z)
{
	public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
	public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
}

public static class Mathf { public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max); }
public static class Random { }

public static class Time
{
	internal static List<Func<bool>> Updates = new();
	static int _frames;
	/// <summary>
	/// Time advances only through Run, at a fixed 60 frames per second, unlike Unity, where it
	/// follows real elapsed time.
	/// </summary>
	public static float time => _frames / 60f;
	
	public static void Run(float seconds)
	{
		for (int n = (int)Math.Round(seconds * 60); n > 0; n--)
		{
			_frames++;
			foreach (var update in Updates.ToArray())
				if (!update()) Updates.Remove(update);
		}
	}
}

public class Object
{
	internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
	
	public static T Instantiate<T>(T original) where T : Component
	{
		// Copies only this object's components, shallowly, and repoints fields that referred to
		// them; Unity also clones child objects.
		var copies = original.gameObject.Components.ToDictionary(c => (object)c, c => c.MemberwiseClone());
		var copy = new GameObject { Components = copies.Values.Cast<Component>().ToList() };
		copies[original.gameObject] = copy;
		foreach (var c in copy.Components)
			foreach (var field in c.GetType().GetFields(Members))
				if (field.GetValue(c) is object value && copies.ContainsKey(value)) field.SetValue(c, copies[value]);
		return (T)copies[original];
	}
}

public class GameObject : Object
{
	internal List<Component> Components = new();
	public GameObject() => AddComponent<Transform>();
	public Transform transform => (Transform)Components[0];
	public T AddComponent<T>() where T : Component, new() { var c = new T { gameObject = this }; Components.Add(c); return c; }
}

public class Component : Object
{
	public GameObject gameObject;
	public Transform transform => gameObject.transform;
	public T GetComponent<T>() => gameObject.Components.OfType<T>().FirstOrDefault();
	public void SendMessage(string methodName) => gameObject.Components.ForEach(c => c.GetType().GetMethod(methodName, Members)?.Invoke(c, null));
}

public class Transform : Component
{
	public Transform parent;
	public Vector3 localPosition { get; set; }
	/// <summary>
	/// Adds parent offsets only and ignores rotation and scale, which Unity applies.
	/// </summary>
	public Vector3 position => parent == null ? localPosition : parent.position + localPosition;
}

public class BoxCollider : Component { public Vector3 size, center; }
public class ParticleSystem : Component { public bool isPlaying { get; private set; } public void Play() => isPlaying = true; }

public class MonoBehaviour : Component
{
	List<string> _invoking = new();
	
	public void InvokeRepeating(string methodName, float time, float repeatRate)
	{
		var next = Time.time + time;
		_invoking.Add(methodName);
		Time.Updates.Add(() =>
		{
			if (_invoking.Contains(methodName) && Time.time >= next)
			{
				next += repeatRate;
				SendMessage(methodName);
			}
			return _invoking.Contains(methodName);
		});
	}
	
	public void CancelInvoke(string methodName) => _invoking.Remove(methodName);
}
