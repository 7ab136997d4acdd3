/*
 * Maps search-result time series models into EViews transfer objects. Identity fields are copied
 * onto properties. Dates, labels, unit, scale and a fixed geography marker go into the Attributes
 * collection, keyed by the names of the attribute enum members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IHS.DataInsight.Database.Edx.Contracts;
using Models.Timeseries;

namespace Magellan.EViews
{
    public class TimeSeriesToEViewsConverter : ITimeSeriesToEViewsConverter            
    {
        public IList<EViewsTimeSeriesDTO> Convert(IEnumerable<ITimeseriesModel> timeseries)
        {
            // ToList enumerates the source once, here, and converts every item before returning.
            return timeseries.Select(ts => Convert(ts)).ToList();
        }

        private EViewsTimeSeriesDTO Convert(ITimeseriesModel model)
        {
            var eviewsModel = new EViewsTimeSeriesDTO
            {
                SeriesId = model.SeriesId,
                SeriesMnemonic = model.SeriesMnemonic,
                SeriesType = model.SeriesTypeCode,
                EViewsId = model.SeriesName
            };

            // GeographyLevel is always the literal "series". The EViewsId attribute reads the
            // property set just above, so it equals the model's SeriesName.
            eviewsModel.Attributes.Add(EViewsTimeSeriesAttribute.GeographyLevel.ToString(), "series");
            eviewsModel.Attributes.Add(EViewsTimeSeriesAttribute.EViewsId.ToString(), eviewsModel.EViewsId);

            if (model.BankNames != null)
            {
                // Splits only on a comma followed by a space and drops empty pieces: "A, B, "
                // gives ["A", "B"], while "A,B" stays a single entry. A null BankNames leaves
                // SeriesBanks untouched.
                eviewsModel.SeriesBanks = model.BankNames.Split(new[] {", "}, StringSplitOptions.RemoveEmptyEntries);
            }

            eviewsModel.FrequencyCode = model.FrequencyCode;                

            // Each date attribute is added only when the model has a value, so consumers must
            // tolerate StartDate, EndDate or LastUpdate being absent.
            if (model.StartDate != null)
            {
                eviewsModel.Attributes.Add(EViewsTimeSeriesAttribute.StartDate.ToString(), model.StartDate.Value);
            }

            if (model.EndDate != null)
            {
                eviewsModel.Attributes.Add(EViewsTimeSeriesAttribute.EndDate.ToString(), model.EndDate.Value);
            }
            
            if (model.LastUpdate != null)
            {
                eviewsModel.Attributes.Add(EViewsTimeSeriesAttribute.LastUpdate.ToString(), model.LastUpdate.Value);
            }

            eviewsModel.ConversionId = model.ConversionId;
            eviewsModel.DistributionId = model.DistributionId;
            // Unlike the dates, the label, unit and scale attributes are added even when the model
            // value is null.
            eviewsModel.Attributes.Add(EViewsTimeSeriesCustomAttribute.Annotation.ToString(), model.ExplorerLabel);
            eviewsModel.Attributes.Add(EViewsTimeSeriesAttribute.LongLabel.ToString(), model.LongLabel);
            eviewsModel.Attributes.Add(EViewsTimeSeriesAttribute.ShortLabel.ToString(), model.ShortLabel);
            
            if (model.Source != null)
            {
                eviewsModel.Sources = model.Source.Split(new[] {", "}, StringSplitOptions.RemoveEmptyEntries);                    
            }
            
            eviewsModel.Attributes.Add(EViewsTimeSeriesAttribute.Unit.ToString(), model.Unit);
            eviewsModel.Attributes.Add(EViewsTimeSeriesCustomAttribute.Scale.ToString(), model.Scale);
            return eviewsModel;
        }
    }
}
