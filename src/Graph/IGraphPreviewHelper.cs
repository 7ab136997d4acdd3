/*
 * Declares the graph preview operations: building an adjuster, turning a series into dated points,
 * and showing a series that may still need downloading.
 */
using System;
using Models.Timeseries;

namespace Magellan.Graph
{
	public interface IGraphPreviewHelper
	{
		GraphPreviewAdjuster GetAdjuster(ITimeseriesModel series);
		void ConvertToDataPoints(
			ITimeseriesModel series, Action<DateTime, double> actionOnDataPoint, out bool areAllNA);
		void UpdateGraphPreview(ITimeseriesModel series,
			Action<ITimeseriesModel, IGraphPreviewSettings, IGraphPreviewHelper> showSeriesCallback);
	}
}
