using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DALDARA.API.Converters
{
    /// <summary>
    /// Base converter that builds a concrete subclass from a discriminator field, then fills it
    /// from the same JSON.
    /// </summary>
    public abstract class AbstractJsonConverter<T> : JsonConverter
    {
        protected abstract T Create(Type objectType, JObject jObject);

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Read-only converter; serializing through it throws.
            throw new NotImplementedException();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;
            // The whole object is loaded first so the discriminator can be read before any
            // property is bound.
            JObject jObject = JObject.Load(reader);
            T target = Create(objectType, jObject);
            // Populate fills the instance created by Create instead of letting the serializer pick
            // the declared base type.
            serializer.Populate(jObject.CreateReader(), target);
            return target;
        }

        public override bool CanConvert(Type objectType)
        {
            return typeof(T).IsAssignableFrom(objectType);
        }

        /// <summary>
        /// True only when the field is present and has the given token type; a string "1" does not
        /// count as Integer.
        /// </summary>
        protected static bool FieldExists(JObject jObject, string name, JTokenType type)
        {
            JToken value;
            return jObject.TryGetValue(name, out value) && value.Type == type;
        }
    }
}
