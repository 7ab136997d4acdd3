/*
 * Tests the search service against the module's server. The tests cover filtering by keyword words
 * and by selections, results flagged as incomplete when the server returns fewer than match,
 * counts, searching within a given set of ids, naming series by the profile's mnemonic preference,
 * and the converter refusing a classification it does not map.
 */
using System;
using System.Collections;
using System.Linq;
using Browser.Infrastructure;
using IHS.DataInsight.Database.Edx.Contracts;
using Models.Classification;
using Models.Profile;
using Unity;
using Xunit;

namespace Magellan.Tests
{
    public class SearchTests
    {
        private static IMagellanSearchService Service() => Module.Start().Resolve<IMagellanSearchService>();

        [Fact]
        public void SearchFindsSeriesOfTheKeywordOnOrBelowEachSelection()
        {
            // Both selections must hold: subject NA and frequency 2, which is the quarterly node,
            // as the Germany series below shows.
            var selections = new SelectionsModel().Select(ClassificationName.FullSubjectClassification, "NA").Select(ClassificationName.Frequency, "2");

            var results = Service().Search("gross domestic", selections);

            Assert.False(results.Incomplete);
            Assert.Equal(new[] { "GDP@US", "DEGDP" }, results.Series.Select(s => s.SeriesName));
            var germany = results.Series[1];
            Assert.Equal(103UL, germany.SeriesId);
            Assert.Equal("Quarterly", germany.Frequency);
            Assert.Equal(new DateTime(2024, 1, 1), germany.StartDate);
            Assert.Equal(new DateTime(2024, 10, 1), germany.EndDate);
            Assert.Equal("Billions of euros", germany.Unit);
            Assert.Equal("Gross domestic product, Germany", germany.LongLabel);
            // Search fills in the metadata only; observations are downloaded later, by the graph
            // preview.
            Assert.False(germany.HasValuesDownloaded);
        }

        [Fact]
        public void EveryWordOfTheKeywordMustBeInAMnemonicOrTheLabel()
        {
            // Each word is matched without regard to case. "usgdp" finds 101 through its second
            // mnemonic, USGDP, not through the name that is shown.
            Assert.Equal(new[] { 103UL }, Service().Search("GROSS germany", new SelectionsModel()).Series.Select(s => s.SeriesId));
            Assert.Equal(new[] { 101UL }, Service().Search("usgdp", new SelectionsModel()).Series.Select(s => s.SeriesId));
        }

        [Fact]
        public void SearchIsIncompleteWhenMoreMatchThanTheServerReturns()
        {
            // An empty keyword with no selection matches every series, but only 4 come back, so
            // the results are flagged as incomplete and carry a message.
            var results = Service().Search("", new SelectionsModel());

            Assert.True(results.Incomplete);
            Assert.NotNull(results.Message);
            Assert.Equal(4, results.Series.Count);
        }

        [Fact]
        public void CountCountsMatchesAndIsZeroWithoutKeywordOrSelection()
        {
            Assert.Equal(2UL, Service().Count("gdp", new SelectionsModel()));
            // A null keyword with no selection counts 0; a null keyword together with a selection
            // still searches, as the naming test below shows.
            Assert.Equal(0UL, Service().Count(null, new SelectionsModel()));
        }

        [Fact]
        public void SearchInResultsKeepsTheGivenIdsThatMatch()
        {
            // Only ids in the given list that match "united" are kept, returned as an ascending
            // SortedSet.
            Assert.Equal(new[] { 101UL, 102UL }, Service().SearchInResults(new ArrayList { 101UL, 102UL, 103UL }, "united"));
        }

        [Theory]
        [InlineData(MnemonicPreference.DRI, "GDP@US CPI@US DEGDP FR.GDP.A")]
        [InlineData(MnemonicPreference.WEFA, "USGDP CPI@US DEGDP FR.GDP.A")]
        public void SeriesAreNamedByThePreferredMnemonicThenTheOtherThenTheGII(MnemonicPreference preference, string names)
        {
            var container = Module.Start();
            container.Resolve<IUserProfileModel>().MnemonicPreference = preference;

            var results = container.Resolve<IMagellanSearchService>().Search(null, new SelectionsModel().Select(ClassificationName.FullSubjectClassification, "NA", "PR"));

            Assert.Equal(names, string.Join(" ", results.Series.Select(s => s.SeriesName)));
        }

        [Fact]
        public void ConverterRefusesAClassificationItDoesNotMap()
        {
            // Geography has no mapping in the converter, so converting it throws
            // ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>(() => Module.Start().Resolve<IConverter>().ConvertClassificationName(ClassificationName.Geography));
        }
    }
}
