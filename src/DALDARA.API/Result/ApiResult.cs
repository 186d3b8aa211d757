using System;

namespace DALDARA.API.Result
{
	/// <summary>
	/// Result holder that reports either an exception or a cancellation, depending on which
	/// constructor was used.
	/// </summary>
	public class ApiResult<T> : IApiResult<T>
	{
		public T Result { get; protected set; }

		public Exception Exception { get; protected set; }

		/// <summary>
		/// A cancelled result has no exception, so HasError is false for it.
		/// </summary>
		public bool HasError => Exception != null;

		public bool IsCanceled { get; protected set; }

		public ApiResult(T result, Exception exception = null)
		{
			Result = result;
			Exception = exception;
		}

		public ApiResult(T result, bool isCanceled)
		{
			Result = result;
			IsCanceled = isCanceled;
		}
	}
}
