// Stand-in for the Magellan server, reached through the client library's connection (DIConnection). It answers every
// call by computing from its catalogue file: catalogue.txt beside the program, or the file that MAGELLAN_DATA names.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using DI.Classes;
using DRIWEFA.Application;
using DRIWEFA.BaseClasses.Searching;
using DRIWEFA.Exceptions;
using DRIWEFA.Persistence.Navigation;
using DRIWEFA.Persistence.Search;
using DRIWEFA.Timeseries;
using DRIWEFA.Timeseries.Utility;
using ClassificationName = DRIWEFA.Persistence.Navigation.Navigation.ClassificationName;
using Codes = DRIWEFA.Application.UserProfile.SeriesAttributesCodes;

namespace DRIWEFA.BaseClasses.DIClient
{
    public class DIConnection
    {
        private readonly DIDesktopGlobalsData _settings = new DIDesktopGlobalsData();
        private readonly DRIWEFA.Application.Dictionaries _dictionaries = new DRIWEFA.Application.Dictionaries();
        private readonly Classifications _classifications = new Classifications();
        private readonly Dictionary<string, string> _parents = new Dictionary<string, string>();
        private readonly List<Record> _series = new List<Record>();
        private bool _loggedOut;

        public DIConnection()
        {
            var path = Environment.GetEnvironmentVariable("MAGELLAN_DATA") ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "catalogue.txt");
            foreach (var f in File.ReadAllLines(path).Where(l => l.Trim().Length > 0 && !l.StartsWith("#")).Select(l => l.Split('|')))
            {
                switch (f[0])
                {
                    case "settings":
                        _settings.dbMaxSeriesIndexCount = int.Parse(f[1]);
                        _settings.dbTypeH = f[2];
                        break;
                    case "attribute":
                        _settings.dbAttr2DictName.Add(new IntStringPair { Key = (int)Enum.Parse(typeof(Codes), f[1]), Value = f[2] });
                        break;
                    case "boolean":
                        _settings.dbTrueFalseDictionary.Add(new BoolStringPair { Key = bool.Parse(f[1]), Value = f[2] });
                        break;
                    case "seasonal":
                        _settings.dbSeasonalAdjustmentDictionary.Add(new IntStringPair { Key = int.Parse(f[1]), Value = f[2] });
                        break;
                    case "dictionary":
                        _dictionaries.dictionaries.Add(new Dictionary { name = f[1] });
                        break;
                    case "classification":
                        var classification = f[2] == "tree" ? new ClassificationTree() : (Classification)new ClassificationList { name = f[4] };
                        classification.id_dict = Id(f[1]);
                        classification.timestamp = f[3];
                        _classifications.addClassification(classification);
                        break;
                    case "node":
                        AddNode(f);
                        break;
                    case "series":
                        AddSeries(f);
                        break;
                }
            }
        }

        public SearchResult ExecuteSearch(Search search)
        {
            Check();
            var found = _series.Where(r => Matches(r, search.metadata.keywords) && Selected(r, search.query.selections)).ToList();
            var most = _settings.dbMaxSeriesIndexCount;
            var result = new SearchIndex { incomplete = found.Count > most, count = search.metadata.counts ? found.Count : 0 };
            if (result.incomplete)
            {
                result.message = string.Format("{0} series match; the first {1} are shown.", found.Count, most);
            }
            foreach (var record in found.Take(most))
            {
                result.series.add(ToTimeseries(record, search.fields.fields));
                result.list.Add(new RankedTimeseriesId { id = record.Id });
            }
            return result;
        }

        public SearchResult ExecuteSearchWithinResults(SearchWithinResults request)
        {
            Check();
            var result = new SearchResult();
            var ids = request.timeseriesIds.Cast<object>().Select(Convert.ToUInt64).ToList();
            foreach (var record in _series.Where(r => ids.Contains(r.Id) && Matches(r, request.keywords)))
            {
                result.list.Add(new RankedTimeseriesId { id = record.Id });
            }
            return result;
        }

        public BinaryFileResponse GetClassificationInfoBinary(ulong classificationId)
        {
            Check();
            return new BinaryFileResponse { BinaryContent = XmlSerializable.Compress(_classifications.getClassificationByID(classificationId)) };
        }

        public Navigation GetClassificationsInfo(Navigation navigation)
        {
            Check();
            var result = new Navigation();
            foreach (Classification wanted in navigation.classifications.classifications)
            {
                result.classifications.addClassification((Classification)XmlSerializable.Copy(_classifications.getClassificationByID(wanted.ID)));
            }
            return result;
        }

        public DRIWEFA.Application.Dictionaries GetDictionaries()
        {
            Check();
            return _dictionaries;
        }

        public DIDesktopGlobalsData GetSystemSettings()
        {
            Check();
            return _settings;
        }

        public string[] GetVisibleNodes(Navigation nav, ulong target)
        {
            Check();
            var selections = nav.classifications.classifications.Cast<Classification>().Select(c => c.selection).ToList();
            return _series.Where(r => Selected(r, selections)).SelectMany(r => Ancestry(r, target)).Distinct().ToArray();
        }

        public TimeseriesCollection LoadTimeseries(TimeseriesCollection tsc, TimeseriesOptions tso)
        {
            Check();
            var result = new TimeseriesCollection();
            foreach (var record in _series.Where(r => tsc.getSeriesById(r.Id) != null))
            {
                var timeseries = ToTimeseries(record, tso.fields.fields);
                timeseries.data.vector.values = (double[])record.Values.Clone();
                result.add(timeseries);
            }
            return result;
        }

        public void Logout()
        {
            _loggedOut = true;
        }

        public CachedObjectInfoCollection cachedObjectInfoCollection
        {
            get
            {
                Check();
                var collection = new CachedObjectInfoCollection();
                collection.cachedObjects.AddRange(_classifications.classifications.Cast<Classification>().Select(c =>
                    new CachedObjectInfo { classificationID = c.ID, cachedObjectType = CachedObjectType.Classification, filename = c.FileName }));
                return collection;
            }
        }

        private void Check()
        {
            if (_loggedOut)
            {
                throw new SessionException("The session has ended.");
            }
        }

        private static ulong Id(string classificationName) => (ulong)(ClassificationName)Enum.Parse(typeof(ClassificationName), classificationName);

        private static IEnumerable<string[]> Pairs(string text, char separator) =>
            text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(pair => pair.Split(new[] { separator }, 2));

        // node|classification|parent id|id|name|DS2K code|order|visible
        private void AddNode(string[] f)
        {
            var classification = _classifications.getClassificationByID(Id(f[1]));
            var tree = classification as ClassificationTree;
            var node = tree == null ? new ClassificationListItem() : (CategoryNode)new ClassificationNode();
            node.ID = f[3];
            node.Name = f[4];
            node.DS2KCode = f[5];
            node.Order = int.Parse(f[6]);
            node.visible = bool.Parse(f[7]);
            if (tree == null)
            {
                ((ClassificationList)classification).list.Add(node);
            }
            else if (f[2].Length == 0)
            {
                tree.root = (ClassificationNode)node;
            }
            else
            {
                var parent = (ClassificationNode)tree.root.Descendants().First(n => n.ID == f[2]);
                (parent.children ?? (parent.children = new ArrayList())).Add(node);
                _parents[classification.ID + "/" + node.ID] = f[2];
            }
        }

        // series|id|DRI mnemonic|WEFA mnemonic|GII|type|first date|nodes|observations|attributes
        private void AddSeries(string[] f)
        {
            var record = new Record
            {
                Id = ulong.Parse(f[1]),
                Fields = f,
                Nodes = Pairs(f[7], ':').ToDictionary(p => Id(p[0]), p => p[1]),
                Values = f[8].Split(';').Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray()
            };
            foreach (var attribute in Pairs(f[9], '='))
            {
                record.Attributes[(int)Enum.Parse(typeof(Codes), attribute[0])] = attribute[1];
            }
            var frequencies = _classifications.getClassificationByID((ulong)ClassificationName.ListFrequency);
            var frequency = ((INode)frequencies.HDictionary[record.Nodes[frequencies.ID]]).Name;
            var lastDate = DateTime.Parse(f[6], CultureInfo.InvariantCulture);
            for (int i = 1; i < record.Values.Length; i++)
            {
                lastDate = Frequency.GetNextDate(lastDate, (Frequency.FrequencyCode)Frequency.dictCodesByLONGNAME[frequency]);
            }
            record.Attributes[(int)Codes.FirstDate] = f[6];
            record.Attributes[(int)Codes.LastDate] = lastDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            record.Attributes[(int)Codes.Frequency] = frequency;
            record.Attributes[(int)Codes.DotFrequency] = record.Nodes[frequencies.ID];
            record.Attributes[(int)Codes.GII] = f[4];
            record.Attributes[(int)Codes.SeriesType] = f[5];
            _series.Add(record);
        }

        /// <summary>Every word of the keywords is contained in one of the series' mnemonics or in its label.</summary>
        private static bool Matches(Record record, string keywords) =>
            (keywords ?? string.Empty).Split((char[])null, StringSplitOptions.RemoveEmptyEntries).All(word =>
                new[] { record.Fields[2], record.Fields[3], (string)record.Attributes[(int)Codes.IndicatorName] }
                    .Any(text => text != null && text.IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0));

        /// <summary>For each selection, the series sits on a selected node or below one.</summary>
        private bool Selected(Record record, IEnumerable<ClassificationSelection> selections) =>
            selections.All(s => s.selections.Intersect(Ancestry(record, s.classification.ID)).Any());

        /// <summary>The node the series sits on in a classification, then that node's parents up to the root.</summary>
        private IEnumerable<string> Ancestry(Record record, ulong classificationId)
        {
            string node;
            for (record.Nodes.TryGetValue(classificationId, out node); node != null; _parents.TryGetValue(classificationId + "/" + node, out node))
            {
                yield return node;
            }
        }

        private static DRIWEFA.Timeseries.Timeseries ToTimeseries(Record record, IEnumerable<int> fields)
        {
            var timeseries = new DRIWEFA.Timeseries.Timeseries();
            timeseries.metadata.identifier = new TimeseriesIdentifier
            {
                id = record.Id,
                dri = record.Fields[2] == string.Empty ? null : new MnemonicIdentifier { mnemonic = record.Fields[2] },
                wefa = record.Fields[3] == string.Empty ? null : new MnemonicIdentifier { mnemonic = record.Fields[3] },
                gii = new GlobalInsightIdentifier { Mnemonic = record.Fields[4] },
                typeId = record.Fields[5]
            };
            timeseries.metadata.loadOK = true;
            foreach (var field in fields.Where(field => record.Attributes.ContainsKey(field)))
            {
                timeseries.metadata.attributes[field] = record.Attributes[field];
            }
            return timeseries;
        }

        private class Record
        {
            public ulong Id;
            public string[] Fields;
            public Dictionary<ulong, string> Nodes;
            public double[] Values;
            public readonly Hashtable Attributes = new Hashtable();
        }
    }
}
