namespace DALDARA.Controls.ChipToolsEventArgs
{
    /// <summary>
    /// The values are the grid column indexes IdentificationAndMoveFunctionApplier writes to.
    /// </summary>
    public enum DumpTypes
    {
        Original = 1,
        Modified = 2
    }
}
