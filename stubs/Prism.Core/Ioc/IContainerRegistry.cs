// Stand-in for Prism (not served here): the container as the application registers into it and resolves from it.
using System;

namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        void Register(Type from, Type to);

        void RegisterInstance(Type type, object instance);
    }

    public interface IContainerProvider
    {
        T Resolve<T>();

        object Resolve(Type type);

        /// <summary>Resolves with the given instances taking the place of the dependencies of those types.</summary>
        object Resolve(Type type, params (Type Type, object Instance)[] parameters);
    }

    public interface IContainerExtension : IContainerRegistry, IContainerProvider
    {
    }
}
