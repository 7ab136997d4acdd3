/*
 * Checks the wiring that the module's Initialize sets up: the exporter is registered, every
 * interface registration resolves, and once the proxy logs out the server refuses calls with a
 * SessionException.
 */
using System.Linq;
using Browser.Infrastructure;
using DRIWEFA.Exceptions;
using Magellan.EViews;
using Magellan.Proxy;
using Models.Classification;
using Unity;
using Xunit;

namespace Magellan.Tests
{
    public class ModuleTests
    {
        [Fact]
        public void InitializeRegistersServicesThatAllResolve()
        {
            var container = Module.Start();

            Assert.Contains(container.Registrations, r => r.RegisteredType == typeof(ITimeSeriesToEViewsExporter));
            foreach (var registration in container.Registrations.Where(r => r.RegisteredType.IsInterface))
            {
                Assert.NotNull(container.Resolve(registration.RegisteredType, registration.Name));
            }
        }

        [Fact]
        public void AfterLogoutTheServerRefusesCalls()
        {
            var container = Module.Start();
            var search = container.Resolve<IMagellanSearchService>();
            container.Resolve<IMagellanProxy>().Logout();

            // The search service is resolved before logout, so the refusal comes from the ended
            // session and not from a service built afterward.
            Assert.Throws<SessionException>(() => search.Count("gdp", new SelectionsModel()));
        }
    }
}
