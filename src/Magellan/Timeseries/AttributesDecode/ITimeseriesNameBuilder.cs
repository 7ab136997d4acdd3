using GARRALIN.DataInsight.Database.Edx.Contracts;
using LANBEFEN.Timeseries;

namespace Magellan.Timeseries.AttributesDecode
{

	public interface ITimeseriesNameBuilder {

		string BuildSeriesName(LANBEFEN.Timeseries.Timeseries timeseries, MnemonicPreference mnemonicPreference, bool withAdditionalTuning);
	}
}
