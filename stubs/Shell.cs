// Stand-in for the browser shell that loads this module: the service contracts that its views call
// (Browser.Infrastructure) and the models they bind to (Models.*), with the members that the module uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using IHS.DataInsight.Database.Edx.Contracts;
using DRIWEFA.Timeseries.Utility;
using Microsoft.Practices.Prism.Events;
using Models;
using Models.Classification;
using Models.Timeseries;

namespace Browser.Infrastructure
{
    /// <summary>
    /// Declares the shell's service contracts and the plain models that the module and its tests
    /// bind to; here the models only hold auto-properties, and TimeseriesModel reports its values
    /// as downloaded as soon as Values is non-null.
    /// </summary>
    public interface IMagellanSearchService
    {
        IResultsModel Search(string keyword, SelectionsModel selections);
        ulong Count(string keyword, SelectionsModel selections);
        SortedSet<ulong> SearchInResults(ArrayList ids, string keywords);
    }

    public interface IClassificationLoaderService
    {
        ObservableCollection<ClassificationItemModel> GetClassificationModel(ClassificationName classificationId);
        SelectionModel CalculateVisibleNodes(SelectionsModel selections, ClassificationName target);
    }

    public class ImportToEViewsProblemMessageEvent : CompositePresentationEvent<string>
    {
    }

    public interface ICommandLineRetriever
    {
    }

    public class CommandLineRetriever : ICommandLineRetriever
    {
    }

    public interface ICommandLineParser
    {
    }

    public class CommandLineParser : ICommandLineParser
    {
    }
}

namespace Models
{
    public interface IResultsModel
    {
        bool Incomplete { get; set; }
        string Message { get; set; }
        ObservableCollection<ITimeseriesModel> Series { get; set; }
    }

    public class ResultsModel : IResultsModel
    {
        public bool Incomplete { get; set; }
        public string Message { get; set; }
        public ObservableCollection<ITimeseriesModel> Series { get; set; }
    }

    public class SelectionModel
    {
        public ClassificationName ClassificationId { get; set; }
        public List<string> NodeIds { get; set; }
    }
}

namespace Models.Classification
{
    public enum ClassificationName
    {
        MnemonicClassification = 1, Geography = 2, FullSubjectClassification = 3, MnemonicByAggregationClassification = 4,
        MnemonicByCurrencyClassification = 5, ListFrequency = 6, Frequency = ListFrequency, Sources = 7, TransformationTypes = 8
    }

    public class SelectionsModel
    {
        public List<SelectionModel> Selections { get; } = new List<SelectionModel>();
    }

    public class ClassificationItemModel : ObservableCollection<ClassificationItemModel>
    {
        public string Id { get; set; }
        public string MenuText { get; set; }
        public bool IsVisible { get; set; }
    }
}

namespace Models.Timeseries
{
    public interface ITimeseriesModel
    {
        ulong SeriesId { get; set; }
        string SeriesMnemonic { get; set; }
        string SeriesTypeCode { get; set; }
        string SeriesName { get; set; }
        string BankNames { get; set; }
        string Frequency { get; set; }
        string FrequencyCode { get; set; }
        DateTime? StartDate { get; set; }
        DateTime? EndDate { get; set; }
        DateTime? LastUpdate { get; set; }
        string ConversionId { get; set; }
        string DistributionId { get; set; }
        string ExplorerLabel { get; set; }
        string LongLabel { get; set; }
        string ShortLabel { get; set; }
        string Source { get; set; }
        string Unit { get; set; }
        string Scale { get; set; }
        double[] Values { get; set; }
        bool HasValuesDownloaded { get; }
    }

    public class TimeseriesModel : ITimeseriesModel
    {
        public ulong SeriesId { get; set; }
        public string SeriesMnemonic { get; set; }
        public string SeriesTypeCode { get; set; }
        public string SeriesName { get; set; }
        public string BankNames { get; set; }
        public string Frequency { get; set; }
        public string FrequencyCode { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public DateTime? LastUpdate { get; set; }
        public string ConversionId { get; set; }
        public string DistributionId { get; set; }
        public string ExplorerLabel { get; set; }
        public string LongLabel { get; set; }
        public string ShortLabel { get; set; }
        public string Source { get; set; }
        public string Unit { get; set; }
        public string Scale { get; set; }
        public double[] Values { get; set; }
        public bool HasValuesDownloaded => Values != null;
    }

    public class GraphPreviewAdjuster
    {
        public GraphPreviewAdjuster(Frequency.FrequencyCode frequency, int observations, DateTime startDate, DateTime endDate,
            int minimumObservations, int maximumObservations)
        {
            FrequencyCode = frequency;
            Observations = observations;
            StartDate = startDate;
            EndDate = endDate;
            MinimumObservations = minimumObservations;
            MaximumObservations = maximumObservations;
        }

        public Frequency.FrequencyCode FrequencyCode { get; }
        public int Observations { get; }
        public DateTime StartDate { get; }
        public DateTime EndDate { get; }
        public int MinimumObservations { get; }
        public int MaximumObservations { get; }
    }
}

namespace Models.Profile
{
    public interface IUserProfileModel
    {
        MnemonicPreference MnemonicPreference { get; set; }
    }

    public class UserProfileModel : IUserProfileModel
    {
        public MnemonicPreference MnemonicPreference { get; set; }
    }
}

namespace Models.ResultsColumns
{
    public interface IColumnsVisibility
    {
    }

    public class ColumnsVisibility : IColumnsVisibility
    {
    }
}
