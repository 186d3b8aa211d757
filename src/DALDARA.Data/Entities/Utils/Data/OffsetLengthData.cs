/*
 * Describes a byte range by start offset and length, read from a stream as two little-endian Int64
 * values with the offset first.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace DALDARA.Data.Entities.Utils.Data
{
    [Serializable]
    public class OffsetLengthData
    {
        public long BlockOffset { get; set; }

        public static OffsetLengthData Deserialize(BinaryReader binaryReader)
        {
            var blockData = new OffsetLengthData
            {
                BlockOffset = binaryReader.ReadInt64(),
                BlockLength = binaryReader.ReadInt64()
            };
            return blockData;
        }
        
        /// <summary>
        /// Prints an inclusive range in hex with at least eight digits, so offset 0x1000 with
        /// length 0x100 gives 00001000:000010FF.
        /// </summary>
        public override string ToString() => 
            $"{BlockOffset.ToString("X8")}:{(BlockOffset + BlockLength - 1).ToString("X8")}";

        /// <summary>
        /// The default of 1 makes a fresh instance cover the single byte at BlockOffset.
        /// </summary>
        public long BlockLength { get; set; } = 1;
    }
}
