/*
 * Reads a function's data from a binary stream in a fixed order. It reads an Int64 dump size, then
 * a calibration block, then an Int32 count of parameters followed by each parameter, then an Int32
 * count of VID blocks followed by each block. The parameters are then split by their type tag into
 * three lists. The read order must match the writer's exactly, or every later field is misread.
 */
using DALDARA.Data.Entities.Utils.Data.Parameters;
using DALDARA.Data.Entities.Utils.UtilPcmFunction.Data;
using System.Collections.Generic;
using System.IO;
using System.Linq;


namespace DALDARA.Data.Entities.Utils.Data.IdentificationAndMoveCalibrationBlock
{
	public class IdentificationAndMoveCalibrationBlockFunctionData
	{
		public long DumpSize { get; set; }

		public IEnumerable<FixedParameterData> FixedParameters { get; set; }

		public IEnumerable<FloatParameterData> FloatParameters { get; set; }

		public IEnumerable<RelativeParameterData> RelativeParameters { get; set; }

		public MoveCalibrationBlockData CalibrationBlockData { get; set; }

		public IEnumerable<MoveVidBlockData> VidBlocks { get; set; }

		public override string ToString()
		{
			// Prints the size in KiB as a bare number when it divides evenly, and otherwise in
			// bytes with a suffix. For example, 2048 gives "2" and 1000 gives "1000 байт".
			return DumpSize % 1024 == 0 ? (DumpSize / 1024).ToString() : DumpSize + " байт";
		}

		public static IdentificationAndMoveCalibrationBlockFunctionData Deserialize(BinaryReader binaryReader)
		{
			var dumpSize = binaryReader.ReadInt64();
			var calibrationBlockData = MoveCalibrationBlockData.Deserialize(binaryReader);
			// Collects every parameter first, so the three typed lists can be filtered from one
			// pass.
			var paramList = new List<ParameterData>();
			var count = binaryReader.ReadInt32();
			// Passes each parameter's position index to its deserializer. A count of zero or less
			// reads no parameters.
			for (var i = 0; i < count; i++)
				paramList.Add(ParameterData.Deserialize(binaryReader, i));

			var blockList = new List<MoveVidBlockData>();
			// Reuses the count variable for the VID block count, which follows the parameters in
			// the stream.
			count = binaryReader.ReadInt32();
			for (var i = 0; i < count; i++)
				blockList.Add(MoveVidBlockData.Deserialize(binaryReader));

			// Each Cast requires items with a given tag to be of the matching class, or it throws
			// InvalidCastException. Parameters whose tag is none of the three are dropped. ToList
			// preserves stream order and materializes the lists now.
			return new IdentificationAndMoveCalibrationBlockFunctionData
			{
				DumpSize = dumpSize,
				FixedParameters = paramList.Where(x => x.ParameterType == ParameterDataTypes.Fixed)
					.Cast<FixedParameterData>().ToList(),
				FloatParameters = paramList
					.Where(x => x.ParameterType == ParameterDataTypes.Float)
					.Cast<FloatParameterData>().ToList(),
				RelativeParameters = paramList
					.Where(x => x.ParameterType == ParameterDataTypes.Relative)
					.Cast<RelativeParameterData>().ToList(),
				VidBlocks = blockList,
				CalibrationBlockData = calibrationBlockData
			};
		}
	}
}
