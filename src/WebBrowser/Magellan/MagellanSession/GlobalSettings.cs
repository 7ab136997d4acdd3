/*
 * Fetches the server's system settings through the proxy once, in the constructor, and exposes
 * them as read-only values. These are an attribute-code to dictionary-name map, a true/false
 * lookup table, the maximum series index count, a seasonal adjustment list and the hist type id.
 */
namespace Magellan.MagellanSession
{
    using System.Collections;
    using System.Collections.Generic;
    using static DRIWEFA.Application.UserProfile;
    using DRIWEFA.BaseClasses;
    using Magellan.Proxy;

    /// <summary>
    ///   Global settings info
    /// </summary>
    public class GlobalSettings : IGlobalSettings
    {
        /// <summary>
        /// Filled only in the constructor; keys are attribute codes cast from the server's integer
        /// keys.
        /// </summary>
        private Dictionary<SeriesAttributesCodes, string> AttrId2DictNameField;
        private Hashtable TrueFalseDictionaryField;
        private readonly int GetServerSeriesUpperboundField;

        /// <summary>
        ///   GlobalSettings constructor
        /// </summary>
        /// <param name = "proxy">Proxy object</param>
        public GlobalSettings(IMagellanProxy proxy)
        {
            // All settings come from this one call; later lookups do not contact the server.
            var di = proxy.GetSystemSettings();

            AttrId2DictNameField = new Dictionary<SeriesAttributesCodes, string>();
            foreach (IntStringPair item in di.dbAttr2DictName)
            {
                // Dictionary.Add throws on a duplicate key, so a repeated attribute code from the
                // server aborts construction.
                AttrId2DictNameField.Add((SeriesAttributesCodes)item.Key, item.Value);
            }

            TrueFalseDictionaryField = new Hashtable();
            foreach (BoolStringPair item in di.dbTrueFalseDictionary)
            {
                // Hashtable.Add also throws on a duplicate key, and on a null key.
                TrueFalseDictionaryField.Add(item.Key, item.Value);
            }


            // Stored once and exposed unchanged through GetServerSeriesUpperbound.
            GetServerSeriesUpperboundField = di.dbMaxSeriesIndexCount;
            SeasonalAdjustmentDictionary = di.dbSeasonalAdjustmentDictionary;
            // TimeseriesNameBuilder compares series type ids with this value to decide whether to
            // skip the type suffix.
            HistType = di.dbTypeH;
        }

        /// <summary>
        ///   Converting from dictionary ID to dictionary name
        /// </summary>
        /// <param name = "attrId">Attribute ID</param>
        /// <returns></returns>
        public string AttrId2DictName(SeriesAttributesCodes attrId)
        {
            // An unknown attribute code yields an empty string rather than an exception.
            if (AttrId2DictNameField.ContainsKey(attrId))
            {
                return AttrId2DictNameField[attrId];
            }

            return string.Empty;
        }

        /// <summary>
        ///   Returns TRUE/FALSE dictionary
        /// </summary>
        public Hashtable TrueFalseDictionary 
        {
            get
            {
                return TrueFalseDictionaryField;
            }
        }

        public int GetServerSeriesUpperbound
        {
            get
            {
                return GetServerSeriesUpperboundField;
            }
        }

        public IList<IntStringPair> SeasonalAdjustmentDictionary { get; private set; }

        /// <summary>
        ///   Gets Type H number
        /// </summary>
        public string HistType { get; private set; }
    }
}
