namespace DALDARA.Data.Entities.Utils.UtilPcmFunction
{
    public class MoveCalibrationBlockUtilFunction : UtilPcmFunction
    {
    }
}
