using LANBEFEN.Persistence.Search;
using Models;

namespace Magellan.Searching
{
	public interface IResultsModelFactory
	{
		IResultsModel Create(SearchIndex magellanSearchResult);
	}
}
