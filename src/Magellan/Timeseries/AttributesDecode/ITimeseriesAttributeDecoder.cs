/*
 * Declares an empty interface for time-series attribute decoders, so implementers need no members.
 */
namespace Magellan.Timeseries.AttributesDecode
{

	public interface ITimeseriesAttributeDecoder {
	}
}
