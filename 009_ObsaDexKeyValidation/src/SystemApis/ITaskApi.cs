/*
 * Interfaces for starting a task and waiting on it with a timeout, with or without a result, so
 * callers can resolve them from a container.
 */
namespace ObsaDex.KeyValidation.SystemApis
{
    public interface ITaskApi
    {
        bool Wait(int timeout);
    }


    public interface ITaskApi<out T>
    {
        bool Wait(int timeout);

        T Result { get; }
    }

    public interface ITaskFactoryApi<T>
    {
        ITaskApi<T> StartNew(System.Func<T> methodToCall);
        ITaskApi StartNew(System.Action methodToCall);
    }
}
