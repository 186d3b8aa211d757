/*
 * An offset/length range read from a stream as two Int64 values with the offset first, in the same
 * layout as OffsetLengthData.Deserialize but returned as this derived type.
 */
using System.IO;
using DALDARA.Data.Entities.Utils.Data;

namespace DALDARA.Data.Entities.Utils.UtilPcmFunction.Data
{
    public class MoveCalibrationBlockData : OffsetLengthData
    {
        public static MoveCalibrationBlockData Deserialize(BinaryReader binaryReader)
        {
            var blockData = new MoveCalibrationBlockData
            {
                BlockOffset = binaryReader.ReadInt64(),
                BlockLength = binaryReader.ReadInt64(),
            };
            return blockData;
        }
    }
}
