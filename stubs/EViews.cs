// Stand-in for EViews' EDX service (IHS.DataInsight.Database.Edx.*): the contracts that the module fills, and a
// plain EViews database that keeps the series loaded into it and prints them when it is shown.
using System;
using System.Collections.Generic;
using System.Linq;
using IHS.DataInsight.Database.Edx.Shared;

namespace IHS.DataInsight.Database.Edx.Contracts
{
    public enum MnemonicPreference { DRI, WEFA }

    public enum EViewsTimeSeriesAttribute { GeographyLevel, EViewsId, StartDate, EndDate, LastUpdate, LongLabel, ShortLabel, Unit }

    public enum EViewsTimeSeriesCustomAttribute { Annotation, Scale }

    public class EViewsTimeSeriesDTO
    {
        public ulong SeriesId { get; set; }
        public string SeriesMnemonic { get; set; }
        public string SeriesType { get; set; }
        public string EViewsId { get; set; }
        public string[] SeriesBanks { get; set; }
        public string FrequencyCode { get; set; }
        public string ConversionId { get; set; }
        public string DistributionId { get; set; }
        public string[] Sources { get; set; }
        public Dictionary<string, object> Attributes { get; } = new Dictionary<string, object>();
    }

    public interface IServiceIHSDatabaseEdx
    {
        ImportToEViewsResult LoadSeries(IList<EViewsTimeSeriesDTO> series);
        void ShowDatabase();
    }

    public class EdxInteractionServiceProxy : IServiceIHSDatabaseEdx
    {
        private readonly List<EViewsTimeSeriesDTO> _database = new List<EViewsTimeSeriesDTO>();

        public ImportToEViewsResult LoadSeries(IList<EViewsTimeSeriesDTO> series)
        {
            if (series.Count == 0)
            {
                return new ImportToEViewsResult { Exception = new InvalidOperationException("No series to import into EViews.") };
            }
            _database.AddRange(series);
            return new ImportToEViewsResult();
        }

        public void ShowDatabase()
        {
            foreach (var series in _database)
            {
                Console.WriteLine("{0}\t{1}", series.EViewsId, string.Join("; ", series.Attributes.Select(a => a.Key + "=" + a.Value)));
            }
        }
    }
}

namespace IHS.DataInsight.Database.Edx.Configuration
{
    public interface IEdxInteractionCallServiceResolver
    {
    }

    public class DefaultEdxInteractionCallServiceResolver : IEdxInteractionCallServiceResolver
    {
    }
}

namespace IHS.DataInsight.Database.Edx.Shared
{
    public class ImportToEViewsResult
    {
        public Exception Exception { get; set; }
    }
}
