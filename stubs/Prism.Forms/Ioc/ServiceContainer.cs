// Stand-in for Prism's DryIoc container extension (Prism.DryIoc.Forms): registrations are kept as
// Microsoft.Extensions.DependencyInjection service descriptors and resolved through its ServiceProvider.
// Every registered implementation, and every concrete class that was never registered, is built by
// constructor injection through the greediest constructor whose parameters can all be resolved.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;

namespace Prism.Ioc
{
    internal sealed class ServiceContainer : IContainerRegistry, IContainerProvider
    {
        private readonly object _sync = new object();
        private readonly IServiceCollection _services = new ServiceCollection();
        private ServiceProvider _provider;

        public void Register<TFrom, TTo>() where TTo : TFrom =>
            Add(ServiceDescriptor.Transient(typeof(TFrom), _ => Construct(typeof(TTo))));

        public void RegisterSingleton<TFrom, TTo>() where TTo : TFrom =>
            Add(ServiceDescriptor.Singleton(typeof(TFrom), _ => Construct(typeof(TTo))));

        public void RegisterSingleton<T>() =>
            Add(ServiceDescriptor.Singleton(typeof(T), _ => Construct(typeof(T))));

        public void RegisterInstance<T>(T instance) =>
            Add(ServiceDescriptor.Singleton(typeof(T), instance));

        /// <summary>Builds the provider from the registrations made so far.</summary>
        public void Freeze()
        {
            GetProvider();
        }

        public T Resolve<T>() => (T)Resolve(typeof(T));

        public object Resolve(Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }

            if (IsRegistered(type))
            {
                return GetProvider().GetRequiredService(type);
            }

            if (IsConstructible(type))
            {
                return Construct(type);
            }

            throw new InvalidOperationException($"No registration for {type.FullName}, and it is not a concrete class the container can build.");
        }

        private void Add(ServiceDescriptor descriptor)
        {
            lock (_sync)
            {
                _services.Add(descriptor);
                // A registration made after the provider was built reaches the next resolve through a new
                // provider; shared instances the old provider already made are not carried over.
                _provider = null;
            }
        }

        private ServiceProvider GetProvider()
        {
            lock (_sync)
            {
                return _provider ?? (_provider = _services.BuildServiceProvider());
            }
        }

        private bool IsRegistered(Type type)
        {
            lock (_sync)
            {
                return _services.Any(d => d.ServiceType == type);
            }
        }

        private static bool IsConstructible(Type type)
        {
            var info = type.GetTypeInfo();
            return info.IsClass && !info.IsAbstract && !info.ContainsGenericParameters
                && type != typeof(string) && !typeof(Delegate).IsAssignableFrom(type)
                && info.DeclaredConstructors.Any(c => c.IsPublic && !c.IsStatic);
        }

        private object Construct(Type type)
        {
            return Construct(type, new HashSet<Type>());
        }

        private object Construct(Type type, HashSet<Type> building)
        {
            var constructor = FindConstructor(type, building);
            if (constructor == null)
            {
                throw new InvalidOperationException($"No constructor of {type.FullName} has parameters the container can all resolve.");
            }

            building.Add(type);
            try
            {
                var arguments = constructor.GetParameters().Select(p => ResolveParameter(p, building)).ToArray();
                return constructor.Invoke(arguments);
            }
            finally
            {
                building.Remove(type);
            }
        }

        private ConstructorInfo FindConstructor(Type type, HashSet<Type> building)
        {
            return type.GetTypeInfo().DeclaredConstructors
                .Where(c => c.IsPublic && !c.IsStatic)
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault(c => c.GetParameters().All(p => CanResolve(p, building)));
        }

        private bool CanResolve(ParameterInfo parameter, HashSet<Type> building)
        {
            var type = parameter.ParameterType;
            if (IsRegistered(type) || parameter.HasDefaultValue)
            {
                return true;
            }

            if (building.Contains(type) || !IsConstructible(type))
            {
                return false;
            }

            building.Add(type);
            try
            {
                return FindConstructor(type, building) != null;
            }
            finally
            {
                building.Remove(type);
            }
        }

        private object ResolveParameter(ParameterInfo parameter, HashSet<Type> building)
        {
            var type = parameter.ParameterType;
            if (IsRegistered(type))
            {
                return GetProvider().GetRequiredService(type);
            }

            if (!building.Contains(type) && IsConstructible(type) && FindConstructor(type, building) != null)
            {
                return Construct(type, building);
            }

            return parameter.DefaultValue;
        }
    }
}
