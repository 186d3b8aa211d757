namespace DALDARA.Data.Entities.Utils.UtilPcmFunction
{
    public class MoveVidBlockUtilFunction : UtilPcmFunction
    {
    }
}
