/*
 * Loads navigation classification trees and attribute dictionaries once, in the constructor, and
 * answers lookups from that in-memory data. Seven classifications are downloaded through the
 * cached retriever and gathered into one Classifications set. The attribute dictionaries come from
 * the proxy, and the boolean and seasonal-adjustment tables come from global settings. The node
 * lookups return an empty string for a blank key, for a classification that failed to load, or for
 * an unknown node.
 */
using System;
using System.Collections;
using System.Linq;
using DRIWEFA.Application;
using static DRIWEFA.Application.UserProfile;
using DRIWEFA.BaseClasses;
using DRIWEFA.Persistence.Navigation;
using log4net;
using Magellan.Cache;
using Magellan.MagellanSession;
using Magellan.Proxy;


namespace Magellan.Dictionaries
{
    public class DictionariesProvider : IDictionariesProvider
    {
        #region Fields

        private readonly IGlobalSettings _settings;
        private readonly ICachedClassificationRetriever _retriever;
        private readonly IMagellanProxy _proxy;

        private Classifications _navTrees;
        private DRIWEFA.Application.Dictionaries _attrDictionaries;
        private Hashtable _boolDictionary;
        private System.Collections.Generic.IList<IntStringPair> _seasAdjDictionary;            

        #endregion

        /// <summary>
        /// All loading happens here, so constructing the provider calls the retriever and the
        /// proxy. MagellanModule registers the provider as a container singleton, so this runs once
        /// per container.
        /// </summary>
        public DictionariesProvider(IGlobalSettings settings, ICachedClassificationRetriever retriever, IMagellanProxy proxy)
        {
            _settings = settings;
            _retriever = retriever;
            _proxy = proxy;

            LoadDictionaries();
        }

        #region IDictionariesProvider implementation

        private void LoadDictionaries()
        {
            _navTrees = new Classifications();
            PrepareClassification(Navigation.ClassificationName.MnemonicClassification);
            PrepareClassification(Navigation.ClassificationName.FullSubjectClassification);
            PrepareClassification(Navigation.ClassificationName.MnemonicByAggregationClassification);
            PrepareClassification(Navigation.ClassificationName.MnemonicByCurrencyClassification);
            PrepareClassification(Navigation.ClassificationName.ListFrequency);
            PrepareClassification(Navigation.ClassificationName.Sources);
            PrepareClassification(Navigation.ClassificationName.TransformationTypes);
            _attrDictionaries = _proxy.GetDictionaries();
            _boolDictionary = _settings.TrueFalseDictionary;
            _seasAdjDictionary = _settings.SeasonalAdjustmentDictionary;
        }

        /// <summary>
        /// A classification that the retriever returns as null is skipped, so later lookups against
        /// it fall through to the empty-string result.
        /// </summary>
        private void PrepareClassification(Navigation.ClassificationName classificationName)
        {
            Classification c = _retriever.DownloadClassification(classificationName);
            if (c == null)
            {
                return;
            }

            // CreateDictionaries() [within Classification.GetHDictionary()] doesn't work right (it seems _allNodes haven't been populated)
            var hd1 = c.HDictionary;
            var hd2 = c.HDictionaryByName;
            var hd3 = c.HDictionaryByDS2KCode;

            _navTrees.addClassification(c);
        }

        /// <summary>
        /// The attribute id is first translated to a dictionary name by the global settings, and
        /// that name is then looked up in the proxy's dictionaries.
        /// </summary>
        public Dictionary GetDictionary(SeriesAttributesCodes attributeId)
        {
            string attrName = _settings.AttrId2DictName(attributeId);
            return _attrDictionaries.getDictionary(attrName);
        }

        public string NameFromId(Navigation.ClassificationName classificationName, string nodeId)
        {
            var result = String.Empty;
            if (string.IsNullOrWhiteSpace(nodeId))
            {
                return result;
            }

            // Classifications are looked up by the enum's numeric value cast to ulong, the same
            // cast Converter uses when it sets id_dict.
            var c = _navTrees.getClassificationByID((ulong) classificationName);
            if (c == null)
            {
                return result;
            }

            // The node is found by its id in HDictionary; if the lookup gives null, the empty
            // result is kept.
            var node = (INode)c.HDictionary[nodeId];
            if (node !=null)
            {
                result = node.Name;
            }
            return result;
        }

        public string IdFromDS2KCode(Navigation.ClassificationName classificationName, string DS2KCode)
        {
            var result = String.Empty;
            if (string.IsNullOrWhiteSpace(DS2KCode))
            {
                return result;
            }

            var c = _navTrees.getClassificationByID((ulong)classificationName);
            if (c == null)
            {
                return result;
            }


            // This is the reverse lookup: the DS2K code keys a separate dictionary, and the node's
            // ID is returned.
            var node = (INode)c.HDictionaryByDS2KCode[DS2KCode];
            if (node != null)
            {
                result = node.ID;
            }
            return result;
        }

        public string DS2KCodeFromId(Navigation.ClassificationName classificationName, string nodeId)
        {
            var result = String.Empty;
            if (string.IsNullOrWhiteSpace(nodeId))
            {
                return result;
            }

            var c = _navTrees.getClassificationByID((ulong)classificationName);
            if (c == null)
            {
                return result;
            }
            // Uses the same id-keyed dictionary as NameFromId but returns the node's DS2K code.
            var node = (INode)c.HDictionary[nodeId];
            if (node != null)
            {
                result = node.DS2KCode;
            }
            return result;
        }

        public string GetSeasonalAdjustment(int id)        
        {
            // A linear scan for the first pair with this key. With duplicate keys the first one
            // wins, and an absent key or a null value gives an empty string.
            return _seasAdjDictionary.Where(i => i.Key == id).Select(v => v.Value).FirstOrDefault() ?? String.Empty;            
        }
               
        public Hashtable GetBooleanNames()
        {
            // Returns the settings' Hashtable itself, so a change made by one caller is seen by
            // every other user of this provider.
            return _boolDictionary;
        }
        #endregion
    }
}
