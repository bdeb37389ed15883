// Stand-in for Prism (not served here): a small container that builds classes through their constructors.
using System.Reflection;

namespace Prism.Ioc
{
    public interface IContainerProvider
    {
        object Resolve(Type type);
        object Resolve(Type type, string name);
    }

    public interface IContainerRegistry
    {
        IContainerRegistry RegisterInstance(Type type, object instance);
        IContainerRegistry RegisterSingleton(Type from, Type to);
        IContainerRegistry Register(Type from, Type to, string? name = null);
    }

    public static class ContainerExtensions
    {
        public static T Resolve<T>(this IContainerProvider provider) => (T)provider.Resolve(typeof(T));

        public static IContainerRegistry RegisterInstance<T>(this IContainerRegistry registry, T instance)
            => registry.RegisterInstance(typeof(T), instance!);

        public static IContainerRegistry RegisterSingleton<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom
            => registry.RegisterSingleton(typeof(TFrom), typeof(TTo));

        /// <summary>Registers a view under its class name, the name RequestNavigate is given.</summary>
        public static IContainerRegistry RegisterForNavigation<TView>(this IContainerRegistry registry, string? name = null)
            => registry.Register(typeof(object), typeof(TView), name ?? typeof(TView).Name);
    }

    public class Container : IContainerProvider, IContainerRegistry
    {
        private readonly Dictionary<(Type, string?), Func<object>> _factories = new();

        public IContainerRegistry RegisterInstance(Type type, object instance)
        {
            _factories[(type, null)] = () => instance;
            return this;
        }

        public IContainerRegistry RegisterSingleton(Type from, Type to)
        {
            var instance = new Lazy<object>(() => Create(to));
            _factories[(from, null)] = () => instance.Value;
            return this;
        }

        public IContainerRegistry Register(Type from, Type to, string? name = null)
        {
            _factories[(from, name)] = () => Create(to);
            return this;
        }

        public object Resolve(Type type) => _factories.TryGetValue((type, null), out var factory) ? factory() : Create(type);

        public object Resolve(Type type, string name) => _factories[(typeof(object), name)]();

        private object Create(Type type)
        {
            if (type.IsInterface || type.IsAbstract)
                throw new InvalidOperationException($"No registration for {type}");
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            var arguments = constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray();
            return constructor.Invoke(arguments);
        }
    }
}

namespace Prism.Modularity
{
    using Prism.Ioc;

    public interface IModule
    {
        void RegisterTypes(IContainerRegistry containerRegistry);
        void OnInitialized(IContainerProvider containerProvider);
    }

    public interface IModuleCatalog
    {
        IModuleCatalog AddModule(Type moduleType);
    }

    public static class ModuleCatalogExtensions
    {
        public static IModuleCatalog AddModule<T>(this IModuleCatalog catalog) where T : IModule => catalog.AddModule(typeof(T));
    }

    public class ModuleCatalog : IModuleCatalog
    {
        public List<Type> Modules { get; } = new();

        public IModuleCatalog AddModule(Type moduleType)
        {
            Modules.Add(moduleType);
            return this;
        }
    }
}
