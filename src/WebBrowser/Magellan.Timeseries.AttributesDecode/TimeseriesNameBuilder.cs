/*
 * Builds a display name for a timeseries from either its DRI or its WEFA mnemonic, and falls back
 * to the GII identifier string when the chosen mnemonic is blank. BuildSeriesName asks
 * WhichMnemonicShouldBeUsed which side to use; the subscription type decides when it is known,
 * otherwise the caller's preference does. It then passes that mnemonic to GetSeriesName.
 * GetSeriesName may append a ".code" suffix for the series type, looked up through the
 * dictionaries provider. Session, settings and dictionaries are resolved once from the Unity
 * container in the constructor and shared by all calls.
 */
namespace Magellan.Timeseries.AttributesDecode
{
    using System;
    using DRIWEFA.Exceptions;
    using DRIWEFA.Persistence;
    using DRIWEFA.Persistence.Navigation;
    using DRIWEFA.Timeseries;
    using IHS.DataInsight.Database.Edx.Contracts;
    using Magellan.Dictionaries;
    using Magellan.MagellanSession;
    using Unity;
    
    
    public class TimeseriesNameBuilder : ITimeseriesNameBuilder
    {
        protected IUnityContainer _container;
        protected ISession _session;
        protected IGlobalSettings _settings;
        protected IDictionariesProvider _dicts;
        /// <summary>
        /// Resolves its collaborators once, so later changes to the container's registrations do
        /// not reach an existing builder.
        /// </summary>
        public TimeseriesNameBuilder(IUnityContainer container)
        {
            _container = container;
            _session = container.Resolve<ISession>();
            _settings = container.Resolve<IGlobalSettings>();
            _dicts = container.Resolve<IDictionariesProvider>();
        }
        
        public string BuildSeriesName(Timeseries timeseries, MnemonicPreference mnemonicPreference, bool withAdditionalTuning)
        {
            // The null-conditional access means a missing dri or wefa part gives a null mnemonic,
            // which GetSeriesName turns into a null name.
            string SeriesName = WhichMnemonicShouldBeUsed(timeseries, mnemonicPreference) == MnemonicPreference.DRI ? GetSeriesName(timeseries, timeseries.metadata.identifier.dri?.mnemonic, withAdditionalTuning) : GetSeriesName(timeseries, timeseries.metadata.identifier.wefa?.mnemonic, withAdditionalTuning);
            // Reached when the chosen mnemonic is blank, including the case where
            // WhichMnemonicShouldBeUsed fell back to a side that also has no mnemonic.
            if (SeriesName.IsBlank())
            {
                SeriesName = timeseries.metadata.identifier.ToStringGII();
            }
            return SeriesName;
        }

        /// <summary>
        /// Returns null for a blank mnemonic so BuildSeriesName can fall back to the GII string.
        /// Otherwise it returns the mnemonic, possibly with a type suffix. For example, "ABC" with
        /// a type whose code is "X" becomes "ABC.X".
        /// </summary>
        protected string GetSeriesName(Timeseries timeseries, string mnemonic, bool withAdditionalTuning)
        {
            if (mnemonic.IsBlank())
            {
                return null;
            }
            string seriesName = mnemonic;
            // The suffix is only considered when metadata loaded OK or when there is no GII
            // mnemonic. It is then added only if tuning was requested and the type is not the
            // settings' hist type.
            if (timeseries.metadata.loadOK || timeseries.metadata.identifier.gii == null || timeseries.metadata.identifier.gii.Mnemonic == null)
            {
                if (withAdditionalTuning && !IsHistSeriesType(timeseries))
                {
                    seriesName = seriesName + GetSeriesTypeSuffix(timeseries);
                }
            }
            return seriesName;
        }
        
        protected string GetSeriesTypeSuffix(Timeseries timeseries)
        {
            // Looks up the type id in the Type classification dictionary; a blank code yields an
            // empty suffix, leaving the name unchanged.
            string typeSuffix = _dicts.DS2KCodeFromId(Navigation.ClassificationName.Type, timeseries.metadata.identifier.typeId);
            if (!typeSuffix.IsNotBlank())
            {
                return string.Empty;
            }
            return string.Format(".{0}", typeSuffix);
        }
        
        /// <summary>
        /// Keeps only the text before the first dot, e.g. "GDP.Q" becomes "GDP". A name with no
        /// dot, or with a dot only at position 0, is returned as is.
        /// </summary>
        protected string CutOutFrequency(string name)
        {
            int dotIndex = name.IndexOf('.');
            if (dotIndex > 0)
            {
                name = name.Substring(0, dotIndex);
            }
            return name;
        }
        
        protected bool IsHistSeriesType(Timeseries timeseries)
        {
            // Compares the series type id with the hist type read from the server settings by
            // GlobalSettings.
            return timeseries.metadata.identifier.typeId.Equals(_settings.HistType);
        }

        protected bool HasWEFAMnemonic(Timeseries timeseries)
        {
            bool HasWEFAMnemonic = false;
            // True only when the wefa part exists and its mnemonic is neither null nor empty.
            if (timeseries.metadata.identifier.wefa != null && timeseries.metadata.identifier.wefa.mnemonic != null && !timeseries.metadata.identifier.wefa.mnemonic.Equals(string.Empty))
            {
                HasWEFAMnemonic = true;
            }
            return HasWEFAMnemonic;
        }

        protected bool HasDRIMnemonic(Timeseries timeseries)
        {
            bool HasDRIMnemonic = false;
            // True only when the dri part exists and its mnemonic is neither null nor empty.
            if (timeseries.metadata.identifier.dri != null && timeseries.metadata.identifier.dri.mnemonic != null && !timeseries.metadata.identifier.dri.mnemonic.Equals(string.Empty))
            {
                HasDRIMnemonic = true;
            }
            return HasDRIMnemonic;
        }
        
        /// <summary>
        /// A known subscription type overrides the caller's preference. Dri gives DRI, and any
        /// other known type gives WEFA, each switching to the other side only when its own mnemonic
        /// is missing. With an Unknown subscription the same rule applies to the preference: WEFA
        /// prefers WEFA, anything else prefers DRI. The fallback side is not checked for a
        /// mnemonic.
        /// </summary>
        protected MnemonicPreference WhichMnemonicShouldBeUsed(Timeseries timeseries, MnemonicPreference mnemonicPreference)
        {
            if (_session.SubscriptionType != SubscriptionType.Unknown)
            {
                if (_session.SubscriptionType.Equals(SubscriptionType.Dri))
                {
                    if (HasDRIMnemonic(timeseries) == false)
                    {
                        return MnemonicPreference.WEFA;
                    }
                    else
                    {
                        return MnemonicPreference.DRI;
                    }
                }
                else if (HasWEFAMnemonic(timeseries)==false)
                {
                    return MnemonicPreference.DRI;
                }
                else
                {
                    return MnemonicPreference.WEFA;
                }
                
            }
            else
            {
                if (mnemonicPreference.Equals(MnemonicPreference.WEFA))
                {
                    if (HasWEFAMnemonic(timeseries) == false)
                    {
                        return MnemonicPreference.DRI;
                    }
                    else
                    {
                        return MnemonicPreference.WEFA;
                    }
                }
                else if (HasDRIMnemonic(timeseries) == false)
                {
                    return MnemonicPreference.WEFA;
                }
                else
                {
                    return MnemonicPreference.DRI;
                }
            }
        }
    }
}
