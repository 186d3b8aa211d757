using System;
using System.Runtime.Serialization;

namespace DALDARA.API
{
	/// <summary>
	/// Exception type used to carry error messages returned by the service.
	/// </summary>
	public class ApiException : Exception
	{
		public ApiException()
		{
		}

		public ApiException(string message) : base(message)
		{
		}

		public ApiException(string message, Exception innerException) : base(message, innerException)
		{
		}

		protected ApiException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
