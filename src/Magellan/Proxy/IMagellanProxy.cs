using DI.Classes;

using LANBEFEN.Application;
using LANBEFEN.Persistence.Navigation;
using LANBEFEN.Persistence.Search;
using LANBEFEN.Timeseries;

using LANBEFEN.Timeseries.Utility;
using LANBEFEN.BaseClasses;
using LANBEFEN.BaseClasses.DIClient;
using LANBEFEN.BaseClasses.Searching;

namespace Magellan.Proxy
{
	public interface IMagellanProxy
	{
		SearchResult ExecuteSearch(Search search);
		SearchResult ExecuteSearchWithinResults(SearchWithinResults request);

		BinaryFileResponse GetClassificationInfoBinary(ulong ClassificationId);
		Navigation GetClassificationsInfo(Navigation navigation);
		LANBEFEN.Application.Dictionaries GetDictionaries();
		DIDesktopGlobalsData GetSystemSettings();
		string[] GetVisibleNodes(Navigation nav, ulong target);
		TimeseriesCollection LoadTimeseries(TimeseriesCollection tsc, TimeseriesOptions tso);
		void Logout();
		CachedObjectInfoCollection cachedObjectInfoCollection { get; }
	}
}
