/*
 * Tests the classification loader and the dictionaries through a module that Module.Start wires
 * afresh. The tests cover the trees the loader builds and the order it sorts them in, node
 * visibility and the cache file that a first load writes and a later load reads. They also cover
 * the sorter refusing frequency ids that are not numbers, the computation of visible nodes and the
 * dictionary lookups. Containers share nothing in memory, so they share state only through the
 * cache folder on disk.
 */
using System;
using System.IO;
using System.Linq;
using Browser.Infrastructure;
using DRIWEFA.Application;
using DRIWEFA.Persistence.Navigation;
using Magellan.Dictionaries;
using Magellan.Helpers;
using Magellan.Proxy;
using Magellan.Sorting;
using Models.Classification;
using Unity;
using Xunit;

namespace Magellan.Tests
{
    public class ClassificationTests
    {
        /// <summary>
        /// Each call builds a new container, so two calls in one test go through two separate
        /// modules and meet only through the cache files.
        /// </summary>
        private static IClassificationLoaderService Loader() => Module.Start().Resolve<IClassificationLoaderService>();

        [Fact]
        public void ClassificationModelsAreBuiltAndSorted()
        {
            // Single() requires the model for a classification to have exactly one root; the
            // asserted items are that root's children.
            var world = Loader().GetClassificationModel(ClassificationName.Geography).Single();
            // Assert.Equal compares sequences, so this checks the loader's sorted order and not
            // just which ids are present; that order is not the alphabetical order of the ids.
            Assert.Equal(new[] { "EU", "NAM", "AS" }, world.Select(i => i.Id));
            Assert.Equal(new[] { "France", "Germany" }, world[0].Select(i => i.MenuText));
            Assert.False(world[2].IsVisible);

            var sources = Loader().GetClassificationModel(ClassificationName.Sources).Single();
            Assert.Equal("00", sources.Id);
            Assert.Equal("Sources", sources.MenuText);
            Assert.Equal("BEA", sources[0].Id);

            var frequencies = Loader().GetClassificationModel(ClassificationName.Frequency).Single();
            // Frequency ids come out in descending numeric order, 5 down to 1; the sorter reads
            // these ids as numbers, as the refusal test below shows.
            Assert.Equal(new[] { "5", "4", "3", "2", "1" }, frequencies.Select(i => i.Id));
            Assert.Equal("Daily", frequencies[0].MenuText);
        }

        [Fact]
        public void TheFirstLoadWritesTheCacheFileThatALaterLoadReads()
        {
            var container = Module.Start();
            // Maps each cached classification id to the full path of its file in the cache folder,
            // so the test can work on the files directly.
            var files = container.Resolve<IMagellanProxy>().cachedObjectInfoCollection.cachedObjects.ToDictionary(o => o.classificationID, o => Path.Combine(PathRetriever.GetCacheFolderPath(), o.filename));
            var geography = files[(ulong)ClassificationName.Geography];
            // Replaces the file name's trailing 14 characters with another 14-digit stamp to plant
            // an out-of-date cache file; the load below must write the current name and remove the
            // planted one.
            var older = geography.Substring(0, geography.Length - 14) + "20200101000000";
            File.Delete(geography);
            File.WriteAllText(older, "");

            container.Resolve<IClassificationLoaderService>().GetClassificationModel(ClassificationName.Geography);
            Assert.True(File.Exists(geography));
            Assert.False(File.Exists(older));

            // Overwriting the geography file with the sources file makes a fresh container return
            // the Sources tree for Geography, which shows that the load reads the file and does
            // not ask the server again.
            File.Copy(files[(ulong)ClassificationName.Sources], geography, true);
            try
            {
                Assert.Equal("Sources", Loader().GetClassificationModel(ClassificationName.Geography).Single().MenuText);
            }
            finally
            {
                // Deleting the tampered file in finally lets later tests rebuild a correct
                // geography cache.
                File.Delete(geography);
            }
        }

        [Fact]
        public void FrequencyItemsThatAreNotNumbersAreRefused()
        {
            var frequencies = new ClassificationListFrequency(new ClassificationList());
            frequencies.list.Add(new ClassificationListItem { ID = "1" });
            frequencies.list.Add(new ClassificationListItem { ID = "Q" });

            // The id "Q" cannot be read as a number, so the sort fails with an
            // InvalidOperationException that wraps an ArgumentException.
            var refusal = Assert.Throws<InvalidOperationException>(() => ClassificationSorter.Sort(frequencies));
            Assert.IsType<ArgumentException>(refusal.InnerException);
        }

        [Fact]
        public void VisibleNodesAreTheTargetsNodesHoldingSelectedSeries()
        {
            var subject = new SelectionsModel().Select(ClassificationName.FullSubjectClassification, "NA");
            // Only frequency nodes that hold series under subject NA are visible, and the order of
            // the list is part of what is checked.
            Assert.Equal(new[] { "2", "1" }, Loader().CalculateVisibleNodes(subject, ClassificationName.Frequency).NodeIds);

            var annual = new SelectionsModel().Select(ClassificationName.Frequency, "1");
            // The expected list for annual series names FR, then EU and 0, in that order.
            Assert.Equal(new[] { "FR", "EU", "0" }, Loader().CalculateVisibleNodes(annual, ClassificationName.Geography).NodeIds);
        }

        [Fact]
        public void DictionariesAnswerFromTheServersClassificationsAndSettings()
        {
            var dictionaries = Module.Start().Resolve<IDictionariesProvider>();

            // These lookups take the Navigation.ClassificationName enum, not the
            // Models.Classification one that the loader uses.
            Assert.Equal("Bureau of Labor Statistics", dictionaries.NameFromId(Navigation.ClassificationName.Sources, "BLS"));
            Assert.Equal("NA", dictionaries.IdFromDS2KCode(Navigation.ClassificationName.FullSubjectClassification, "NAC"));
            Assert.Equal("NAC", dictionaries.DS2KCodeFromId(Navigation.ClassificationName.FullSubjectClassification, "NA"));
            // An id of a single space gives an empty name instead of an exception; a
            // seasonal-adjustment code with no entry, 9 below, also gives "".
            Assert.Equal("", dictionaries.NameFromId(Navigation.ClassificationName.Sources, " "));
            Assert.Equal("Not seasonally adjusted", dictionaries.GetSeasonalAdjustment(2));
            Assert.Equal("", dictionaries.GetSeasonalAdjustment(9));
            Assert.Equal("Yes", dictionaries.GetBooleanNames()[true]);
            Assert.Equal("UNITS", dictionaries.GetDictionary(UserProfile.SeriesAttributesCodes.Units).name);
        }
    }
}
