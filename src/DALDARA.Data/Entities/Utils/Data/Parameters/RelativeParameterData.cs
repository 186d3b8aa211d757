/*
 * A parameter that uses a regex match as an anchor and reads a fixed-length word at an offset from
 * it.
 */
namespace DALDARA.Data.Entities.Utils.Data.Parameters
{
    using System.Text.RegularExpressions;
    using System.Xml.Serialization;

    public class RelativeParameterData : ParameterData
    {
        public RelativeParameterData()
        {
            this.ParameterType = ParameterDataTypes.Relative;
        }

        public string Regex { get; set; }

        /// <summary>
        /// A negative value counts back from the match start; zero or a positive value counts
        /// forward from the match end.
        /// </summary>
        public long Offset { get; set; }

        /// <summary>
        /// Number of bytes read as the value; a word falling outside the block yields an empty
        /// value.
        /// </summary>
        public long Length { get; set; }

        public override bool Check(out string error)
        {
            try
            {
                new Regex(this.Regex);
                error = null;
                return true;
            }
            catch
            {
                error = "Введите корректное регулярное выражение";
                return false;
            }
        }
    }
}
