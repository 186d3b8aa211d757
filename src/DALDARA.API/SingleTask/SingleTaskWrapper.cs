using System.Threading;
using System.Threading.Tasks;

namespace DALDARA.API.SingleTask
{
	/// <summary>
	/// Pairs a started task with the source that can cancel it.
	/// </summary>
	public class SingleTaskWrapper<T>
	{
		public CancellationTokenSource CancellationTokenSource { get; set; }
		
		public Task<T> Task { get; set; }

		internal SingleTaskWrapper(Task<T> task, CancellationTokenSource cancellationTokenSource)
		{
			Task = task;
			CancellationTokenSource = cancellationTokenSource;
		}
	}
}
