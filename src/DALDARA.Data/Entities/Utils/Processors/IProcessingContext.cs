namespace DALDARA.Data.Entities.Utils.Processors
{
    /// <summary>
    /// Input of a processor that yields a result of type T.
    /// </summary>
    public interface IProcessingContext<T>
    {
        byte[] Source { get; }
    }
}
