/*
 * A parameter whose value is the first regex match within its block, or within the whole source
 * when the range is the full-segment sentinel.
 */
namespace DALDARA.Data.Entities.Utils.Data.Parameters
{
    using System.Text.RegularExpressions;
    using System.Xml.Serialization;

    public class FloatParameterData : ParameterData
    {
        public FloatParameterData()
        {
            this.ParameterType = ParameterDataTypes.Float;
        }

        public string Regex { get; set; }

        /// <summary>
        /// Only checks that the pattern compiles; a null or malformed pattern makes the Regex
        /// constructor throw and yields false with a message asking for a valid expression.
        /// </summary>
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
