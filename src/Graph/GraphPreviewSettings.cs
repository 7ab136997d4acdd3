/*
 * Supplies fixed graph-preview limits: five series colours, a value range from minus 1e27 to plus
 * 1e27, and at most 50 observations.
 */
using System.Drawing;


namespace Magellan.Graph
{
    public class GraphPreviewSettings : IGraphPreviewSettings
    {
        private readonly Color[] _seriesColors;

        public GraphPreviewSettings()
        {
            _seriesColors = new[]
            {
                Color.Crimson, Color.Blue, Color.Green, Color.Yellow, Color.Orange
            };
        }

        public Color[] SeriesColors
        {
            // The same array is returned on each call, so a caller that changes an element changes
            // it for every later reader of this instance.
            get { return _seriesColors; }
        }

        public double MinValue
        {
            get { return -1.0e27; }
        }

        public double MaxValue
        {
            get { return 1.0e27; }
        }

        public int MaxObservations
        {
            get { return 50;  }
        }
    }
}
