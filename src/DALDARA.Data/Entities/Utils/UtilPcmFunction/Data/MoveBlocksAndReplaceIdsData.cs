/*
 * Reads two count-prefixed lists from a stream in a fixed order: code blocks, then identifier
 * replacement pairs.
 */
using System.Collections.Generic;
using System.IO;
using DALDARA.Data.Entities.Utils.Data;

namespace DALDARA.Data.Entities.Utils.UtilPcmFunction.Data
{
    public class MoveBlocksAndReplaceIdsData
    {
        /// <summary>
        /// The initializers give a new instance empty lists; Deserialize replaces both with the
        /// lists it reads.
        /// </summary>
        public List<CodeBlock> CodeBlocks { get; set; } = new List<CodeBlock>();
        public List<ReplaceIdData> IdsToReplace { get; set; } = new List<ReplaceIdData>();
        
        public static MoveBlocksAndReplaceIdsData Deserialize(BinaryReader binaryReader)
        {
            var data = new MoveBlocksAndReplaceIdsData();
            var count = binaryReader.ReadInt32();
            var blocks = new List<CodeBlock>();
            for (var i = 0; i < count; i++) blocks.Add(CodeBlock.Deserialize(binaryReader));

            // The second count follows directly after the last code block, so each CodeBlock must
            // consume exactly its own fields.
            var idCount = binaryReader.ReadInt32();
            var ids = new List<ReplaceIdData>();
            for (var j = 0; j < idCount; j++) ids.Add(ReplaceIdData.Deserialize(binaryReader));

            data.CodeBlocks = blocks;
            data.IdsToReplace = ids;
            return data;
        }
    }
}
