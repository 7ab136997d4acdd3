/*
 * Builds a Unity container, registers one shared event aggregator and the results model, then
 * initializes the Magellan module. It resolves the search service, searches with the command-line
 * arguments as the keyword and an empty selection, and prints one tab-separated line per series
 * found.
 */
using System;
using Browser.Infrastructure;
using Magellan;
using Microsoft.Practices.Prism.Events;
using Models;
using Models.Classification;
using Unity;
using Unity.Lifetime;

namespace Example
{
    /// <summary>Does the shell's part: prepares the container, starts the module and searches for the keyword given.</summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var container = new UnityContainer();
            // ContainerControlledLifetimeManager makes every resolve return the same aggregator
            // instance.
            container.RegisterType<IEventAggregator, EventAggregator>(new ContainerControlledLifetimeManager());
            container.RegisterType<IResultsModel, ResultsModel>();
            container.Resolve<MagellanModule>().Initialize();

            // Arguments are joined with spaces, so {"gdp", "uk"} gives the keyword "gdp uk", and
            // no arguments give an empty keyword.
            IResultsModel results = container.Resolve<IMagellanSearchService>().Search(string.Join(" ", args), new SelectionsModel());
            foreach (var series in results.Series)
            {
                Console.WriteLine("{0}\t{1}\t{2:yyyy-MM-dd}\t{3:yyyy-MM-dd}", series.SeriesName, series.Frequency, series.StartDate, series.EndDate);
            }
        }
    }
}
