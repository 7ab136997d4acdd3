/*
 * Declares a lookup that returns the Classification for a classification name.
 */
using DRIWEFA.Persistence.Navigation;
using Magellan.Proxy;


namespace Magellan.Cache
{
	public interface ICachedClassificationRetriever
	{
		Classification DownloadClassification(Navigation.ClassificationName classificationId);
	}
}
