using System.Collections.Generic;
using Magellan;
using Microsoft.Practices.Prism.Events;
using Models;
using Models.Classification;
using Unity;
using Unity.Lifetime;
using Xunit;

// The module's services share the server's cache folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Magellan.Tests
{
    internal static class Module
    {
        /// <summary>A container prepared as the shell (and the example) prepares it, after the module's Initialize().</summary>
        public static IUnityContainer Start()
        {
            var container = new UnityContainer();
            // ContainerControlledLifetimeManager keeps one aggregator per container, so every
            // resolve shares the same events.
            container.RegisterType<IEventAggregator, EventAggregator>(new ContainerControlledLifetimeManager());
            // Unity cannot build an interface by itself, so IResultsModel must be mapped here
            // before anything resolves it.
            container.RegisterType<IResultsModel, ResultsModel>();
            container.Resolve<MagellanModule>().Initialize();
            return container;
        }

        /// <summary>
        /// This appends to the given instance and returns it, so calls chain. The node ids are
        /// copied into a new list.
        /// </summary>
        public static SelectionsModel Select(this SelectionsModel selections, ClassificationName classification, params string[] nodeIds)
        {
            selections.Selections.Add(new SelectionModel { ClassificationId = classification, NodeIds = new List<string>(nodeIds) });
            return selections;
        }
    }
}
