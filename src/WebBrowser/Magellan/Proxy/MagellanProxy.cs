/*
 * Forwards each IMagellanProxy call unchanged to a single DIConnection that the proxy creates
 * itself and keeps for its lifetime. Every search, classification, dictionary, settings and
 * timeseries request therefore goes through that one connection. No call adds checks, retries or
 * conversions, and results and exceptions come back from the connection as they are.
 */
namespace Magellan.Proxy
{
    using DI.Classes;
    using DRIWEFA.BaseClasses;
    using DRIWEFA.BaseClasses.DIClient;
    using DRIWEFA.BaseClasses.Searching;
    using DRIWEFA.Persistence.Navigation;
    using DRIWEFA.Persistence.Search;
    using DRIWEFA.Timeseries;

    /// <summary>
    ///   The module's session with the Magellan server, held by the client library's connection
    /// </summary>
    public class MagellanProxy : IMagellanProxy
    {
        /// <summary>
        /// Created with the proxy rather than injected, so each MagellanProxy instance holds its
        /// own DIConnection, and sharing one connection means sharing the proxy instance.
        /// </summary>
        private readonly DIConnection _connection = new DIConnection();

        public SearchResult ExecuteSearch(Search search)
        {
            return _connection.ExecuteSearch(search);
        }

        public SearchResult ExecuteSearchWithinResults(SearchWithinResults request)
        {
            return _connection.ExecuteSearchWithinResults(request);
        }

        public BinaryFileResponse GetClassificationInfoBinary(ulong ClassificationId)
        {
            return _connection.GetClassificationInfoBinary(ClassificationId);
        }

        public Navigation GetClassificationsInfo(Navigation navigation)
        {
            return _connection.GetClassificationsInfo(navigation);
        }

        public DRIWEFA.Application.Dictionaries GetDictionaries()
        {
            return _connection.GetDictionaries();
        }

        public DIDesktopGlobalsData GetSystemSettings()
        {
            return _connection.GetSystemSettings();
        }

        public string[] GetVisibleNodes(Navigation nav, ulong target)
        {
            return _connection.GetVisibleNodes(nav, target);
        }

        public TimeseriesCollection LoadTimeseries(TimeseriesCollection tsc, TimeseriesOptions tso)
        {
            return _connection.LoadTimeseries(tsc, tso);
        }

        /// <summary>
        /// After logout the same connection object stays in the field; nothing here replaces it, so
        /// later calls still go to that connection.
        /// </summary>
        public void Logout()
        {
            _connection.Logout();
        }

        public CachedObjectInfoCollection cachedObjectInfoCollection
        {
            get
            {
                return _connection.cachedObjectInfoCollection;
            }
        }
    }
}
