using System;
using System.Linq;
using Autofac;
using Autofac.Core;

namespace VALNEVIK.AccountRight.API.Core.Utilities.Extensions
{
    /// <summary>
    /// Supplies each registered component's constructor parameters of type TLogger with a logger
    /// made for that component's own type.
    /// </summary>
    /// <typeparam name="TLogger">The logger type.</typeparam>
    public abstract class LogModule<TLogger> : Module
    {
        /// <summary>
        /// Creates the logger for type
        /// </summary>
        /// <param name="type">Type</param>
        /// <returns>The logger.</returns>
        protected abstract TLogger CreateLoggerFor(Type type);

        /// <summary>
        /// <see cref="Module.AttachToComponentRegistration(IComponentRegistry, IComponentRegistration)" />.
        /// </summary>
        protected override void AttachToComponentRegistration(IComponentRegistry componentRegistry, IComponentRegistration registration)
        {
            var type = registration.Activator.LimitType;
            registration.Preparing += (sender, args) =>
            {
                args.Parameters = args.Parameters.Union(new[]
                {
                    new ResolvedParameter((p, c) => p.ParameterType == typeof(TLogger), (p, c) => CreateLoggerFor(type))
                });
            };
        }
    }
}
