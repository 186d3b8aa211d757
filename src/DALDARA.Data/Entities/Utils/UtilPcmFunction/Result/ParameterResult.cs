/*
 * One extracted parameter, as produced by the identification processor: its name, its decoded text
 * value, and whether it counts as valuable.
 */
namespace DALDARA.Data.Entities.Utils.UtilPcmFunction.Result
{
    public class ParameterResult
    {
        public ParameterResult(string name, string value, bool isValuable)
        {
            Name = name;
            Value = value;
            IsValuable = isValuable;
        }

        public string Name { get; set; }
        public string Value { get; set; }
        public bool IsValuable { get; set; }
    }
}
