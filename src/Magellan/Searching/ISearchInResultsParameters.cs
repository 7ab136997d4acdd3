/*
 * Parameters for searching within results: series ids and a keyword.
 */
using System.Collections;

namespace Magellan.Searching
{
	public interface ISearchInResultsParameters
	{
		ArrayList SeriesIDs { get; }
		string Keyword { get; }
	}
}
