/*
 * Builds an ITimeseriesModel from a DRIWEFA timeseries by resolving a model from the Unity
 * container and filling it. It copies in the identifier, two names from the name builder, and
 * attribute strings looked up by the numeric value of their SeriesAttributesCodes. BuildFromObj is
 * the untyped entry point, and it passes only timeseries objects on to Build.
 */
using System;
using System.Globalization;
using Magellan.Timeseries.AttributesDecode;
using Models.Profile;
using Models.Timeseries;
using Unity;
using SeriesAttributesCodes = DRIWEFA.Application.UserProfile.SeriesAttributesCodes;

namespace Magellan.Timeseries
{
    public class TimeseriesModelFactory : ITimeseriesModelFactory
    {
        #region Protected variables

        protected IUnityContainer _container;
        protected ITimeseriesNameBuilder _nameBuilder;
        protected IUserProfileModel _userProfile;

        #endregion

        #region Constructors

        public TimeseriesModelFactory(IUnityContainer container, ITimeseriesNameBuilder nameBuilder, IUserProfileModel userProfile)
        {
            _container = container;
            _nameBuilder = nameBuilder;
            _userProfile = userProfile;
        }

        #endregion

        #region ITimeseriesModelFactory implementation

        public ITimeseriesModel BuildFromObj(object timeseries)
        {
            // Null or an object of any other type gives null here, whereas Build dereferences its
            // argument at once and would throw on null.
            var series = timeseries as DRIWEFA.Timeseries.Timeseries;
            return series == null ? null : Build(series);
        }

        public ITimeseriesModel Build(DRIWEFA.Timeseries.Timeseries timeseries)
        {
            ITimeseriesModel model = _container.Resolve<ITimeseriesModel>();

            model.SeriesId = timeseries.metadata.identifier.id;
            model.SeriesTypeCode = timeseries.metadata.identifier.typeId;
            // The mnemonic and the name come from the same call with the same preference,
            // differing only in the final flag: false here and true on the next line.
            model.SeriesMnemonic = _nameBuilder.BuildSeriesName(timeseries, _userProfile.MnemonicPreference, false);
            model.SeriesName = _nameBuilder.BuildSeriesName(timeseries, _userProfile.MnemonicPreference, true);
            model.StartDate = ToDate(GetAttribute(timeseries, SeriesAttributesCodes.FirstDate));
            model.EndDate = ToDate(GetAttribute(timeseries, SeriesAttributesCodes.LastDate));
            model.Frequency = GetAttribute(timeseries, SeriesAttributesCodes.Frequency);
            model.FrequencyCode = GetAttribute(timeseries, SeriesAttributesCodes.DotFrequency);
            model.LongLabel = GetAttribute(timeseries, SeriesAttributesCodes.IndicatorName);
            model.ShortLabel = GetAttribute(timeseries, SeriesAttributesCodes.LabelAlias);
            model.Source = GetAttribute(timeseries, SeriesAttributesCodes.Source);
            model.Unit = GetAttribute(timeseries, SeriesAttributesCodes.Units);
            model.Scale = GetAttribute(timeseries, SeriesAttributesCodes.Magnitude);
            return model;
        }

        #endregion

        #region Protected methods

        protected static string GetAttribute(DRIWEFA.Timeseries.Timeseries timeseries, SeriesAttributesCodes attributeId)
        {
            // A null attribute value passes through as null; a value of any type other than string
            // makes the cast throw.
            return (string)timeseries.metadata.attributes[(int)attributeId];
        }

        protected static DateTime? ToDate(string value)
        {
            // Dates are parsed with the invariant culture, so "2020-03-31" reads as 31 March 2020
            // under any user locale; text that is not a date throws FormatException out of Build.
            return value == null ? (DateTime?)null : DateTime.Parse(value, CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
