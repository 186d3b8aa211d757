using DALDARA.Data.Entities.Utils.UtilPcmFunction.Result;

namespace DALDARA.Data.Entities.Utils.Processors
{
    public interface IProcessor<TContext, TResult> where TContext : IProcessingContext<TResult>
    {
        FunctionApplyResult<TResult> Process(TContext context);
    }
}
