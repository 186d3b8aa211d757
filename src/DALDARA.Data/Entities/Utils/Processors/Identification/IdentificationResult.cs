/*
 * Pairs a success flag with the parameter results; both are set at construction and are read-only
 * afterwards.
 */
using System.Collections.Generic;
using DALDARA.Data.Entities.Utils.UtilPcmFunction.Result;

namespace DALDARA.Data.Entities.Utils.Processors.Identification
{
    public class IdentificationResult : IProcessingResult<IEnumerable<ParameterResult>>
    {
        public IdentificationResult(bool success, IEnumerable<ParameterResult> result)
        {
            Success = success;
            Result = result;
        }

        public bool Success { get; }
        public IEnumerable<ParameterResult> Result { get; }
    }
}
