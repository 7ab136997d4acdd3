/*
 * Turns classifications into ClassificationItemModel collections for display, and asks the proxy
 * which nodes remain visible under the current selections. GetClassificationModel first fetches
 * the classification through the cached retriever. It then clones it, wraps frequency lists, sorts
 * the result with ClassificationSorter and builds the model. A tree becomes one root model
 * mirroring the node hierarchy; a list becomes one parent with id "00" holding a child per item.
 * In both cases the returned collection holds exactly one top-level model.
 */
namespace Magellan
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Browser.Infrastructure;
    using DRIWEFA.Persistence.Navigation;
    using Magellan.Cache;
    using Magellan.Proxy;
    using Magellan.Sorting;
    using Models;
    using Models.Classification;

    /// <summary>
    ///   Classification loader service
    /// </summary>
    public class ClassificationLoaderService : IClassificationLoaderService
    {
        private readonly ICachedClassificationRetriever _retriever;
        private readonly IMagellanProxy _magellanProxy;
        private readonly IConverter _converter;


        public ClassificationLoaderService(ICachedClassificationRetriever retriever, IMagellanProxy magellanProxy, IConverter converter)
        {
            _retriever = retriever;
            _magellanProxy = magellanProxy;
            _converter = converter;
        }

        /// <summary>
        ///   Builds the model of the classification identified by <paramref name = "classificationId" />
        /// </summary>
        /// <param name = "classificationId">id of classification type</param>
        /// <returns>model representing classification</returns>
        public ObservableCollection<ClassificationItemModel> GetClassificationModel(ClassificationName classificationId)
        {
            // Casts between the two ClassificationName enums by underlying value, so their members
            // must line up.
            var id = (Navigation.ClassificationName)classificationId;
            Classification classification = GetClassification(id);
            ClassificationSorter.Sort(classification);

            return BuildModel(classification);
        }

        private Classification GetClassification(Navigation.ClassificationName classificationId)
        {
            var classification = _retriever.DownloadClassification(classificationId);
            Classification result;
            // Anything that is not a tree is cast to ClassificationList, so any other
            // Classification subtype throws InvalidCastException here.
            if (classification is ClassificationTree)
            {
                result = ((ClassificationTree) classification).Clone();
            }
            else
            {
                result = ((ClassificationList) classification).Clone();
            }
            // Wrapping frequency lists in ClassificationListFrequency is what lets
            // ClassificationSorter choose the numeric high-to-low order for them.
            if (ClassificationListFrequency.IsFrequencyClassification(classificationId))
            {
                result = new ClassificationListFrequency((ClassificationList) result);
            }
            return result;
        }

        private static ObservableCollection<ClassificationItemModel> BuildModel(Classification c)
        {
            if (c == null) throw new ArgumentNullException("c");
            if (c is ClassificationTree)
            {
                // Trees and lists go to separate builders; a null argument is rejected before
                // dispatch.
                return BuildTreeModel(c as ClassificationTree);
            }
            return BuildListModel(c as ClassificationList);
        }

        private static ObservableCollection<ClassificationItemModel> BuildTreeModel(ClassificationTree classificationTree)
        {
            if (classificationTree == null) throw new ArgumentNullException("classificationTree");
            var root = new ClassificationItemModel();
            ConvertNodeToModelRecursive(ref root, classificationTree.root);
            return new ObservableCollection<ClassificationItemModel> { root };
        }

        private static ObservableCollection<ClassificationItemModel> BuildListModel(ClassificationList classificationList)
        {
            if (classificationList == null) throw new ArgumentNullException("classificationList");
            // The synthetic parent takes the list's name as its text. If the list is null it is
            // returned with no children.
            var items = new ClassificationItemModel
                            {
                                Id = "00",
                                MenuText = classificationList.name
                            };
            if (classificationList.list != null)
            {
                // Each list item keeps its ID, name and visible flag, and items are added in list
                // order, which is after any sorting done earlier.
                foreach (var li in classificationList.list.Cast<ClassificationListItem>().Select(li => new ClassificationItemModel
                {
                    Id = li.ID,
                    MenuText = li.Name,
                    IsVisible = li.visible
                }))
                {
                    items.Add(li);
                }
            }
            return new ObservableCollection<ClassificationItemModel> { items };
        }


        /// <summary>
        /// Fills the model from the node, then recurses depth first through the children, which are
        /// added in their current order.
        /// </summary>
        private static void ConvertNodeToModelRecursive(ref ClassificationItemModel model, ClassificationNode node)
        {
            if (model == null) throw new ArgumentNullException("model");
            if (node == null) throw new ArgumentNullException("node");
            FillModelFromCategoryNode(ref model, node);

            if (node.children == null)
            {
                return;
            }

            foreach (var item in node.children)
            {
                var childModel = new ClassificationItemModel();
                // Every child is cast to ClassificationNode, so a child of another type throws
                // InvalidCastException.
                ConvertNodeToModelRecursive(ref childModel, (ClassificationNode) item);
                model.Add(childModel);
            }
        }

        private static void FillModelFromCategoryNode(ref ClassificationItemModel model, INode classificationNode)
        {
            if (model == null) throw new ArgumentNullException("model");
            if (classificationNode == null) throw new ArgumentNullException("classificationNode");
            model.Id = classificationNode.ID;
            model.MenuText = classificationNode.Name;
            model.IsVisible = classificationNode.visible;
        }


        public SelectionModel CalculateVisibleNodes(SelectionsModel selections, ClassificationName target)
        {
            // The proxy works on Navigation, so the UI selections are converted first and the
            // target is passed as its numeric id.
            Navigation navigation = _converter.ConvertSelectionsModelToNavigation(selections);
            string[] visibleNodesArray = _magellanProxy.GetVisibleNodes(navigation, (ulong)target);

            if (target == ClassificationName.Frequency)
            {
                // Frequency ids are translated with FreqCodeToVirtualCode, from the same
                // ClassificationListFrequency class that wraps frequency lists in
                // GetClassification.
                visibleNodesArray = ClassificationListFrequency.FreqCodeToVirtualCode(visibleNodesArray);
            }

            return new SelectionModel
            {
                ClassificationId = target,
                NodeIds = new System.Collections.Generic.List<string>(visibleNodesArray)
            };
        }
    }
}
