/*
 * Declares dictionary lookups: the dictionary for a series attribute, converting a classification
 * node id to a name or DS2K code and back, seasonal adjustment text for an id, and boolean names.
 */
using System.Collections;
using DRIWEFA.Application;
using DRIWEFA.Persistence.Navigation;

namespace Magellan.Dictionaries {

	public interface IDictionariesProvider {
		Dictionary GetDictionary(UserProfile.SeriesAttributesCodes attributeId);

		string NameFromId(Navigation.ClassificationName classificationName, string nodeId);
		string DS2KCodeFromId(Navigation.ClassificationName classificationName, string nodeId);
		string IdFromDS2KCode(Navigation.ClassificationName classificationName, string DS2KCode);
		string GetSeasonalAdjustment(int id);
		Hashtable GetBooleanNames();
	}
}
