/*
 * Declares exporting a sequence of time series models to EViews.
 */
using Models.Timeseries;
using System.Collections.Generic;

namespace Magellan.EViews
{
	public interface ITimeSeriesToEViewsExporter
	{
		void Export(IEnumerable<ITimeseriesModel> timeseries);
	}
}
