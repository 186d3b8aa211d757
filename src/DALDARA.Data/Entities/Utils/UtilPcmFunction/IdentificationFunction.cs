namespace DALDARA.Data.Entities.Utils.UtilPcmFunction
{
    public class IdentificationFunction : UtilPcmFunction
    {
    }
}
