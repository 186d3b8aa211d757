namespace DALDARA.Data.Entities.Utils.UtilPcmFunction
{
    public class UtilPcmFunction
    {
        public int Id { get; set; }
        public UtilFunctionTypes Type { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
