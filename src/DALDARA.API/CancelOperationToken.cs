using System;

namespace DALDARA.API
{
	/// <summary>
	/// Flag and event pair that lets a running operation be told to stop; the flag stays set once
	/// cancelled.
	/// </summary>
	public class CancelOperationToken
	{
		public bool IsCanceled { get; set; }

		public event EventHandler<EventArgs> OperationCanceled;

		public void Cancel()
		{
			IsCanceled = true;
			OnOperationCanceled();
		}

		protected virtual void OnOperationCanceled()
		{
			OperationCanceled?.Invoke(this, EventArgs.Empty);
		}
	}
}
