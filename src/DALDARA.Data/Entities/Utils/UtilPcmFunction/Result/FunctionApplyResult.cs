/*
 * Represents the outcome of applying a function: a success flag, a failure reason, and, for the
 * generic form, a result value. The static helpers build either form, and a generic failure leaves
 * Result at its default.
 */
using DALDARA.Data.Entities.Utils.UtilPcmFunction.Data;

namespace DALDARA.Data.Entities.Utils.UtilPcmFunction.Result
{
    public class FunctionApplyResult
    {
        public FunctionApplyResult(bool isSuccessful, string reason = null)
        {
            IsSuccessful = isSuccessful;
            Reason = reason;
        }

        public bool IsSuccessful { get; }
        public string Reason { get; }

        public static FunctionApplyResult Fail(string reason)
        {
            return new FunctionApplyResult(false, reason);
        }

        public static FunctionApplyResult Success()
        {
            return new FunctionApplyResult(true);
        }

        public static FunctionApplyResult<T> Success<T>(T result)
        {
            return new FunctionApplyResult<T>(result);
        }

        public static FunctionApplyResult<T> Fail<T>(string reason)
        {
            return new FunctionApplyResult<T>(reason);
        }
    }

    public class FunctionApplyResult<T> : FunctionApplyResult
    {
        public FunctionApplyResult(T result):base(true)
        {
            Result = result;
        }

        /// <summary>
        /// For T equal to string, a direct new FunctionApplyResult&lt;string&gt;(text) binds to
        /// this failure constructor as the more specific overload, so success values should go
        /// through Success&lt;T&gt;.
        /// </summary>
        public FunctionApplyResult(string reason):base(false, reason)
        {
        }

        public T Result { get; }
    }
}
