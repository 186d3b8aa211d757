/*
 * Holds a single offset, read from the stream as one Int64 with no length field.
 */
using System.IO;

namespace DALDARA.Data.Entities.Utils.UtilPcmFunction.Data
{
    public class MoveCalibrationBlockToFullDumpData
    {
        public long BlockOffset { get; set; }

        public static MoveCalibrationBlockToFullDumpData Deserialize(BinaryReader binaryReader)
        {
            var blockData = new MoveCalibrationBlockToFullDumpData
            {
                BlockOffset = binaryReader.ReadInt64(),
            };
            return blockData;
        }
    }
}
