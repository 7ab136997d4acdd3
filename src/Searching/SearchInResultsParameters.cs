/*
 * Holds a keyword and an untyped list of series IDs, used for searching within results.
 */
using System.Collections;

namespace Magellan.Searching
{
    public class SearchInResultsParameters : ISearchInResultsParameters
    {
        public ArrayList SeriesIDs { get; set; }
        public string Keyword { get; set; }
    }
}
