using Unity;

namespace ObsaDex.DependencyInjection
{
    /// <summary>
    /// Resolves and registers through a Unity container; resolving an unregistered interface
    /// throws Unity's ResolutionFailedException.
    /// </summary>
    public class UnityContainerAdapter
    {
        private readonly IUnityContainer _container = new UnityContainer();

        public T Resolve<T>()
        {
            return _container.Resolve<T>();
        }

        public void RegisterType<TFrom, TTo>() where TTo : TFrom
        {
            _container.RegisterType<TFrom, TTo>();
        }

        public void RegisterInstance<T>(T instance)
        {
            _container.RegisterInstance(instance);
        }
    }
}
