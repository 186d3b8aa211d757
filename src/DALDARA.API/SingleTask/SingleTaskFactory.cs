using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace DALDARA.API.SingleTask
{
	/// <summary>
	/// Keeps at most one task per result type T: starting a new one cancels and forgets the
	/// previous one.
	/// </summary>
	public static class SingleTaskFactory<T>
	{
		private static readonly ConcurrentDictionary<Type, SingleTaskWrapper<T>> _tasks = new ConcurrentDictionary<Type, SingleTaskWrapper<T>>();

		public static Task<T> StartNew(Func<object, T> function)
		{
			var type = typeof(T);
			SingleTaskWrapper<T> task;

			// The check and the later store are one step under the lock, so two concurrent calls
			// for the same T cannot both keep their tasks.
			lock (_tasks)
			{
				if (_tasks.ContainsKey(typeof(T)))
				{
					var prevTask = _tasks[type];
					// Cancellation only signals the token; the earlier task stops only if its function
					// watches the token or it had not started yet.
					prevTask.CancellationTokenSource.Cancel();

					_tasks.TryRemove(type, out prevTask);
				}

				var cancellationTokenSource = new System.Threading.CancellationTokenSource();

				// The token is also passed as the state object, so the function receives it as its
				// argument and can check it.
				task = new SingleTaskWrapper<T>(Task<T>.Factory.StartNew(function, cancellationTokenSource.Token, cancellationTokenSource.Token), cancellationTokenSource);

				_tasks[type] = task;
			}

			return task.Task;
		}

	}
}
