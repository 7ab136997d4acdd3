/*
 * Declares conversions from the Models selection and classification-name types to their DRIWEFA
 * navigation counterparts.
 */
using DRIWEFA.Persistence.Navigation;
using Models.Classification;

namespace Magellan {

	public interface IConverter {

		Navigation ConvertSelectionsModelToNavigation(SelectionsModel selections);
		Navigation.ClassificationName ConvertClassificationName(Models.Classification.ClassificationName classificationName);
	}
}
