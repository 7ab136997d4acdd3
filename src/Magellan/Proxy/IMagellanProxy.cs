/*
 * Declares the server operations: searching, including within results, fetching classification
 * info as binary or as navigation, dictionaries, system settings and visible nodes, loading time
 * series, logging out, and cached object info. GraphPreviewHelper calls LoadTimeseries with a
 * single series id to fill in that series' values.
 */
using DI.Classes;

using DRIWEFA.Application;
using DRIWEFA.Persistence.Navigation;
using DRIWEFA.Persistence.Search;
using DRIWEFA.Timeseries;

using DRIWEFA.Timeseries.Utility;
using DRIWEFA.BaseClasses;
using DRIWEFA.BaseClasses.DIClient;
using DRIWEFA.BaseClasses.Searching;

namespace Magellan.Proxy
{
	public interface IMagellanProxy
	{
		SearchResult ExecuteSearch(Search search);
		SearchResult ExecuteSearchWithinResults(SearchWithinResults request);

		BinaryFileResponse GetClassificationInfoBinary(ulong ClassificationId);
		Navigation GetClassificationsInfo(Navigation navigation);
		DRIWEFA.Application.Dictionaries GetDictionaries();
		DIDesktopGlobalsData GetSystemSettings();
		string[] GetVisibleNodes(Navigation nav, ulong target);
		TimeseriesCollection LoadTimeseries(TimeseriesCollection tsc, TimeseriesOptions tso);
		void Logout();
		CachedObjectInfoCollection cachedObjectInfoCollection { get; }
	}
}
