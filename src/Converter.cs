/*
 * Turns a selections model into a Navigation request. Each selection that has node ids becomes a
 * Classification whose dictionary id is the numeric value of the matching Navigation
 * classification name, and that Classification is filled with those ids. ConvertClassificationName
 * maps between the two enums. ApplySelectionToClassificationSelection copies the ids and, only for
 * the list-frequency classification, translates them after copying.
 */
using System;
using Magellan.Proxy;
using DRIWEFA.Persistence.Navigation;
using Classifications = Models.Classification.ClassificationName;
using NavigationClassifications = DRIWEFA.Persistence.Navigation.Navigation.ClassificationName;
using Models;

namespace Magellan
{
    public class Converter : IConverter
    {
        public Navigation ConvertSelectionsModelToNavigation(Models.Classification.SelectionsModel selections)
        {
            var navigation = new Navigation();
            // Selections with a null or empty NodeIds list are skipped, so an input with none of
            // them yields an empty Navigation rather than empty classifications.
            foreach (SelectionModel selection in selections.Selections)
            {
                if (selection.NodeIds != null && selection.NodeIds.Count > 0)
                {
                    // id_dict holds the target enum value cast to ulong; DictionariesProvider
                    // looks classifications up with the same cast of that enum, so the numeric
                    // values must line up.
                    var classification = new Classification
                    {
                        id_dict = (ulong) ConvertClassificationName(selection.ClassificationId)
                    };
                    ApplySelectionToClassificationSelection(selection, classification.selection);
                    navigation.classifications.addClassification(classification);
                }
            }

            return navigation;
        }

        /// <summary>
        /// A one-to-one mapping over seven names; any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public NavigationClassifications ConvertClassificationName(Classifications classificationName)
        {
            switch (classificationName)
            {
                case Classifications.MnemonicClassification:
                    return NavigationClassifications.MnemonicClassification;
                case Classifications.FullSubjectClassification:
                    return NavigationClassifications.FullSubjectClassification;
                case Classifications.MnemonicByAggregationClassification:
                    return NavigationClassifications.MnemonicByAggregationClassification;
                case Classifications.MnemonicByCurrencyClassification:
                    return NavigationClassifications.MnemonicByCurrencyClassification;
                case Classifications.ListFrequency:
                    return NavigationClassifications.ListFrequency;
                case Classifications.Sources:
                    return NavigationClassifications.Sources;
                case Classifications.TransformationTypes:
                    return NavigationClassifications.TransformationTypes;
            default:
                    throw new ArgumentOutOfRangeException("classificationName");
            }
        }

        /// <summary>
        /// The translation step runs only after every node id has been added, so it sees the
        /// complete selection for that classification.
        /// </summary>
        protected static void ApplySelectionToClassificationSelection(SelectionModel selection, ClassificationSelection classificationSelection)
        {
            foreach (string nodeId in selection.NodeIds)
            {
                classificationSelection.addSelection(nodeId);
            }
            //special translating for list frequency
            if (selection.ClassificationId == Classifications.ListFrequency)
            {
                ClassificationListFrequency.TranslateVirtualFreqsToServerFreqs(classificationSelection);
            }
        }
    }
}
