/*
 * Builds a results model from a search index. The model is resolved from the container, given the
 * index's incomplete flag and message, and filled with timeseries models made by the shared
 * timeseries factory.
 */
using System.Collections.ObjectModel;
using DRIWEFA.Persistence.Search;
using Magellan.Timeseries;
using DRIWEFA.Timeseries;
using Models;
using Unity;
using Models.Timeseries;

namespace Magellan.Searching
{
    public class ResultsModelFactory : IResultsModelFactory
    {
        #region Protected variables

        protected IUnityContainer _container;
        protected ITimeseriesModelFactory _TSfactory;

        #endregion

        #region Constructors

        public ResultsModelFactory(IUnityContainer container)
        {
            _container = container;
            // The timeseries factory is resolved once here rather than on every Create call.
            _TSfactory = _container.Resolve<ITimeseriesModelFactory>();
        }

        #endregion

        #region IResultsModelFactory implementation

        public IResultsModel Create(SearchIndex sr)
        {
            IResultsModel model = _container.Resolve<IResultsModel>();

            model.Incomplete = sr.incomplete;
            model.Message = sr.message;
            model.Series = CreateObservableCollectionOfSeries(sr.series);
            return model;
        }


        #endregion

        #region Protected methods

        protected ObservableCollection<ITimeseriesModel> CreateObservableCollectionOfSeries(TimeseriesCollection collection)
        {
            var observableCollection = new ObservableCollection<ITimeseriesModel>();
            // The indexed loop keeps the source order in the output collection.
            for (int i = 0; i < collection.series.Count; i++)            
            {
                // Items that the factory returns as null are dropped, so three raw series with one
                // null result give a collection of two.
                ITimeseriesModel TSmodel = _TSfactory.BuildFromObj(collection.series[i]);                                
                if (TSmodel != null)
                {
                    observableCollection.Add(TSmodel);
                }
            }
           
            return observableCollection;
        }
        #endregion
    }
}
