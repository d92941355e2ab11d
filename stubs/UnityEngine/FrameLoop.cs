// Stand-in for Unity's player loop, which the host runs: a behaviour is woken (Awake) when it is
// added, started before its first Update, then updated each frame; Quit ends the application.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class FrameLoop
	{
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

		internal static void Add(MonoBehaviour behaviour)
		{
			behaviours.Add(behaviour);
			Call(behaviour, "Awake");
		}

		internal static void Remove(MonoBehaviour behaviour)
		{
			behaviours.Remove(behaviour);
		}

		// One frame after real_seconds have passed; deltaTime is capped and scaled as in Unity.
		public static void Frame(float real_seconds)
		{
			Time.realtimeSinceStartup += real_seconds;
			Time.deltaTime = Mathf.Min(real_seconds, Time.maximumDeltaTime) * Time.timeScale;
			foreach (MonoBehaviour b in Live())
			{
				if (!b.started)
				{
					b.started = true;
					Call(b, "Start");
				}
				Call(b, "Update");
			}
			foreach (MonoBehaviour b in Live()) Call(b, "LateUpdate");
		}

		public static void Quit()
		{
			foreach (MonoBehaviour b in behaviours.ToArray()) Call(b, "OnApplicationQuit");
			behaviours.Clear();
		}

		static List<MonoBehaviour> Live()
		{
			return behaviours.FindAll(b => b.enabled && b.gameObject.activeSelf);
		}

		static void Call(MonoBehaviour behaviour, string method)
		{
			BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			MethodInfo m = behaviour.GetType().GetMethod(method, flags, null, Type.EmptyTypes, null);
			if (m != null) m.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}
}
