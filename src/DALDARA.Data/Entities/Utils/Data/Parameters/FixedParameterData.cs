/*
 * A parameter taken verbatim from its byte range; the constructor sets the Fixed tag.
 */
namespace DALDARA.Data.Entities.Utils.Data.Parameters
{
    public class FixedParameterData : ParameterData
    {
        public FixedParameterData()
        {
            ParameterType = ParameterDataTypes.Fixed;
        }
    }
}
