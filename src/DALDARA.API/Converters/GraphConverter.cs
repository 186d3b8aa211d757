using System;
using DALDARA.Data.Entities.Graph;
using Newtonsoft.Json.Linq;

namespace DALDARA.API.Converters
{
    /// <summary>
    /// Chooses the MeasurementGraph subclass from the integer GraphForm field.
    /// </summary>
    public class GraphConverter : AbstractJsonConverter<MeasurementGraph>
    {
        protected override MeasurementGraph Create(Type objectType, JObject jObject)
        {
            if (FieldExists(jObject, "GraphForm", JTokenType.Integer))
            {
                JToken value = jObject.GetValue("GraphForm");
                // Values beyond int range wrap silently when cast to int.
                long graphFormValue = (long)value;
                var graphForm = (GraphForms)(int)graphFormValue;
                switch (graphForm)
                {
                    case GraphForms.Editor: return new EditorMeasurementGraph();
                    case GraphForms.File: return new FileMeasurementGraph();
                    default:
                        // Known enum values without a mapped class throw here.
                        throw new ArgumentOutOfRangeException();
                }
            }

            // A missing or non-integer GraphForm field throws.
            throw new InvalidOperationException();
        }
    }
}
