using System.Collections.Generic;
using GARRALIN.DataInsight.Database.Edx.Contracts;
using Models.Timeseries;

namespace Magellan.EViews {

	public interface ITimeSeriesToEViewsConverter {
		IList<EViewsTimeSeriesDTO> Convert(IEnumerable<ITimeseriesModel> timeseries);
	}
}
