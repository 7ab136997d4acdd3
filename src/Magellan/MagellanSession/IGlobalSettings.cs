/*
 * Declares application-wide settings: a server series upper bound, a mapping from attribute to
 * dictionary name, true/false and seasonal adjustment dictionaries, and a history type string.
 */
using DRIWEFA.Application;
using DRIWEFA.BaseClasses;
using DRIWEFA.Persistence.Navigation;
using System.Collections;
using System.Collections.Generic;


namespace Magellan.MagellanSession
{
	public interface IGlobalSettings
	{
		int GetServerSeriesUpperbound { get; }
		string AttrId2DictName(UserProfile.SeriesAttributesCodes attrId);
		Hashtable TrueFalseDictionary { get; }
		IList<IntStringPair> SeasonalAdjustmentDictionary { get; }
		string HistType { get; }
	}
}
