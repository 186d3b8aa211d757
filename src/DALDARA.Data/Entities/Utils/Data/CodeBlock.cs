/*
 * Holds a named code block: a name, an offset/length range and code bytes that round-trip through
 * a text form via the Code property.
 */
using System.IO;

namespace DALDARA.Data.Entities.Utils.Data
{
    public class CodeBlock
    {
        public string Name { get; set; }

        public OffsetLengthData OffsetLengthData { get; set; }

        public string Code
        {
            get => CodeData?.ToHexString();
            set => CodeData = value?.ToByteArray();
        }

        public byte[] CodeData { get; set; }

        public override string ToString() => Name;

        /// <summary>
        /// Stream order is a length-prefixed name, then two Int64 range values, then the code text,
        /// which the Code setter converts into CodeData.
        /// </summary>
        public static CodeBlock Deserialize(BinaryReader binaryReader)
        {
            var codeBlock = new CodeBlock
            {
                Name = binaryReader.ReadString(),
                OffsetLengthData = OffsetLengthData.Deserialize(binaryReader),
                Code = binaryReader.ReadString(),
            };
            return codeBlock;
        }
    }
}
