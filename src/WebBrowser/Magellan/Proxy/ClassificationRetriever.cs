/*
 * Downloads one classification by its enum id. It wraps the id in a Navigation request, sends that
 * through the proxy, and picks the same id back out of the reply.
 */
namespace Magellan.Proxy
{
    using DRIWEFA.Persistence.Navigation;

    public class ClassificationRetriever : IClassificationRetriever
    {
        private readonly IMagellanProxy _magellanProxy;

        public ClassificationRetriever(IMagellanProxy magellanProxy)
        {
            _magellanProxy = magellanProxy;
        }

        public Classification DownloadClassification(Navigation.ClassificationName classificationId)
        {
            var navigation = new Navigation();
            navigation.classifications.addClassification(new Classification { id_dict = (ulong)classificationId });

            return _magellanProxy.GetClassificationsInfo(navigation).classifications.getClassificationByID((ulong)classificationId);
        }
    }
}
