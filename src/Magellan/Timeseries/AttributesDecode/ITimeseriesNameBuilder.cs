/*
 * Declares building a name string for a DRIWEFA time series from a mnemonic preference and a
 * tuning flag.
 */
using IHS.DataInsight.Database.Edx.Contracts;
using DRIWEFA.Timeseries;

namespace Magellan.Timeseries.AttributesDecode
{

	public interface ITimeseriesNameBuilder {

		string BuildSeriesName(DRIWEFA.Timeseries.Timeseries timeseries, MnemonicPreference mnemonicPreference, bool withAdditionalTuning);
	}
}
