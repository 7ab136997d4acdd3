/*
 * Declares converting a sequence of time series models into a list of EViews DTOs.
 */
using System.Collections.Generic;
using IHS.DataInsight.Database.Edx.Contracts;
using Models.Timeseries;

namespace Magellan.EViews {

	public interface ITimeSeriesToEViewsConverter {
		IList<EViewsTimeSeriesDTO> Convert(IEnumerable<ITimeseriesModel> timeseries);
	}
}
