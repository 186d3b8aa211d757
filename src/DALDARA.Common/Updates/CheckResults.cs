namespace DALDARA.Common.Updates
{
    /// <summary>
    /// Outcome of SoftwareUpdateChecker.CheckAndDownloadUpdate.
    /// </summary>
    public enum CheckResults
    {
        UpToDate,
        UpdateNeeded,
        UpdateDiscarded,
        Error
    }
}
