// Stand-in for the Unity engine (UnityEngine): the members that the scripts call, and what a host needs to
// build a scene, run frames and set input. Real vector math; no physics, picture or sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class SerializeField : Attribute { }
public enum KeyCode { Space }
public enum ForceMode { Impulse }

public struct Vector3(float x, float y, float z)
{
    public float x = x, y = y, z = z;
    public static Vector3 zero => default;
    public static Vector3 up => new(0, 1, 0);
    public static Vector3 forward => new(0, 0, 1);
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : zero;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float f) => new(a.x * f, a.y * f, a.z * f);
    public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
}

public struct Quaternion(float x, float y, float z, float w)
{
    public float x = x, y = y, z = z, w = w;
    public static Quaternion identity => new(0, 0, 0, 1);

    public static Quaternion AngleAxis(float angle, Vector3 axis)
    {
        var half = angle * MathF.PI / 360;
        var a = axis.normalized * MathF.Sin(half);
        return new(a.x, a.y, a.z, MathF.Cos(half));
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) => new(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        var r = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
        return new(r.x, r.y, r.z);
    }
}

public class Object
{
    public string name;

    /// <summary>
    /// Only a GameObject is removed, at once; a component passed here is not a GameObject, so
    /// nothing happens. Unity would destroy the component, and it defers all destruction to the end
    /// of the frame.
    /// </summary>
    public static void Destroy(Object obj) => Engine.objects.Remove(obj as GameObject);
    public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
    public static T[] FindObjectsOfType<T>() where T : Object =>
        Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();

    // An active copy, its components copied; fields that pointed into the original point into the copy.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = new GameObject(original.name) { tag = original.tag };
        var map = new Dictionary<object, object> { [original] = copy };
        // Only the object's own components are copied, each shallowly, and no children are copied,
        // unlike Unity, which copies the whole hierarchy; only references to the original object
        // or its components are remapped.
        copy.components = original.components.Select(c => (Component)(map[c] = c.Clone())).ToList();
        copy.transform = (Transform)map[original.transform];
        foreach (var c in copy.components)
            for (var type = c.GetType(); type != null; type = type.BaseType)
                foreach (var f in type.GetFields(Engine.Members | BindingFlags.DeclaredOnly))
                    if (f.GetValue(c) is { } value && map.TryGetValue(value, out var mapped)) f.SetValue(c, mapped);
        (copy.transform.position, copy.transform.rotation) = (position, rotation);
        return copy;
    }
}

public class GameObject : Object
{
    internal List<Component> components = new();
    public Transform transform;
    public string tag = "Untagged";
    public bool activeSelf = true;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public GameObject gameObject => this;
    public bool activeInHierarchy => activeSelf && (transform.parent?.gameObject.activeInHierarchy ?? true);
    /// <summary>
    /// Only the flag changes here; no OnEnable or OnDisable message is sent, as Unity would send.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
    public bool CompareTag(string tag) => this.tag == tag;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T[] GetComponents<T>() => components.OfType<T>().ToArray();
    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public void SendMessage(string methodName, object value) => Array.ForEach(GetComponents<MonoBehaviour>(), b => b.Call(methodName, value));
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    internal Component Clone() => (Component)MemberwiseClone();
}

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    public Transform parent;

    public void Translate(Vector3 translation) => position += rotation * translation;
    public void Rotate(Vector3 axis, float angle) => rotation *= Quaternion.AngleAxis(angle, axis);
    public Transform Find(string name) => Engine.objects.FirstOrDefault(o => o.transform.parent == this && o.name == name)?.transform;

    // Turns about worldUp, then pitches, so that forward points at the target.
    public void LookAt(Transform target, Vector3 worldUp)
    {
        var f = (target.position - position).normalized;
        rotation = Quaternion.AngleAxis(MathF.Atan2(f.x, f.z) * 180 / MathF.PI, worldUp)
            * Quaternion.AngleAxis(-MathF.Asin(f.y) * 180 / MathF.PI, new Vector3(1, 0, 0));
    }
}

public class MonoBehaviour : Component
{
    internal bool started;

    public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);

    // The engine's messages are private methods, called by name.
    internal void Call(string method, params object[] args) => GetType().GetMethod(method, Engine.Members)?.Invoke(this, args);
}

public class Rigidbody : Component
{
    public Vector3 velocity;
    public void AddForce(Vector3 force, ForceMode mode) => velocity += force; // an impulse on a mass of 1
}

public class Collider : Component { }
public class Collision;

public class Animator : Component
{
    public Dictionary<string, float> floats;
    public void SetFloat(string name, float value) => (floats ??= new())[name] = value;
}

public class AudioSource : Component
{
    public bool isPlaying;
    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
}

public class WaitForSeconds(float seconds) { public float seconds = seconds; }
public static class Time { public static float deltaTime, timeScale = 1; }

public static class Input
{
    public static readonly Dictionary<string, float> axes = new();
    public static readonly HashSet<KeyCode> pressed = new();
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
}

public static class Mathf
{
    public static int FloorToInt(float f) => (int)MathF.Floor(f);
    public static float Abs(float f) => MathF.Abs(f);
}

public static class Random
{
    public static float Range(float min, float max) => min + (float)System.Random.Shared.NextDouble() * (max - min);
}

public static class Debug { public static void LogWarning(object message) => Console.WriteLine(message); }

public static class Application
{
    public static event Action quitting;
    public static void Quit() => quitting?.Invoke();
}

// The player loop: a frame at a time, with a physics step per 0.02 s of game time.
public static class Engine
{
    internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    internal static readonly List<GameObject> objects = new();
    static readonly List<(MonoBehaviour owner, IEnumerator routine, float due)> routines = new();
    static float clock, physics;

    public static void Frame(float step)
    {
        Time.deltaTime = step * Time.timeScale;
        clock += Time.deltaTime;
        foreach (var b in Object.FindObjectsOfType<MonoBehaviour>().Where(b => !b.started))
        {
            b.started = true;
            // When a behaviour first runs, this stub sends only Start; Awake and OnEnable, which
            // Unity also sends, are never called.
            b.Call("Start");
        }
        for (physics += Time.deltaTime; physics >= 0.02f; physics -= 0.02f)
            foreach (var b in Object.FindObjectsOfType<MonoBehaviour>()) b.Call("FixedUpdate");
        foreach (var b in Object.FindObjectsOfType<MonoBehaviour>()) b.Call("Update");
        foreach (var r in routines.Where(r => r.due <= clock).ToList())
        {
            routines.Remove(r);
            if (objects.Contains(r.owner.gameObject)) Run(r.owner, r.routine);
        }
        Input.pressed.Clear();
    }

    internal static void Run(MonoBehaviour owner, IEnumerator routine)
    {
        // Any yielded value other than WaitForSeconds makes the routine due at once, so one
        // started during Update resumes within the same frame, whereas Unity waits for the next
        // frame.
        if (routine.MoveNext()) routines.Add((owner, routine, clock + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
    }
}
