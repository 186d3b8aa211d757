namespace DALDARA.Data.Entities.Utils.Processors
{
    public interface IProcessingResult<T>
    {
        bool Success { get; }

        T Result { get; }
    }
}
