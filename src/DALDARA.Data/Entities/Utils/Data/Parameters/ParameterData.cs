/*
 * Defines the common parameter record and reads it from a binary stream, choosing a subclass by
 * the stored type code. Every record starts with name, type, offset and length, and Float and
 * Relative records then carry extra fields. The index passed in is kept on the object so that
 * later index sets can switch IsValuable per parameter. Check lets subclasses validate their own
 * settings, and the base accepts everything.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace DALDARA.Data.Entities.Utils.Data.Parameters
{
    [Serializable]
    public class ParameterData : OffsetLengthData
    {
        public string Name { get; set; }
        public ParameterDataTypes ParameterType { get; set; }

        public int Index { get; set; }
        /// <summary>
        /// Null counts as valuable downstream, because the processor treats only an explicit false
        /// as not valuable.
        /// </summary>
        public bool? IsValuable { get; set; } = true;

        public virtual bool Check(out string error)
        {
            error = null;
            return true;
        }
        
        public override string ToString() => Name;

        /// <summary>
        /// Callers pass the record's position within its list, which is the number later IsValuable
        /// index sets are matched against.
        /// </summary>
        public static ParameterData Deserialize(BinaryReader binaryReader, int index)
        {
            ParameterData parameterData = null;

            var name = binaryReader.ReadString();
            var parameterType = (ParameterDataTypes)binaryReader.ReadInt32();
            var offset = binaryReader.ReadInt64();
            var length = binaryReader.ReadInt64();
               
            // The type-specific fields must be read in exactly this order after the common ones;
            // ParameterType is not set in the initializers because each subclass constructor sets
            // it.
            switch (parameterType)
            {
                case ParameterDataTypes.Fixed:
                    parameterData = new FixedParameterData
                    {
                        BlockOffset = offset,
                        BlockLength = length,
                        Name = name,
                        Index = index,
                    };
                    break;
                case ParameterDataTypes.Float:
                    var regex = binaryReader.ReadString();
                    parameterData = new FloatParameterData
                        {
                            BlockOffset = offset,
                            BlockLength = length,
                            Name = name,
                            Regex = regex,
                            Index = index,
                        };
                    break;
                case ParameterDataTypes.Relative:
                    var relativeRegex = binaryReader.ReadString();
                    var wordOffset = binaryReader.ReadInt64();
                    var wordLength = binaryReader.ReadInt64();
                    parameterData = new RelativeParameterData
                        {
                            BlockOffset = offset,
                            BlockLength = length,
                            Name = name,
                            Regex = relativeRegex,
                            Offset = wordOffset,
                            Length = wordLength,
                            Index = index,
                        };
                    break;
                // An unknown type code throws after the common fields have already been consumed,
                // so the reader is left partway through the record.
                default: throw new ArgumentOutOfRangeException();
                    
            }
            return parameterData;
        }
    }
}
