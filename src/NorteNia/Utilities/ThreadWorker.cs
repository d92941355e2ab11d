using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace NorteNia.Utilities {
    /// <summary>
    /// One thread that runs the actions queued to it, in order. ThreadUtility adds to queue under
    /// _lock and pulses it. CheckStatus runs on the main thread each frame and logs the actions
    /// that failed on the worker since the last check.
    /// </summary>
    public class ThreadWorker {
		public readonly object _lock = new object();
		public readonly List<Action> queue = new List<Action>();

		// Queued by AddStopSignal: the thread ends when it reaches it.
		private static readonly Action stopSignal = delegate {};

		private readonly string id;
		private readonly Thread thread;
		private readonly List<Exception> errors = new List<Exception>();

		public ThreadWorker(string id) {
			this.id = id;
			thread = new Thread(Run);
			thread.IsBackground = true;
		}

		public void Start() {
			thread.Start();
		}

		public void AddStopSignal() {
			lock(_lock) {
				queue.Add(stopSignal);
				Monitor.Pulse(_lock);
			}
		}

		public void Join() {
			thread.Join();
		}

		public void CheckStatus() {
			lock(_lock) {
				foreach(Exception e in errors) {
					Debug.LogError("ThreadWorker \"" + id + "\": action failed: " + e);
				}
				errors.Clear();
			}
		}

		private void Run() {
			while(true) {
				Action action;
				lock(_lock) {
					while(queue.Count == 0) {
						Monitor.Wait(_lock);
					}
					action = queue[0];
					queue.RemoveAt(0);
				}
				if(action == stopSignal) {
					return;
				}
				try {
					action();
				}
				catch(Exception e) {
					lock(_lock) {
						errors.Add(e);
					}
				}
			}
		}
	}
}
