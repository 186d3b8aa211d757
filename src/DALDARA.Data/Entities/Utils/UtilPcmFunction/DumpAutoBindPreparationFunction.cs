namespace DALDARA.Data.Entities.Utils.UtilPcmFunction
{
    public class DumpAutoBindPreparationFunction : UtilPcmFunction
    {
    }
}
