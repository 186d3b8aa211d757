namespace DALDARA.Data.Entities.Utils.UtilPcmFunction
{
    public class IdentificationAndMoveCalibrationBlockFunction : UtilPcmFunction
    {
    }
}
