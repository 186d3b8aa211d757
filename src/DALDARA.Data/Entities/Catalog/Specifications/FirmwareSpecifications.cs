using System.Collections.Generic;

namespace DALDARA.Data.Entities.Catalog.Specifications
{
	public class FirmwareSpecifications
	{
		public bool? WasChecksumRecalculated { get; set; }
		public IEnumerable<SupportedFlasher> SupportedFlashers { get; set; }
		public bool? ShouldMoveCalibrations { get; set; }
		public string CalibrationBlockAddress { get; set; }
		public bool CanUseUtils { get; set; }
		public decimal? PowerIncreaseFrom { get; set; }
		public decimal? PowerIncreaseTo { get; set; }
		public decimal? TorqueIncreaseFrom { get; set; }
		public decimal? TorqueIncreaseTo { get; set; }
		public ToxicityLevels? ToxicityLevel { get; set; }
		public bool? IsGboCompatible { get; set; }
		public IEnumerable<DisabledSystem> DisabledSystems { get; set; }
		public IEnumerable<RemovingConnectorInfo> RemovingConnectorsInfo { get; set; }
	}
}
