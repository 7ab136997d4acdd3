/*
 * Registers the module's services with the Unity container when Prism initializes the module.
 * Registrations given a ContainerControlledLifetimeManager are singletons shared within the
 * container; the rest produce a new instance on every resolve. Nothing is built here, because
 * Unity creates objects only when they are resolved. As a result, the order of the registrations
 * does not affect dependencies.
 */
using System.Diagnostics.CodeAnalysis;
using IHS.DataInsight.Database.Edx.Configuration;
using IHS.DataInsight.Database.Edx.Contracts;
using Magellan.Timeseries.AttributesDecode;
using Magellan.Dictionaries;
using Magellan.Proxy;
using Magellan.Searching;
using Magellan.Timeseries;
using Magellan.Graph;
using Magellan.EViews;
using Magellan.Cache;
using Magellan.MagellanSession;
using Microsoft.Practices.Prism.Modularity;
using Unity;
using Unity.Lifetime;
using Browser.Infrastructure;
using Models;
using Models.Profile;
using Models.ResultsColumns;
using Models.Timeseries;

namespace Magellan
{
    [ExcludeFromCodeCoverage]
    public class MagellanModule : IModule
    {
        #region Fields

        private IUnityContainer _container;

        #endregion

        #region Constructors

        /// <summary>
        /// Prism supplies the container, which is kept so Initialize can register into it.
        /// </summary>
        public MagellanModule(IUnityContainer container)
        {
            _container = container;
        }

        #endregion

        #region IModule implementation

        public void Initialize()
        {
            // These graph, Edx and EViews mappings are transient, so each resolve or injection
            // gets a new object.
            _container.RegisterType<IGraphPreviewSettings, GraphPreviewSettings>();
            _container.RegisterType<IGraphPreviewHelper, GraphPreviewHelper>();
            _container.RegisterType<IEdxInteractionCallServiceResolver, DefaultEdxInteractionCallServiceResolver>();
            _container.RegisterType<IServiceIHSDatabaseEdx, EdxInteractionServiceProxy>();
         
            _container.RegisterType<ITimeSeriesToEViewsConverter, TimeSeriesToEViewsConverter>();
            _container.RegisterType<ITimeSeriesToEViewsExporter, TimeSeriesToEViewsExporter>();

            // The converter holds no fields, yet it is still registered as a singleton, so one
            // instance is shared.
            _container.RegisterType<IConverter, Converter>(new ContainerControlledLifetimeManager());


            // The proxy, search, classification and dictionary services are singletons. As a
            // result, the classification download and dictionary loading in DictionariesProvider's
            // constructor run once per container.
            _container.RegisterType<IMagellanProxy, MagellanProxy>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IMagellanSearchService, MagellanSearchService>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IClassificationRetriever, ClassificationRetriever>(new ContainerControlledLifetimeManager());
            _container.RegisterType<ICachedClassificationRetriever, CachedClassificationRetriever>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IClassificationLoaderService, ClassificationLoaderService>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IDictionariesProvider, DictionariesProvider>(new ContainerControlledLifetimeManager());

            // ResultsModelFactory resolves this factory in its constructor, so every results
            // factory shares the one timeseries factory.
            _container.RegisterType<ITimeseriesModelFactory, TimeseriesModelFactory>(new ContainerControlledLifetimeManager());
            _container.RegisterType<ITimeseriesAttributeDecoder, TimeseriesAttributeDecoder>();

            _container.RegisterType<IResultsModelFactory, ResultsModelFactory>();
            _container.RegisterType<ITimeseriesNameBuilder, TimeseriesNameBuilder>();
            // A timeseries model is transient, so each resolve creates a separate model.
            _container.RegisterType<ITimeseriesModel, TimeseriesModel>();
            _container.RegisterType<IUserProfileModel, UserProfileModel>(new ContainerControlledLifetimeManager());
            _container.RegisterType<ISession, SessionStub>();
            // Global settings are a singleton, so the boolean and seasonal-adjustment tables that
            // DictionariesProvider keeps refer to the same shared objects.
            _container.RegisterType<IGlobalSettings, GlobalSettings>(new ContainerControlledLifetimeManager());
            _container.RegisterType<ISearchInResultsParameters, SearchInResultsParameters>();
            _container.RegisterType<ICommandLineRetriever, CommandLineRetriever>();
            _container.RegisterType<ICommandLineParser, CommandLineParser>();

            _container.RegisterType<IColumnsVisibility, ColumnsVisibility>();
        }

        #endregion
    }
}
