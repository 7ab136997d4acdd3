namespace Magellan
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Browser.Infrastructure;
    using LANBEFEN.BaseClasses.Searching;
    using LANBEFEN.Persistence.Navigation;
    using LANBEFEN.Persistence.Search;
    using Magellan.Proxy;
    using Magellan.Searching;
    using Models;

    /// Search service using Magellan's Searching.Search
    /// It gets search parameters by calling service methods and Search object.
    /// Then it converts and executes search by calling MagellanProxy's ExecuteSearch.
    public class MagellanSearchService : IMagellanSearchService
    {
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

        private static IEnumerable<LANBEFEN.Application.UserProfile.SeriesAttributesCodes> GetAttributesForColumns()
        {
            List<LANBEFEN.Application.UserProfile.SeriesAttributesCodes> result = new List<LANBEFEN.Application.UserProfile.SeriesAttributesCodes>()
{
    LANBEFEN.Application.UserProfile.SeriesAttributesCodes.FirstDate,
    LANBEFEN.Application.UserProfile.SeriesAttributesCodes.LastDate,
    LANBEFEN.Application.UserProfile.SeriesAttributesCodes.DotFrequency,
    LANBEFEN.Application.UserProfile.SeriesAttributesCodes.TypeName,
    LANBEFEN.Application.UserProfile.SeriesAttributesCodes.Source,
    LANBEFEN.Application.UserProfile.SeriesAttributesCodes.ProviderMnemonic,
    LANBEFEN.Application.UserProfile.SeriesAttributesCodes.LabelAlias,
    LANBEFEN.Application.UserProfile.SeriesAttributesCodes.ProviderName,
    LANBEFEN.Application.UserProfile.SeriesAttributesCodes.SeriesType,
    LANBEFEN.Application.UserProfile.SeriesAttributesCodes.IndicatorName,
    LANBEFEN.Application.UserProfile.SeriesAttributesCodes.Units,
    LANBEFEN.Application.UserProfile.SeriesAttributesCodes.Caveat,
    LANBEFEN.Application.UserProfile.SeriesAttributesCodes.TimeCovered,
    LANBEFEN.Application.UserProfile.SeriesAttributesCodes.Frequency,
    LANBEFEN.Application.UserProfile.SeriesAttributesCodes.PublicationFrequency,
    LANBEFEN.Application.UserProfile.SeriesAttributesCodes.OriginalSource,
    LANBEFEN.Application.UserProfile.SeriesAttributesCodes.OriginalSourceUpdateFrequency,
    LANBEFEN.Application.UserProfile.SeriesAttributesCodes.Magnitude,
    LANBEFEN.Application.UserProfile.SeriesAttributesCodes.GII,
    LANBEFEN.Application.UserProfile.SeriesAttributesCodes.LogicalKey,
    LANBEFEN.Application.UserProfile.SeriesAttributesCodes.CountryISO,
    LANBEFEN.Application.UserProfile.SeriesAttributesCodes.CrossReferences,
    LANBEFEN.Application.UserProfile.SeriesAttributesCodes.DataTblType,
    LANBEFEN.Application.UserProfile.SeriesAttributesCodes.ProviderID,
    LANBEFEN.Application.UserProfile.SeriesAttributesCodes.TransformationCalc
};
            return result;
        }

        public IResultsModel Search(string keyword, Models.Classification.SelectionsModel selections)
        {
            var result = PrepareSearch(keyword, selections);
            SearchResult searchResult = _magellanProxy.ExecuteSearch(result);
            SearchIndex searchIndex = (SearchIndex)searchResult;

            return _resultsModelFactory.Create(searchIndex);
        }
        
        public UInt64 Count(string keyword, Models.Classification.SelectionsModel selections)
        {
            long selectionsCount = selections.Selections.Aggregate(0L, (current, selectionsModel) => current + selectionsModel.NodeIds.Count);
            if (selectionsCount == 0 && keyword == null)
            {
                return 0;
            }

            var search = PrepareSearch(keyword, selections);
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
            search.metadata.KeywordOptions = new ArrayList() { SContains, SFuzzy, SSynonym, SStem };
            Navigation navigation = _converter.ConvertSelectionsModelToNavigation(selections);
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
