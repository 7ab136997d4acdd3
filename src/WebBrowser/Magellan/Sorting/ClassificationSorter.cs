/*
 * Sorts classifications in place, choosing the ordering by runtime type. In the Geography tree,
 * every node's children are ordered by category order and then by name. Frequency lists are
 * ordered by numeric ID, highest first. Other trees and lists, and null, are left unchanged.
 */
namespace Magellan.Sorting
{
    using System;
    using System.Collections;
    using DRIWEFA.Persistence.Navigation;
    using Magellan.Proxy;


    public static class ClassificationSorter
    {
        /// <summary>
        /// A null argument fails both type checks and falls through without sorting.
        /// </summary>
        public static void Sort(Classification classification)
        {
            if (classification is ClassificationTree)
            {
                Sort(classification as ClassificationTree);
                return;
            }
            if (classification is ClassificationList)
            {
                Sort(classification as ClassificationList);
            }
        }

        // now for geography classification only
        private static void Sort(ClassificationTree classification)
        {
            // Trees are matched by ID, so only the Geography classification is sorted.
            if (classification.ID == (ulong)Navigation.ClassificationName.Geography)
            {
                SortNode(classification.root);
            }
        }

        // now for geography classification only
        private static void SortNode(ClassificationNode classificationNode)
        {
            // Sorts a node's own children first and then recurses into them, top down.
            if (classificationNode.children == null)
            {
                return;
            }

            classificationNode.children.Sort(new ByCategoryOrderCategoryThenAlpabetically());
            // Each child is cast to CategoryNode and then to ClassificationNode; a child of
            // another type throws InvalidCastException.
            foreach (CategoryNode c in classificationNode.children)
            {
                SortNode((ClassificationNode)c);
            }
        }

        private static void Sort(ClassificationList classification)
        {
            if (classification is ClassificationListFrequency)
            {
                // Only lists already wrapped as ClassificationListFrequency are sorted; plain
                // lists keep their order.
                classification.list.Sort(new FrequencyHighToLow());
            }
        }

        /// <summary>
        /// Sorts bottom up: all descendants are sorted before the node's own children.
        /// </summary>
        private static void SortNode(ClassificationNode node, IComparer comparer)
        {
            if (node.children == null)
            {
                return;
            }

            foreach (ClassificationNode c in node.children)
            {
                SortNode(c, comparer);
            }
            node.children.Sort(comparer);
        }

        private class ByCategoryOrder : IComparer
        {
            public int Compare(Object object1, Object object2)
            {
                IClassificationNodeForBuildClassification node1 = (IClassificationNodeForBuildClassification)object1;
                IClassificationNodeForBuildClassification node2 = (IClassificationNodeForBuildClassification)object2;

                // Uses the difference of Order values; for example, Orders 3 and 5 give -2, so the
                // first node comes first.
                return node1.Order - node2.Order;
            }
        }

        private class ByCategoryOrderCategoryThenAlpabetically : IComparer
        {
            public int Compare(Object object1, Object object2)
            {
                int result = new ByCategoryOrder().Compare(object1, object2);

                // Nodes with equal Order are compared by name using the current culture.
                return result != 0 ? result : String.Compare(((INode)object1).Name, ((INode)object2).Name, StringComparison.CurrentCulture);
            }
        }

        /// <summary>
        /// Sorts frequency list items by their numeric ID, highest first.
        /// </summary>
        private class FrequencyHighToLow : IComparer
        {
            public int Compare(Object frequencyListItem1, Object frequencyListItem2)
            {
                int result1 = IsValidSortableFrequencyINode(frequencyListItem1, "frequencyListItem1");
                int result2 = IsValidSortableFrequencyINode(frequencyListItem2, "frequencyListItem2");

                // Negating the ascending comparison gives a descending order. IDs "4" and "12" put
                // 12 first, whereas a string comparison would put "12" before "4" only by accident
                // of characters.
                return -result1.CompareTo(result2);
            }

            /// <summary>
            /// Throws ArgumentNullException for null and ArgumentException for a non-INode or a
            /// non-integer ID. The parameter name tells which of the two compared items failed.
            /// </summary>
            private static int IsValidSortableFrequencyINode(Object frequencyListItem, string paramName)
            {
                if (frequencyListItem == null) throw new ArgumentNullException(paramName);
                var node = frequencyListItem as INode;
                if (node == null) throw new ArgumentException("This comparer accepts only INode elements", paramName);
                int result = IsValidFrequencyINodeId(paramName + ".ID", node.ID);
                return result;
            }

            private static int IsValidFrequencyINodeId(string paramName, string id)
            {
                if (id == null) throw new ArgumentNullException(paramName);
                int numValue;
                if (!Int32.TryParse(id, out numValue))
                {
                    throw new ArgumentException("INode ID is not a valid int number", paramName);
                }
                return numValue;
            }
        }
    }
}
