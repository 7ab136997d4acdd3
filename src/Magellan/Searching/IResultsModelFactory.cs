/*
 * Declares building an IResultsModel from a search index result.
 */
using DRIWEFA.Persistence.Search;
using Models;

namespace Magellan.Searching
{
	public interface IResultsModelFactory
	{
		IResultsModel Create(SearchIndex magellanSearchResult);
	}
}
