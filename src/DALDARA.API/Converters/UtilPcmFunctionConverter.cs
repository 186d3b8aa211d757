using System;
using DALDARA.Data.Entities.Utils.UtilPcmFunction;
using Newtonsoft.Json.Linq;

namespace DALDARA.API.Converters
{
    /// <summary>
    /// Chooses the util function subclass from the integer Type field.
    /// </summary>
    public class UtilPcmFunctionConverter : AbstractJsonConverter<UtilPcmFunction>
    {
        protected override UtilPcmFunction Create(Type objectType, JObject jObject)
        {
            if (FieldExists(jObject, "Type", JTokenType.Integer))
            {
                JToken value = jObject.GetValue("Type");
                long typeValue = (long)value;
                // The cast wraps values outside int range, which then land in the default branch
                // if unmapped.
                var functionType = (UtilFunctionTypes)(int)typeValue;
                switch (functionType)
                {
                    case UtilFunctionTypes.MoveCalibrationBlockUtilFunction: return new MoveCalibrationBlockUtilFunction();
                    case UtilFunctionTypes.MoveVidBlockUtilFunction: return new MoveVidBlockUtilFunction();
                    case UtilFunctionTypes.MoveBlocksAndReplaceIdsUtilFunction: return new MoveBlocksAndReplaceIdsUtilFunction();
                    case UtilFunctionTypes.IdentificationFunction: return new IdentificationFunction();
                    case UtilFunctionTypes.IdentificationAndMoveCalibrationBlockFunction: return new IdentificationAndMoveCalibrationBlockFunction();
                    case UtilFunctionTypes.DumpAutoBindPreparationFunction: return new DumpAutoBindPreparationFunction();
                    default:
                        // Every new UtilFunctionTypes value needs a case here, or reading it
                        // throws.
                        throw new ArgumentOutOfRangeException();
                }
            }

            // Objects without an integer Type field cannot be read.
            throw new InvalidOperationException();
        }
    }
}
