/*
 * Runs a work delegate off the calling thread and then invokes a completion callback. Work runs
 * either on the thread pool or on a dedicated thread whose id is kept so it can be aborted later.
 * A worker object carries the delegate, callback and parameters to whichever thread runs them.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Brirorex.Mobile.Framework
{
	class DataQueryDispatcherWorker
	{
		DataQueryDispatcher.DoWorkDelegate _method = null;
		AsyncCallback _callback = null;
		object _parameters = null;

		private DataQueryDispatcherWorker() { }
		internal DataQueryDispatcherWorker(DataQueryDispatcher.DoWorkDelegate method, AsyncCallback callback)
		{
			this._method = method;
			this._callback = callback;
		}

		internal DataQueryDispatcherWorker(DataQueryDispatcher.DoWorkDelegate method, AsyncCallback callback, object parameters)
		{
			this._parameters = parameters;
			this._method = method;
			this._callback = callback;
		}

		/// <summary>
		/// Matches the WaitCallback signature so the pool can run the worker; the state argument is
		/// ignored.
		/// </summary>
		internal void RunMethod(object notused)
		{
			RunMethod();
		}

		internal void RunMethod()
		{
			try
			{
				this._method(this._parameters);
				// The callback runs only after the work returns normally, and it receives null
				// instead of an IAsyncResult. An exception other than ThreadAbortException from
				// either call is not caught here.
				this._callback(null);
			}
			catch (ThreadAbortException ex)
			{
				Logger.LogException(ex);
			}
		}
	}

	public static class DataQueryDispatcher
	{
		/// <summary>
		/// Maps managed thread id to thread. Entries are removed by KillThread, and by the next
		/// RunAsync once their thread has ended.
		/// </summary>
		static Dictionary<int, Thread> ms_threads = new Dictionary<int, Thread>();

		public delegate void DoWorkDelegate(object parameters);
		
		public static void RunAsyncPool(DoWorkDelegate doWork, AsyncCallback callback, object parameters)
		{
			DataQueryDispatcherWorker worker = new DataQueryDispatcherWorker(doWork, callback, parameters);
			
			// To invoke a method passing it as an argument to the callback function,
			// create a WaitCallback that represents the callback method and queue for execution.
			WaitCallback workerThreadItem = new WaitCallback(worker.RunMethod);
			ThreadPool.QueueUserWorkItem(workerThreadItem);
		}
		
		
		
		
		/// <summary>
		/// Returns the started thread's managed id, which is the key KillThread expects.
		/// </summary>
		public static int RunAsync(DoWorkDelegate doWork, AsyncCallback callback, object parameters)
		{
			DataQueryDispatcherWorker worker = new DataQueryDispatcherWorker(doWork, callback, parameters);

			Thread workerThread = new Thread(new ThreadStart(worker.RunMethod));

			if (workerThread != null)
			{
				foreach (int finishedId in new List<int>(ms_threads.Keys))
				{
					if (!ms_threads[finishedId].IsAlive)
						ms_threads.Remove(finishedId);
				}
				ms_threads[workerThread.ManagedThreadId] = workerThread;
				workerThread.Start();
				return workerThread.ManagedThreadId;
			}
			else
			{
				return -1;
			}
		}

		/// <summary>
		/// An id not in the table, or already removed, is ignored. Pool work from RunAsyncPool has
		/// no id and cannot be stopped this way.
		/// </summary>
		public static void KillThread(int id)
		{
			if (ms_threads.ContainsKey(id))
			{
				Thread workerThread = ms_threads[id];
				if (workerThread != null)
				{
					workerThread.Abort();
				}
				ms_threads.Remove(id);
			}
		}
	}
}
