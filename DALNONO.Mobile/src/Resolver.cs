using System;
using Autofac;

namespace DALNONO.Mobile
{
    /// <summary>
    /// Resolves services, views and view models from the container that Bootstrapper builds.
    /// </summary>
    public static class Resolver
    {
        private static IContainer container;

        /// <summary>
        /// Sets the container every later Resolve call reads from.
        /// </summary>
        public static void Initialize(IContainer builtContainer)
        {
            container = builtContainer;
        }

        public static T Resolve<T>()
        {
            return container.Resolve<T>();
        }

        public static object Resolve(Type type)
        {
            return container.Resolve(type);
        }
    }
}
