/*
 * A brand record holding a numeric Id and a Name.
 */
namespace DALDARA.Data.Entities.Utils.UtilBrand
{
    public class UtilBrand
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
