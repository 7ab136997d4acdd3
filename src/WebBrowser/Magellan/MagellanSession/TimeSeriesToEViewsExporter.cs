/*
 * Exports timeseries models to EViews. The models are converted to DTOs and passed to the
 * service's LoadSeries. On success the service is asked to show the database. When the result
 * carries an exception, its message is published as an ImportToEViewsProblemMessageEvent instead,
 * and the database is not shown.
 */
namespace Magellan.EViews
{
    using System.Collections.Generic;
    using Browser.Infrastructure;
    using IHS.DataInsight.Database.Edx.Contracts;
    using IHS.DataInsight.Database.Edx.Shared;
    using Microsoft.Practices.Prism.Events;
    using Models.Timeseries;

    public class TimeSeriesToEViewsExporter : ITimeSeriesToEViewsExporter
    {
        private readonly IServiceIHSDatabaseEdx _service;
        private readonly ITimeSeriesToEViewsConverter _converter;
        private readonly IEventAggregator _eventAggregator;

        public TimeSeriesToEViewsExporter(IServiceIHSDatabaseEdx service, ITimeSeriesToEViewsConverter converter, IEventAggregator eventAggregator)
        {
            _service = service;
            _converter = converter;
            _eventAggregator = eventAggregator;
        }

        public void Export(IEnumerable<ITimeseriesModel> timeseries)
        {
            IList<EViewsTimeSeriesDTO> seriesDTOs = _converter.Convert(timeseries);
            ImportToEViewsResult result = _service.LoadSeries(seriesDTOs);

            // A null result ends the export silently: nothing is published and the database is not
            // shown.
            if (result == null) return;

            if (result.Exception != null)
            {
                _eventAggregator.GetEvent<ImportToEViewsProblemMessageEvent>().Publish(result.Exception.Message);
                return;
            }

            _service.ShowDatabase();
        }
    }
}
