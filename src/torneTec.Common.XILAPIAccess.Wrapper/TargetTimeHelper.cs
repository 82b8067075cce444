using System;

namespace torneTec.Common.XILAPIAccess.Wrapper.XIL
{
	/// <summary>
	/// Helper class for managing a lock on a target time executed code part
	/// </summary>
	internal class TargetTimeHelper
	{
		private readonly object monitor = new object();
		private bool canExecute = true;

		/// <summary>
		/// Executes the code when not locked
		/// </summary>
		/// <param name="action">code part to execute</param>
		public void Execute(Action action)
		{
			lock (this.monitor)
			{
				while (!this.canExecute)
				{
					// Wait inside a loop guards against waking while the flag is still false.
					System.Threading.Monitor.Wait(this.monitor);
				}

				// The action runs holding the monitor, so concurrent Execute calls run one at a
				// time, and Lock cannot set the flag while one runs.
				action();
			}
		}

		/// <summary>
		/// Performs a lock with a given code part
		/// </summary>
		/// <param name="action">code part to execute in lock</param>
		public void Lock(Action action)
		{
			try
			{
				lock (this.monitor)
				{
					this.canExecute = false;
				}

				// Runs outside the monitor, so a long action does not block the flag reset; the
				// finally restores execution even if it throws.
				action();
			}
			finally
			{
				lock (this.monitor)
				{
					this.canExecute = true;
					// PulseAll wakes every waiting Execute; they then run one at a time as each
					// reacquires the monitor.
					System.Threading.Monitor.PulseAll(this.monitor);
				}
			}
		}
	}
}
