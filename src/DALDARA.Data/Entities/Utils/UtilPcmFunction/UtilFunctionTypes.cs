namespace DALDARA.Data.Entities.Utils.UtilPcmFunction
{
	public enum UtilFunctionTypes
	{
		MoveCalibrationBlockUtilFunction,
		MoveVidBlockUtilFunction,
		MoveBlocksAndReplaceIdsUtilFunction,
		IdentificationFunction,
		IdentificationAndMoveCalibrationBlockFunction,
		DumpAutoBindPreparationFunction
	}
}
