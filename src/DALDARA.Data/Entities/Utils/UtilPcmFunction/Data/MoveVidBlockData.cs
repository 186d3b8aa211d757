/*
 * A byte range read as an offset and then a length, both Int64 values, and returned as this type
 * rather than the base OffsetLengthData.
 */
using System.IO;
using DALDARA.Data.Entities.Utils.Data;

namespace DALDARA.Data.Entities.Utils.UtilPcmFunction.Data
{
    public class MoveVidBlockData : OffsetLengthData
    {
        public static MoveVidBlockData Deserialize(BinaryReader binaryReader)
        {
            var blockData = new MoveVidBlockData
            {
                BlockOffset = binaryReader.ReadInt64(),
                BlockLength = binaryReader.ReadInt64(),
            };
            return blockData;
        }
    }
}
