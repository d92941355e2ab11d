/*
 * Runs queued actions on named background workers, creating and starting one lazily per worker id
 * under a shared lock. QueueAction adds actions to a worker's queue and pulses it, Update calls
 * CheckStatus on each worker, and Dispose signals every worker to stop and joins it.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace NorteNia.Utilities {
    public class ThreadUtility {
		private static volatile bool disposing = false;

		private static object workersLock = new object();

		private static Dictionary<string, ThreadWorker> workers = new Dictionary<string, ThreadWorker>();

        public static void QueueAction(Action action) {
			QueueAction(action, string.Empty);
		}

		public static void QueueAction(Action action, string workerId) {
			if(disposing) {
				return;
			}

			ThreadWorker worker;
			lock(workersLock) {
				// A null action still creates and starts the worker for its id; the empty id names
				// the default worker.
				if(!workers.TryGetValue(workerId, out worker)) {
					worker = new ThreadWorker(workerId);
					workers[workerId] = worker;
					worker.Start();
				}
			}
			if(action != null) {
				lock(worker._lock) {
					worker.queue.Add(action);
					// The pulse is sent while holding the worker's lock, as Monitor.Pulse
					// requires.
					Monitor.Pulse(worker._lock);
				}
			}
		}

		public static void Update() {
			lock(workersLock) {
				foreach(var kvp in workers) {
					ThreadWorker worker = kvp.Value;
					worker.CheckStatus();
				}
			}
		}

		public static void Dispose() {
			disposing = true;
			// Taken out under the lock, so a racing QueueAction can't change the set being stopped.
			Dictionary<string, ThreadWorker> stopping;
			lock(workersLock) {
				stopping = workers;
				workers = new Dictionary<string, ThreadWorker>();
			}
			foreach(var kvp in stopping) {
				ThreadWorker worker = kvp.Value;
				worker.AddStopSignal();
				worker.Join();
			}
			// Clearing the flag only after all joins lets later calls create fresh workers again.
			disposing = false;
		}

		public ThreadUtility() {}
    }
}
