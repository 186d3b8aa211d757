/*
 * Reads a count-prefixed list of function data entries, then an optional trailing section that
 * sets IsValuable on each entry's parameters from a per-entry index set. The trailing section
 * comes after all entries. If it is absent or an error occurs in it, flags not yet reached keep
 * their default values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DALDARA.Data.Entities.Utils.Data;
using DALDARA.Data.Entities.Utils.Data.IdentificationAndMoveCalibrationBlock;
using DALDARA.Data.Entities.Utils.Data.Parameters;
using DALDARA.Data.Entities.Utils.UtilPcm;
using DALDARA.Data.Entities.Utils.UtilPcmFunction.Result;

namespace DALDARA.Data.Entities.Utils.UtilPcmFunction.Data
{
    public class IdentificationAndMoveCalibrationBlockData
    {
        public IEnumerable<IdentificationAndMoveCalibrationBlockFunctionData> FunctionData { get; set; }

        public static IdentificationAndMoveCalibrationBlockData Deserialize(BinaryReader binaryReader)
        {
            var count = binaryReader.ReadInt32();
            var blocks = new List<IdentificationAndMoveCalibrationBlockFunctionData>();
            for (var i = 0; i < count; i++)
            {
                blocks.Add(IdentificationAndMoveCalibrationBlockFunctionData.Deserialize(binaryReader));
            }
            // A stream that ends right after the entries makes ReadBoolean throw. The empty catch
            // keeps the entries already read, and it does the same for any later error, even after
            // some entries' flags have changed.
            try
            {
                var isNotNullExtended = binaryReader.ReadBoolean();
                if (isNotNullExtended)
                {
                    var flagSetCount = binaryReader.ReadInt32();
                    // A set count that differs from the entry count skips the section, so flags
                    // cannot land on the wrong entries; with 2 entries and a stored count of 3,
                    // nothing more is read.
                    if (flagSetCount == count)//более безопасное применение
                    {
                        for (var i = 0; i < flagSetCount; i++)
                        {
                            var indexCount = binaryReader.ReadInt32();
                            var hashset = new HashSet<int>();
                            for (var j = 0; j < indexCount; j++)
                            {
                                hashset.Add(binaryReader.ReadInt32());
                            }
                            var functionData = blocks[i];
                            // The Cast gives the three typed sequences a common element type so
                            // they can be concatenated; any parameter whose Index is missing from
                            // the set becomes not valuable.
                            foreach (var parameter in functionData.FixedParameters.Cast<ParameterData>().Concat(functionData.FloatParameters).Concat(functionData.RelativeParameters) )
                            {
                                parameter.IsValuable = hashset.Contains(parameter.Index);
                            } 
                        }
                    } 
                }

            }
            catch
            {
            }
            return new IdentificationAndMoveCalibrationBlockData
            {
                FunctionData = blocks,
            };
        }
    }
}
