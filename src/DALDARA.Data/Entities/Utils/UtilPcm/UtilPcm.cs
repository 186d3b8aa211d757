namespace DALDARA.Data.Entities.Utils.UtilPcm
{
    public class UtilPcm
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public UtilBrand.UtilBrand Brand { get; set; }
    }
}
