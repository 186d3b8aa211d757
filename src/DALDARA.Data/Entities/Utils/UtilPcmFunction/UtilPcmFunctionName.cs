namespace DALDARA.Data.Entities.Utils.UtilPcmFunction
{
    public class UtilPcmFunctionName
    {
        public UtilFunctionTypes Type { get; set; }
        public string Name { get; set; }
    }
}
