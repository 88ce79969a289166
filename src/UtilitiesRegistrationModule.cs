using Autofac;

namespace VALNEVIK.AccountRight.API.Core.Utilities
{
    /// <summary>
    /// Utilities Registration Autofac Module.
    /// </summary>
    public class UtilitiesRegistrationModule : Module
    {
        /// <summary>
        /// <see cref="Module.Load(ContainerBuilder)" />.
        /// </summary>
        protected override void Load(ContainerBuilder builder)
        {
            // Loading this module also loads NLogModule, so logger registration always comes with
            // it.
            builder.RegisterModule(new NLogModule());
            base.Load(builder);
        }
    }
}
