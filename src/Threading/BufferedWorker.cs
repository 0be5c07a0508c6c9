/*
 * Base for a producer/consumer worker. Callers Put objects into a shared list, and a subclass's
 * bufferedWork, run by Start on its own thread, takes them out in arrival order through Pop. Put
 * signals an AutoResetEvent that Pop waits on while the list is empty. Each object is wrapped in a
 * BufferedObject whose retry counter starts at zero. Dispose clears _running, which bufferedWork
 * is expected to check, and then aborts the thread.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using TorveTia.ValraDex.Log;

namespace TorveTia.ValraDex.Threading
{
	public abstract class BufferedWorker
	{
		private List<BufferedObject> buffer;
		private AutoResetEvent autoEvent;
		private Thread bufferedWriterThread;

		protected bool _running = true;

		public BufferedWorker(int BufferSize, int maxRetries)
		{
			this.buffer = new List<BufferedObject>();
			this.autoEvent = new AutoResetEvent(false);
		}

		protected abstract void bufferedWork();

		public int BufferedObjects()
		{
			return this.buffer.Count;
		}

		public void Put(Object o)
		{
			BufferedObject b = new BufferedObject(o);
			// Pop takes from the buffer on the worker thread, so every change is locked.
			lock (this.buffer)
				this.buffer.Add(b);
			LogFileHandler.writeToLogFileDev("new object received ... new size: " + this.buffer.Count, 3);
			this.autoEvent.Set();
		}
		private void Put(BufferedObject bo)
		{
			lock (this.buffer)
				this.buffer.Add(bo);
			LogFileHandler.writeToLogFileDev("new object received ... new size: " + this.buffer.Count, 3);
			this.autoEvent.Set();
		}

		/// <summary>
		/// Blocks until an item exists, then removes the oldest one, at index 0, under the lock so
		/// a concurrent Put cannot interleave.
		/// </summary>
		protected BufferedObject Pop()
		{
			while (this.buffer.Count <= 0)
			{
				this.autoEvent.WaitOne();
			}
			BufferedObject b;
			lock (this.buffer)
			{
				b = this.buffer[0];
				this.buffer.Remove(b);
			}
			LogFileHandler.writeToLogFileDev("object removed ... new size: " + this.buffer.Count, 3);
			this.autoEvent.Reset();
			return b;
		}

		public void Dispose()
		{
			_running = false;
			try
			{
				bufferedWriterThread.Abort();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Creates a new thread only when none exists or the previous one has ended, so calling it
		/// while the worker runs does nothing.
		/// </summary>
		public void Start()
		{
			if ((bufferedWriterThread == null) || (!bufferedWriterThread.IsAlive))
			{
				bufferedWriterThread = new Thread(bufferedWork);
				_running = true;
				bufferedWriterThread.Start();
			}
		}
	}
	public class BufferedObject
	{
		public Object ObjectToPersist { get; set; }
		public int PersistanceTries { get; set; }

		public BufferedObject(Object ObjectToPersist)
		{
			this.ObjectToPersist = ObjectToPersist;
			this.PersistanceTries = 0;
		}
	}
}
