/*
 * A named pair of byte sequences, From and To, read from a stream as three length-prefixed
 * strings; the last two are converted to bytes through the FromData and ToData setters.
 */
using System.IO;

namespace DALDARA.Data.Entities.Utils.Data
{
    public class ReplaceIdData
    {
        public string Name { get; set; }

        public string FromData
        {
            get => From.ToHexString();
            set => From = value.ToByteArray();
        }

        public string ToData
        {
            get => To.ToHexString();
            set => To = value.ToByteArray();
        }

        public override string ToString() => Name; 

        public static ReplaceIdData Deserialize(BinaryReader binaryReader)
        {
            var rid = new ReplaceIdData
            {
                Name = binaryReader.ReadString(),
                FromData = binaryReader.ReadString(),
                ToData = binaryReader.ReadString(),
            };
            return rid;
        }

        /// <summary>
        /// Both default to empty arrays, so a new instance has zero-length From and To until they
        /// are set.
        /// </summary>
        public byte[] From { get; set; } = new byte[0];
        public byte[] To { get; set; } = new byte[0];

    }
}
