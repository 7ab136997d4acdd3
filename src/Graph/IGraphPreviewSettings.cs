/*
 * Series colours, allowed value range and observation limit for graph previews.
 */
using System.Drawing;

namespace Magellan.Graph
{
	public interface IGraphPreviewSettings
	{
		Color[] SeriesColors { get; }
		double MinValue { get; }
		double MaxValue { get; }
		int MaxObservations { get; }
	}
}
