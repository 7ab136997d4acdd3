/*
 * Declares downloading the Classification for a given classification name.
 */
using DRIWEFA.Persistence.Navigation;


namespace Magellan.Proxy
{
	public interface IClassificationRetriever
	{
		Classification DownloadClassification(Navigation.ClassificationName classificationId);
	}
}
