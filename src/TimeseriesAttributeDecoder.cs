/*
 * Implements ITimeseriesAttributeDecoder with a class that declares no members.
 */
namespace Magellan.Timeseries.AttributesDecode
{
    public class TimeseriesAttributeDecoder : ITimeseriesAttributeDecoder
    {
    }
}
