/*
 * Builds Search requests from a keyword and classification selections, executes them through the
 * proxy, and returns either a results model or a count. Search and Count share PrepareSearch. It
 * sets the keyword in non-advanced mode with four keyword options, adds the selection of each
 * classification that has one, and requests a fixed list of attribute columns. SearchInResults is
 * a separate path that narrows a given list of series ids by keywords.
 */
namespace Magellan
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Browser.Infrastructure;
    using DRIWEFA.BaseClasses.Searching;
    using DRIWEFA.Persistence.Navigation;
    using DRIWEFA.Persistence.Search;
    using Magellan.Proxy;
    using Magellan.Searching;
    using Models;

    /// Search service using Magellan's Searching.Search
    /// It gets search parameters by calling service methods and Search object.
    /// Then it converts and executes search by calling MagellanProxy's ExecuteSearch.
    public class MagellanSearchService : IMagellanSearchService
    {
        /// <summary>
        /// Keyword option names sent with every search built by PrepareSearch.
        /// </summary>
        private const string SContains = "contains";
        private const string SSynonym = "synonym";
        private const string SFuzzy = "fuzzy";
        private const string SStem = "stem";
        private readonly IMagellanProxy _magellanProxy;
        private readonly IConverter _converter;
        private readonly IResultsModelFactory _resultsModelFactory;
        public MagellanSearchService(IMagellanProxy magellanProxy, IConverter converter, IResultsModelFactory resultsModelFactory)
        {
            _magellanProxy = magellanProxy;
            _converter = converter;
            _resultsModelFactory = resultsModelFactory;
        }

        /// <summary>
        /// Builds a new list of 25 attribute codes on each call; the order here is the order in
        /// which the fields are added to the search.
        /// </summary>
        private static IEnumerable<DRIWEFA.Application.UserProfile.SeriesAttributesCodes> GetAttributesForColumns()
        {
            return new List<DRIWEFA.Application.UserProfile.SeriesAttributesCodes>()
{
    DRIWEFA.Application.UserProfile.SeriesAttributesCodes.FirstDate,
    DRIWEFA.Application.UserProfile.SeriesAttributesCodes.LastDate,
    DRIWEFA.Application.UserProfile.SeriesAttributesCodes.DotFrequency,
    DRIWEFA.Application.UserProfile.SeriesAttributesCodes.TypeName,
    DRIWEFA.Application.UserProfile.SeriesAttributesCodes.Source,
    DRIWEFA.Application.UserProfile.SeriesAttributesCodes.ProviderMnemonic,
    DRIWEFA.Application.UserProfile.SeriesAttributesCodes.LabelAlias,
    DRIWEFA.Application.UserProfile.SeriesAttributesCodes.ProviderName,
    DRIWEFA.Application.UserProfile.SeriesAttributesCodes.SeriesType,
    DRIWEFA.Application.UserProfile.SeriesAttributesCodes.IndicatorName,
    DRIWEFA.Application.UserProfile.SeriesAttributesCodes.Units,
    DRIWEFA.Application.UserProfile.SeriesAttributesCodes.Caveat,
    DRIWEFA.Application.UserProfile.SeriesAttributesCodes.TimeCovered,
    DRIWEFA.Application.UserProfile.SeriesAttributesCodes.Frequency,
    DRIWEFA.Application.UserProfile.SeriesAttributesCodes.PublicationFrequency,
    DRIWEFA.Application.UserProfile.SeriesAttributesCodes.OriginalSource,
    DRIWEFA.Application.UserProfile.SeriesAttributesCodes.OriginalSourceUpdateFrequency,
    DRIWEFA.Application.UserProfile.SeriesAttributesCodes.Magnitude,
    DRIWEFA.Application.UserProfile.SeriesAttributesCodes.GII,
    DRIWEFA.Application.UserProfile.SeriesAttributesCodes.LogicalKey,
    DRIWEFA.Application.UserProfile.SeriesAttributesCodes.CountryISO,
    DRIWEFA.Application.UserProfile.SeriesAttributesCodes.CrossReferences,
    DRIWEFA.Application.UserProfile.SeriesAttributesCodes.DataTblType,
    DRIWEFA.Application.UserProfile.SeriesAttributesCodes.ProviderID,
    DRIWEFA.Application.UserProfile.SeriesAttributesCodes.TransformationCalc
};
        }

        public IResultsModel Search(string keyword, Models.Classification.SelectionsModel selections)
        {
            var result = PrepareSearch(keyword, selections);
            SearchResult searchResult = _magellanProxy.ExecuteSearch(result);
            // The cast throws InvalidCastException if the proxy returns a result that is not a
            // SearchIndex.
            SearchIndex searchIndex = (SearchIndex)searchResult;

            return _resultsModelFactory.Create(searchIndex);
        }
        
        public UInt64 Count(string keyword, Models.Classification.SelectionsModel selections)
        {
            // Totals node ids over all selections; for example, selections with 3 and 2 ids give
            // 5.
            long selectionsCount = selections.Selections.Aggregate(0L, (current, selectionsModel) => current + selectionsModel.NodeIds.Count);
            // Skips the server only when there are no selected nodes and the keyword is null; an
            // empty keyword still runs a search.
            if (selectionsCount == 0 && keyword == null)
            {
                return 0;
            }

            var search = PrepareSearch(keyword, selections);
            // Asks the server for a count instead of the full result list.
            search.metadata.counts = true;

            SearchResult searchResult = _magellanProxy.ExecuteSearch(search);
            return (UInt64)searchResult.count;
        }

        private Search PrepareSearch(string keyword, Models.Classification.SelectionsModel selections)
        {
            var search = new Search
            {
                metadata = { keywords = keyword, advanced = false }
            };
            // The same four options are switched on in SearchInResults.
            search.metadata.KeywordOptions = new ArrayList() { SContains, SFuzzy, SSynonym, SStem };
            Navigation navigation = _converter.ConvertSelectionsModelToNavigation(selections);
            // Classifications without a selection add nothing to the query.
            foreach (var classification in navigation.classifications.classifications.Cast<Classification>().Where(c => c.selection != null))
            {
                search.query.addSelection(classification.selection);
            }

            foreach (var attributeid in GetAttributesForColumns())
            {
                search.fields.addField((int)attributeid);
            }

            return search;
        }

        public SortedSet<UInt64> SearchInResults(ArrayList ids, string keywords)
        {
            // All four matching modes are turned on, in line with the keyword options used by
            // PrepareSearch.
            var searchWithinResults = new SearchWithinResults
            {
                contains = true,
                fuzzy = true,
                stem = true,
                synonyms = true,
                keywords = keywords,
                timeseriesIds = ids
            };

            SearchResult searchResult = _magellanProxy.ExecuteSearchWithinResults(searchWithinResults);

            return IdsToList(searchResult.list);
        }

        /// <summary>
        /// The SortedSet drops duplicate ids and orders them ascending, so any ranking order in the
        /// result is lost. Each element must be a RankedTimeseriesId, or the foreach cast throws.
        /// </summary>
        protected SortedSet<UInt64> IdsToList(ArrayList ids)
        {
            var list = new SortedSet<UInt64>();
            foreach (RankedTimeseriesId item in ids)
            {
                list.Add(item.id);
            }
            return list;
        }
    }
}
