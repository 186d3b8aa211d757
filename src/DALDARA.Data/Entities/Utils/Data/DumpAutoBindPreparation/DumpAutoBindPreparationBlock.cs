/*
 * Reads one block's offset and length from a binary stream.
 */
using System.IO;


namespace DALDARA.Data.Entities.Utils.Data.DumpAutoBindPreparation
{
	public class DumpAutoBindPreparationBlock : OffsetLengthData
	{
		/// <summary>
		/// Reads two Int64 values in BinaryReader's little-endian order, offset first and then
		/// length, which consumes 16 bytes. Swapping the reads would swap the fields.
		/// </summary>
		public static DumpAutoBindPreparationBlock Deserialize(BinaryReader binaryReader)
		{
			return new DumpAutoBindPreparationBlock
			{
				BlockOffset = binaryReader.ReadInt64(),
				BlockLength = binaryReader.ReadInt64()
			};
		}
	}
}
