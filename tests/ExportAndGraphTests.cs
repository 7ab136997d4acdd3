/*
 * Tests the EViews exporter and the graph-preview helper on a fresh module. Export is observed
 * through the text it writes to the console, and exporting nothing must publish a problem event
 * and write nothing. The graph tests follow a series from a preview with no values, through the
 * background download of its observations, to data points in which missing values or values beyond
 * the limits count as not available.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Browser.Infrastructure;
using DRIWEFA.Timeseries.Utility;
using Magellan.EViews;
using Magellan.Graph;
using Microsoft.Practices.Prism.Events;
using Models.Classification;
using Models.Timeseries;
using Unity;
using Xunit;

namespace Magellan.Tests
{
    public class ExportAndGraphTests
    {
        /// <summary>
        /// Sends Console.Out to a buffer while the action runs and restores it in finally, so a
        /// failing action cannot leave later tests writing into the buffer.
        /// </summary>
        private static string Printed(Action action)
        {
            var printed = new StringWriter();
            var console = Console.Out;
            Console.SetOut(printed);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return printed.ToString();
        }

        [Fact]
        public void ExportLoadsTheSeriesIntoEViewsAndShowsThem()
        {
            var container = Module.Start();
            var series = container.Resolve<IMagellanSearchService>().Search("gross domestic", new SelectionsModel()).Series;

            var printed = Printed(() => container.Resolve<ITimeSeriesToEViewsExporter>().Export(series));

            // The tab after each mnemonic shows that the names are written as tab-separated
            // fields.
            Assert.Contains("GDP@US\t", printed);
            Assert.Contains("FR.GDP.A\t", printed);
            Assert.Contains("Unit=Billions of euros", printed);
        }

        [Fact]
        public void ExportingNothingPublishesTheProblemAndShowsNothing()
        {
            var container = Module.Start();
            var problems = new List<string>();
            container.Resolve<IEventAggregator>().GetEvent<ImportToEViewsProblemMessageEvent>().Subscribe(problems.Add);

            var printed = Printed(() => container.Resolve<ITimeSeriesToEViewsExporter>().Export(new ITimeseriesModel[0]));

            // An empty series list publishes exactly one problem message through the shared event
            // aggregator.
            Assert.Single(problems);
            Assert.Equal("", printed);
        }

        [Fact]
        public void GraphPreviewDownloadsObservationsAndTurnsThemIntoDataPoints()
        {
            var container = Module.Start();
            var series = container.Resolve<IMagellanSearchService>().Search("unemployment", new SelectionsModel()).Series.Single();
            var helper = container.Resolve<IGraphPreviewHelper>();
            var shown = new List<ITimeseriesModel>();

            // The series has no values yet, so the first update calls back with null and starts
            // the download; SpinWait then waits up to 10 seconds for Values to be set.
            helper.UpdateGraphPreview(series, (s, settings, h) => shown.Add(s));
            Assert.Null(shown[0]);
            Assert.True(SpinWait.SpinUntil(() => series.HasValuesDownloaded, 10000));

            var points = new List<Tuple<DateTime, double>>();
            bool areAllNA;
            helper.ConvertToDataPoints(series, (date, value) => points.Add(Tuple.Create(date, value)), out areAllNA);
            Assert.False(areAllNA);
            // The series is monthly, so the fourth point lies three months after the first.
            Assert.Equal(new DateTime(2024, 4, 1), points[3].Item1);
            // The two middle observations are missing; they still produce dated points, with NaN
            // values, and areAllNA stays false because two values are real.
            Assert.Equal(new[] { 5.7, double.NaN, double.NaN, 6.1 }, points.Select(p => p.Item2));
            Assert.Equal(Frequency.FrequencyCode.Monthly, helper.GetAdjuster(series).FrequencyCode);

            shown.Clear();
            helper.UpdateGraphPreview(series, (s, settings, h) => shown.Add(s));
            // With the values already downloaded, the update calls back twice, first with null and
            // then with the series.
            Assert.Equal(new[] { null, series }, shown);
        }

        /// <summary>
        /// The limit lies between 1.0e27 and 1.1e27 in magnitude: ±1.0e27 still count as values,
        /// while ±1.1e27, like NaN, are not available, so the second row is all NA.
        /// </summary>
        [Theory]
        [InlineData(false, 1.0e27, -1.0e27)]
        [InlineData(true, 1.1e27, double.NaN, -1.1e27)]
        public void DataPointsBeyondTheLimitsAreNotAvailable(bool allNA, params double[] values)
        {
            var series = new TimeseriesModel { Frequency = "Annual", StartDate = new DateTime(2020, 1, 1), Values = values };
            bool areAllNA;

            // A null callback is passed because only the areAllNA result is checked.
            Module.Start().Resolve<IGraphPreviewHelper>().ConvertToDataPoints(series, null, out areAllNA);

            Assert.Equal(allNA, areAllNA);
        }
    }
}
