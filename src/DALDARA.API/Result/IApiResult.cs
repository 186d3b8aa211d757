using System;

namespace DALDARA.API.Result
{
	/// <summary>
	/// Read-only view of an API call's outcome; covariant in the result type.
	/// </summary>
	public interface IApiResult<out TResult>
	{
		TResult Result { get; }
		Exception Exception { get; }
		bool HasError { get; }
		bool IsCanceled { get; }
	}
}
