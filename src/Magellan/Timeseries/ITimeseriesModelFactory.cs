/*
 * Declares creating an ITimeseriesModel from a DRIWEFA time series or an untyped object.
 */
using Models.Timeseries;

namespace Magellan.Timeseries
{
	public interface ITimeseriesModelFactory
	{
		ITimeseriesModel BuildFromObj(object timeseries);
		ITimeseriesModel Build(DRIWEFA.Timeseries.Timeseries timeseries);
	}
}
