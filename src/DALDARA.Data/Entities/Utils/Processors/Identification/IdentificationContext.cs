/*
 * Bundles the input for identification: the source bytes and the three parameter groups that the
 * processor walks in turn, fixed first, then float, then relative.
 */
namespace DALDARA.Data.Entities.Utils.Processors.Identification
{
    using System.Collections.Generic;
    using DALDARA.Data.Entities.Utils.Data.Parameters;
    using DALDARA.Data.Entities.Utils.UtilPcmFunction.Result;

    public class IdentificationContext : IProcessingContext
        <IEnumerable<ParameterResult>>
    {
        /// <summary>
        /// The sequences are kept as the given references, so deferred queries such as those built
        /// by IdentificationData are re-enumerated each time they are read.
        /// </summary>
        public IdentificationContext(byte[] source,
            IEnumerable<FixedParameterData> fixedParameters,
            IEnumerable<FloatParameterData> floatParameters,
            IEnumerable<RelativeParameterData> relativeParameters)
        {
            this.Source = source;
            this.FixedParameters = fixedParameters;
            this.FloatParameters = floatParameters;
            this.RelativeParameters = relativeParameters;
        }

        public byte[] Source { get; }

        public IEnumerable<FixedParameterData> FixedParameters { get; }

        public IEnumerable<FloatParameterData> FloatParameters { get; }

        public IEnumerable<RelativeParameterData> RelativeParameters { get; }
    }
}
