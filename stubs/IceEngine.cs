// Stand-in for IceEngine, the game's framework: a Facade that hands each notification to the registered
// mediators, and the utilities the scripts call (time format, delayed calls, level loading, the pool's GC).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace IceEngine.Interfaces
{
	public interface IMediator
	{
		void HandleNotification(int id, object body);
	}

	public interface IFacade
	{
		void RegisterMediator(IMediator mediator);
		void SendNotification(int id, object body = null);
	}
}

namespace IceEngine.Patterns
{
	using IceEngine.Interfaces;

	public class Facade : IFacade
	{
		private static Facade _instance;
		private readonly Dictionary<Type, IMediator> mediators = new Dictionary<Type, IMediator>();

		public static Facade Instance
		{
			get { return _instance ?? (_instance = new Facade()); }
		}

		/// <summary>
		/// A mediator of a type already registered takes its place.
		/// </summary>
		public void RegisterMediator(IMediator mediator)
		{
			mediators[mediator.GetType()] = mediator;
		}

		public void SendNotification(int id, object body = null)
		{
			foreach (IMediator mediator in new List<IMediator>(mediators.Values)) {
				mediator.HandleNotification(id, body);
			}
		}
	}
}

namespace IceEngine.Core
{
	public static class IceEngineCore
	{
		private static MonoBehaviour behaviour;

		public static void InitBehaviour(MonoBehaviour value)
		{
			behaviour = value;
		}

		/// <summary>
		/// The behaviour that runs the framework's coroutines; once that is gone, a kept object of its own.
		/// </summary>
		internal static MonoBehaviour Behaviour
		{
			get {
				if (behaviour == null) {
					GameObject go = new GameObject("IceEngine");
					UnityEngine.Object.DontDestroyOnLoad(go);
					behaviour = go.AddComponent<MonoBehaviour>();
				}
				return behaviour;
			}
		}
	}
}

namespace IceEngine.Utils
{
	using IceEngine.Core;

	public static class TimeUtil
	{
		/// <summary>
		/// Milliseconds as minutes and seconds, "mm:ss".
		/// </summary>
		public static string FormatMilliSecondsToString(int milliSeconds)
		{
			int seconds = milliSeconds / 1000;
			return string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
		}
	}

	public static class AsyncUtil
	{
		public static AsyncOperation async;

		public static void AsyncLoadLevel(string level)
		{
			async = Application.LoadLevelAsync(level);
		}
	}

	public static class SafeObjPool<T>
	{
		/// <summary>
		/// Lets the runtime collect what the pools have let go.
		/// </summary>
		public static void GC()
		{
			System.GC.Collect();
		}
	}
}

/// <summary>
/// Outside the IceEngine namespaces: AdToolDlg calls it without importing IceEngine.Utils.
/// </summary>
public static class DelayInvoke
{
	public static IEnumerator start(Action action, float delay)
	{
		yield return new WaitForSeconds(delay);
		action();
	}

	public static void delayDo(Action action, float delay)
	{
		IceEngine.Core.IceEngineCore.Behaviour.StartCoroutine(start(action, delay));
	}
}
