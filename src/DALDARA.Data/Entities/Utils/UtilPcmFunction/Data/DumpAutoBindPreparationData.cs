/*
 * Reads a count-prefixed list of preparation blocks from a stream and leaves the layout of each
 * block to DumpAutoBindPreparationBlock.Deserialize.
 */
using System.Collections.Generic;
using System.IO;
using DALDARA.Data.Entities.Utils.Data.DumpAutoBindPreparation;
using DALDARA.Data.Entities.Utils.UtilPcmFunction.Result;

namespace DALDARA.Data.Entities.Utils.UtilPcmFunction.Data
{
    public class DumpAutoBindPreparationData
    {
        public List<DumpAutoBindPreparationBlock> DumpAutoBindPreparationBlocks { get; set; }

        public static DumpAutoBindPreparationData Deserialize(BinaryReader binaryReader)
        {
            // The Int32 count sizes the list up front; a negative count makes the List constructor
            // throw, and zero yields an empty list.
            var count = binaryReader.ReadInt32();
            var blocks = new List<DumpAutoBindPreparationBlock>(count);
            for (var i = 0; i < count; i++)
            {
                blocks.Add(DumpAutoBindPreparationBlock.Deserialize(binaryReader));
            }
            return new DumpAutoBindPreparationData
            {
                DumpAutoBindPreparationBlocks = blocks,
            };
        }
    }
}
