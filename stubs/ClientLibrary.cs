// Stand-in for the DRI-WEFA client library (DRIWEFA.*, DI.Classes): the navigation, search and timeseries
// types that the Magellan module reads and writes. Its connection to the server is in MagellanServer.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using DRIWEFA.BaseClasses.DIClient;
using DRIWEFA.Persistence.Navigation;
using DRIWEFA.Persistence.Search;

namespace DRIWEFA.Persistence.Navigation
{
    public class Navigation
    {
        public enum ClassificationName
        {
            MnemonicClassification = 1, Geography = 2, FullSubjectClassification = 3, MnemonicByAggregationClassification = 4,
            MnemonicByCurrencyClassification = 5, ListFrequency = 6, Sources = 7, TransformationTypes = 8, Type = 9
        }

        public Classifications classifications = new Classifications();
    }

    public class Classifications
    {
        public ArrayList classifications = new ArrayList();

        public void addClassification(Classification classification) => classifications.Add(classification);

        public Classification getClassificationByID(ulong id) => classifications.Cast<Classification>().FirstOrDefault(c => c.ID == id);
    }

    [Serializable]
    public class Classification
    {
        public ulong id_dict;
        public string timestamp;
        public ClassificationSelection selection;
        [NonSerialized] private Hashtable _byId, _byName, _byDS2KCode;

        public Classification()
        {
            selection = new ClassificationSelection(this);
        }

        public ulong ID => id_dict;
        public string FileName => "classification" + id_dict + "_" + timestamp;
        public Hashtable HDictionary => _byId ?? (_byId = Index(node => node.ID));
        public Hashtable HDictionaryByName => _byName ?? (_byName = Index(node => node.Name));
        public Hashtable HDictionaryByDS2KCode => _byDS2KCode ?? (_byDS2KCode = Index(node => node.DS2KCode));

        internal virtual IEnumerable<INode> Nodes() => Enumerable.Empty<INode>();

        private Hashtable Index(Func<INode, string> key)
        {
            var index = new Hashtable();
            foreach (var node in Nodes().Where(n => key(n) != null))
            {
                index[key(node)] = node;
            }
            return index;
        }
    }

    [Serializable]
    public class ClassificationSelection
    {
        public readonly Classification classification;
        public List<string> selections = new List<string>();

        public ClassificationSelection(Classification classification)
        {
            this.classification = classification;
        }

        public void addSelection(string nodeId) => selections.Add(nodeId);
    }

    public interface INode
    {
        string ID { get; }
        string Name { get; }
        string DS2KCode { get; }
        bool visible { get; }
    }

    public interface IClassificationNodeForBuildClassification
    {
        int Order { get; }
    }

    [Serializable]
    public class CategoryNode : INode, IClassificationNodeForBuildClassification
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public string DS2KCode { get; set; }
        public bool visible { get; set; }
        public int Order { get; set; }
    }

    [Serializable]
    public class ClassificationNode : CategoryNode
    {
        public ArrayList children;

        internal IEnumerable<INode> Descendants() =>
            new INode[] { this }.Concat((children ?? new ArrayList()).Cast<ClassificationNode>().SelectMany(c => c.Descendants()));
    }

    [Serializable]
    public class ClassificationListItem : CategoryNode
    {
    }

    [Serializable]
    public class ClassificationTree : Classification
    {
        public ClassificationNode root;

        public ClassificationTree Clone() => (ClassificationTree)XmlSerializable.Copy(this);

        internal override IEnumerable<INode> Nodes() => root.Descendants();
    }

    [Serializable]
    public class ClassificationList : Classification
    {
        public string name;
        public ArrayList list = new ArrayList();

        public ClassificationList Clone() => (ClassificationList)XmlSerializable.Copy(this);

        internal override IEnumerable<INode> Nodes() => list.Cast<INode>();
    }

    /// <summary>The frequency list as the user sees it: virtual codes, a higher one for a higher frequency.</summary>
    [Serializable]
    public class ClassificationListFrequency : ClassificationList
    {
        private static readonly string[] ServerCodes = { "A", "Q", "M", "W", "D" };

        public ClassificationListFrequency(ClassificationList serverList)
        {
            id_dict = serverList.id_dict;
            timestamp = serverList.timestamp;
            name = serverList.name;
            foreach (CategoryNode item in serverList.list)
            {
                item.ID = ToVirtual(item.ID);
                list.Add(item);
            }
        }

        public static bool IsFrequencyClassification(Navigation.ClassificationName classificationId) =>
            classificationId == Navigation.ClassificationName.ListFrequency;

        public static void TranslateVirtualFreqsToServerFreqs(ClassificationSelection selection) =>
            selection.selections = selection.selections.Select(code => ServerCodes[int.Parse(code) - 1]).ToList();

        public static string[] FreqCodeToVirtualCode(string[] serverCodes) => serverCodes.Select(ToVirtual).ToArray();

        private static string ToVirtual(string serverCode) => (Array.IndexOf(ServerCodes, serverCode) + 1).ToString();
    }
}

namespace DRIWEFA.Persistence.Search
{
    public class Search
    {
        public SearchMetadata metadata = new SearchMetadata();
        public SearchQuery query = new SearchQuery();
        public SearchFields fields = new SearchFields();
    }

    public class SearchMetadata
    {
        public string keywords;
        public bool advanced, counts;
        public ArrayList KeywordOptions;
    }

    public class SearchQuery
    {
        public List<ClassificationSelection> selections = new List<ClassificationSelection>();

        public void addSelection(ClassificationSelection selection) => selections.Add(selection);
    }

    public class SearchFields
    {
        public List<int> fields = new List<int>();

        public void addField(int attributeId) => fields.Add(attributeId);
    }

    public class SearchResult
    {
        public long count;
        public ArrayList list = new ArrayList();
    }

    public class SearchIndex : SearchResult
    {
        public bool incomplete;
        public string message;
        public DRIWEFA.Timeseries.TimeseriesCollection series = new DRIWEFA.Timeseries.TimeseriesCollection();
    }
}

namespace DRIWEFA.BaseClasses.Searching
{
    public class SearchWithinResults
    {
        public bool contains, fuzzy, stem, synonyms;
        public string keywords;
        public ArrayList timeseriesIds;
    }

    public class RankedTimeseriesId
    {
        public ulong id;
    }
}

namespace DRIWEFA.Timeseries
{
    public class Timeseries
    {
        public TimeseriesMetadata metadata = new TimeseriesMetadata();
        public TimeseriesData data = new TimeseriesData();
    }

    public class TimeseriesMetadata
    {
        public TimeseriesIdentifier identifier = new TimeseriesIdentifier();
        public bool loadOK;
        public Hashtable attributes = new Hashtable();
    }

    public class TimeseriesIdentifier
    {
        public ulong id;
        public MnemonicIdentifier dri, wefa;
        public GlobalInsightIdentifier gii;
        public string typeId;

        public string ToStringGII() => gii?.Mnemonic ?? string.Empty;
    }

    public class MnemonicIdentifier
    {
        public string mnemonic;
    }

    public class GlobalInsightIdentifier
    {
        public string Mnemonic;
    }

    public class TimeseriesData
    {
        public TimeseriesVector vector = new TimeseriesVector();
    }

    public class TimeseriesVector
    {
        public double[] values;
    }

    public class TimeseriesCollection
    {
        public List<Timeseries> series = new List<Timeseries>();

        public void add(Timeseries timeseries) => series.Add(timeseries);

        public Timeseries getSeriesById(ulong id) => series.FirstOrDefault(s => s.metadata.identifier.id == id);
    }

    public class TimeseriesOptions
    {
        public bool SeparateDates, RecordDataDownload;
        public Interval interval;
        public SearchFields fields;
    }

    public class Interval
    {
    }
}

namespace DRIWEFA.Timeseries.Utility
{
    public static class Frequency
    {
        public enum FrequencyCode { Annual, Quarterly, Monthly, Weekly, Daily }

        public static readonly Hashtable dictCodesByLONGNAME = new Hashtable
        {
            { "Annual", FrequencyCode.Annual }, { "Quarterly", FrequencyCode.Quarterly }, { "Monthly", FrequencyCode.Monthly },
            { "Weekly", FrequencyCode.Weekly }, { "Daily", FrequencyCode.Daily }
        };

        public static DateTime GetNextDate(DateTime date, FrequencyCode frequency)
        {
            switch (frequency)
            {
                case FrequencyCode.Annual: return date.AddYears(1);
                case FrequencyCode.Quarterly: return date.AddMonths(3);
                case FrequencyCode.Monthly: return date.AddMonths(1);
                case FrequencyCode.Weekly: return date.AddDays(7);
                default: return date.AddDays(1);
            }
        }
    }
}

namespace DRIWEFA.Application
{
    public class UserProfile
    {
        public enum SeriesAttributesCodes
        {
            FirstDate = 1, LastDate, DotFrequency, TypeName, Source, ProviderMnemonic, LabelAlias, ProviderName, SeriesType,
            IndicatorName, Units, Caveat, TimeCovered, Frequency, PublicationFrequency, OriginalSource,
            OriginalSourceUpdateFrequency, Magnitude, GII, LogicalKey, CountryISO, CrossReferences, DataTblType, ProviderID,
            TransformationCalc
        }
    }

    public class Dictionaries
    {
        public List<Dictionary> dictionaries = new List<Dictionary>();

        public Dictionary getDictionary(string name) => dictionaries.FirstOrDefault(d => d.name == name);
    }

    public class Dictionary
    {
        public string name;
    }
}

namespace DRIWEFA.BaseClasses
{
    public class IntStringPair
    {
        public int Key;
        public string Value;
    }

    public class BoolStringPair
    {
        public bool Key;
        public string Value;
    }

    public class DIDesktopGlobalsData
    {
        public List<IntStringPair> dbAttr2DictName = new List<IntStringPair>();
        public List<BoolStringPair> dbTrueFalseDictionary = new List<BoolStringPair>();
        public List<IntStringPair> dbSeasonalAdjustmentDictionary = new List<IntStringPair>();
        public int dbMaxSeriesIndexCount;
        public string dbTypeH;
    }
}

namespace DRIWEFA.BaseClasses.DIClient
{
    /// <summary>A body as it travels to and from the server and the cache: serialized and compressed.</summary>
    public class XmlSerializable
    {
        public object Body;

        public static XmlSerializable DecompressBody(Stream stream)
        {
            using (var zip = new GZipStream(stream, CompressionMode.Decompress))
            {
                return new XmlSerializable { Body = new BinaryFormatter().Deserialize(zip) };
            }
        }

        internal static byte[] Compress(object body)
        {
            var buffer = new MemoryStream();
            using (var zip = new GZipStream(buffer, CompressionMode.Compress))
            {
                new BinaryFormatter().Serialize(zip, body);
            }
            return buffer.ToArray();
        }

        internal static object Copy(object body) => DecompressBody(new MemoryStream(Compress(body))).Body;
    }

    public class BinaryFileResponse
    {
        public byte[] BinaryContent;
    }
}

namespace DRIWEFA.Persistence
{
    public static class StringExtensions
    {
        public static bool IsBlank(this string value) => string.IsNullOrWhiteSpace(value);

        public static bool IsNotBlank(this string value) => !value.IsBlank();
    }
}

namespace DRIWEFA.Exceptions
{
    public class SessionException : Exception
    {
        public SessionException(string message) : base(message)
        {
        }
    }
}

namespace DI.Classes
{
    public enum CachedObjectType { Classification }

    public class CachedObjectInfo
    {
        public ulong classificationID;
        public CachedObjectType cachedObjectType;
        public string filename;
    }

    public class CachedObjectInfoCollection
    {
        public List<CachedObjectInfo> cachedObjects = new List<CachedObjectInfo>();
    }
}
