/*
 * Reads a count-prefixed list of parameter records and splits them by type into three sequences.
 * It then optionally reads a set of parameter indices that marks which parameters are valuable.
 * Each record's index is its position in the stream, which is the number the index set refers to.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DALDARA.Data.Entities.Utils.Data.Parameters;

namespace DALDARA.Data.Entities.Utils.UtilPcmFunction.Data
{
    public class IdentificationData
    {
        public IEnumerable<FixedParameterData> FixedParameterIdentificationDatas { get; set; }

        public IEnumerable<FloatParameterData> FloatParameterIdentificationDatas { get; set; }

        public IEnumerable<RelativeParameterData> RelativeParameterIdentificationDatas { get; set; }

        public static IdentificationData Deserialize(BinaryReader binaryReader)
        {
            var count = binaryReader.ReadInt32();
            var parameterDatas = new List<ParameterData>();
            // Passing i records each parameter's position, so the index set below can find it.
            for (var i = 0; i < count; i++) parameterDatas.Add(ParameterData.Deserialize(binaryReader, i));
            // These are deferred LINQ queries over one list, so each enumeration re-filters the
            // same objects, and IsValuable changes made through one query are seen by later reads.
            // The casts succeed because each subclass constructor sets the matching ParameterType.
            var res = new IdentificationData
            {
                FixedParameterIdentificationDatas = parameterDatas.Where(x => x.ParameterType == ParameterDataTypes.Fixed).Cast<FixedParameterData>(),
                FloatParameterIdentificationDatas = parameterDatas.Where(x => x.ParameterType == ParameterDataTypes.Float).Cast<FloatParameterData>(),
                RelativeParameterIdentificationDatas = parameterDatas.Where(x => x.ParameterType == ParameterDataTypes.Relative).Cast<RelativeParameterData>()
            };
            // If the stream ends right after the records, ReadBoolean throws, and the empty catch
            // leaves every parameter at its default IsValuable of true.
            try
            {
                var isNotNullExtended = binaryReader.ReadBoolean();
                if (isNotNullExtended)
                {
                    var indexCount = binaryReader.ReadInt32();
                    var hashset = new HashSet<int>();
                    for (var i = 0; i < indexCount; i++)
                    {
                        hashset.Add(binaryReader.ReadInt32());
                    }

                    // Parameters not listed in the set become false. With indexCount = 0, every
                    // parameter is marked not valuable.
                    foreach (var parameter in res.FixedParameterIdentificationDatas.Cast<ParameterData>().Concat(res.FloatParameterIdentificationDatas).Concat(res.RelativeParameterIdentificationDatas))
                    {
                        parameter.IsValuable = hashset.Contains(parameter.Index);
                    }

                }
            }
            catch
            {
            }
            return res;
        }
    }
}
