namespace DALDARA.Data.Entities.Utils.UtilPcmFunction
{
    public class MoveBlocksAndReplaceIdsUtilFunction : UtilPcmFunction
    {
    }
}
