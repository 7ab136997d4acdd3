/*
 * Prepares time series for a graph preview: it gives each observation its date, turns values
 * outside the configured range into NaN, and downloads missing observations in the background.
 * UpdateGraphPreview stores the latest request in the shared field _backgroundRequest and starts
 * the single BackgroundWorker if it is idle. DoWork loads values through the proxy and, after each
 * load, moves on to whatever request the field holds if its series differs. WorkCompleted passes
 * the result to DownloadComplete on the dispatcher captured in the constructor, but only if it
 * still matches the pending request; DownloadComplete runs the callback and clears the field.
 */
using DRIWEFA.Timeseries;
using DRIWEFA.Timeseries.Utility;
using Magellan.Proxy;
using log4net;
using Models.Timeseries;
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Threading;

namespace Magellan.Graph
{
	public class GraphPreviewHelper : IGraphPreviewHelper
	{
		private static readonly ILog Log = LogManager
			.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private readonly IGraphPreviewSettings _settings;
		private readonly IMagellanProxy _proxy;
		/// <summary>
		/// Only one worker exists; a request made while it is busy is picked up by the DoWork loop
		/// instead of starting a second run.
		/// </summary>
		private readonly BackgroundWorker _worker;
		/// <summary>
		/// DownloadComplete, and with it the caller's callback, is invoked on this dispatcher's
		/// thread.
		/// </summary>
		private readonly Dispatcher _dispatcher;

		/// <summary>
		/// Latest pending request. UpdateGraphPreview writes it on the caller's thread, DoWork
		/// reads it on the worker thread, and DownloadComplete sets it back to null.
		/// </summary>
		private BackgroundRequest _backgroundRequest;

		public GraphPreviewHelper(IGraphPreviewSettings settings, IMagellanProxy proxy)
		{
			_settings = settings;
			_proxy = proxy;
			
			_worker = new BackgroundWorker();
			_worker.WorkerReportsProgress = true;
			_worker.DoWork += new DoWorkEventHandler(DoWork);
			_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(WorkCompleted);
			
			// Captures the dispatcher of the thread that constructs the helper, so completion
			// callbacks run on that thread.
			_dispatcher = Dispatcher.CurrentDispatcher;
		}

		private Frequency.FrequencyCode GetFrequencyCode(string frequencyName)
		{
			// The cast assumes the table maps each long frequency name to a FrequencyCode value.
			return (Frequency.FrequencyCode) Frequency.dictCodesByLONGNAME[frequencyName];
		}

		public GraphPreviewAdjuster GetAdjuster(ITimeseriesModel series)
		{
			// Both the value count and the start and end dates must be present; an adjuster is
			// built for every series, even one whose values are all NaN.
			return new GraphPreviewAdjuster(GetFrequencyCode(series.Frequency), series.Values.Length,
				series.StartDate.Value, series.EndDate.Value, 2, series.Values.Length);
		}

		/// <summary>
		/// Walks the values from StartDate and moves the date one period forward per value. For
		/// example, with MinValue 0 and MaxValue 100, values [5, 250, NaN] reach the action as 5,
		/// NaN, NaN, and areAllNA ends as false. An empty series leaves areAllNA true.
		/// </summary>
		public void ConvertToDataPoints(
			ITimeseriesModel series, Action<DateTime, double> actionOnDataPoint, out bool areAllNA)
		{
			areAllNA = true;
			
			Frequency.FrequencyCode freq = GetFrequencyCode(series.Frequency);
			DateTime date = series.StartDate.Value;
			
			for (int i = 0; i < series.Values.Length; i++)
			{
				double val = series.Values[i];
			
				// Comparisons with NaN are false, so a NaN that is already present passes through
				// unchanged.
				if (val > _settings.MaxValue || val < _settings.MinValue)
				{
					val = Double.NaN;
				}
			
				if (!Double.IsNaN(val))
				{
					areAllNA = false;
				}
			
				// A null action is allowed, in which case the call only computes areAllNA.
				if (actionOnDataPoint != null)
				{
					actionOnDataPoint(date, val);
				}
			
				// The date moves forward after each value, so the i-th value is paired with the
				// i-th period after StartDate.
				date = Frequency.GetNextDate(date, freq);
			}
		}

		/// <summary>
		/// First notifies the UI of a missing series; if the series has no
		/// values yet, its observations are downloaded in the background and
		/// on completion the UI is notified again with the series. Repeated
		/// calls re-issue the background request.
		/// </summary>
		public void UpdateGraphPreview(
			ITimeseriesModel series,
			Action<ITimeseriesModel, IGraphPreviewSettings, IGraphPreviewHelper> showSeriesCallback)
		{
			try
			{
				showSeriesCallback(null, _settings, this);
				
				// A series whose values are already present is shown at once, without involving
				// the worker.
				if (series.HasValuesDownloaded)
				{
					showSeriesCallback(series, _settings, this);
					return;
				}

				// This replaces any pending request, so a DoWork loop that is already running sees
				// this newer series after its current load.
				SetBackgroundRequest(series, showSeriesCallback);
				showSeriesCallback(null, _settings, this);
				
				// If the worker is busy, its running loop handles the new request; otherwise a new
				// run starts with it.
				if (!_worker.IsBusy)
				{
					_worker.RunWorkerAsync(_backgroundRequest);
				}
			}
			catch (Exception e)
			{
				// Exceptions, including those from the callback, are logged and not rethrown.
				Log.Error("UpdateGraphPreview", e);
			}
		}

		/// <summary>
		/// Downloads the values of the requested series; if a newer request
		/// replaced the current one meanwhile, the newer one is processed too.
		/// </summary>
		private void DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				BackgroundRequest br = (BackgroundRequest) e.Argument;

				//previouisly downloaded series will arrive here immediately:
				bool repeat = true;
			
				while (repeat)
				{
					ITimeseriesModel s = br.Series;
				
					if (!s.HasValuesDownloaded)
					{	
						DRIWEFA.Persistence.Search.SearchFields f =
							new DRIWEFA.Persistence.Search.SearchFields();
						
						f.addField(33);
		
						TimeseriesOptions opts = new TimeseriesOptions()
						{
							SeparateDates = true,
							interval = new Interval(),
							fields = f,
							RecordDataDownload = false
						};
										
						// Builds a one-series request that carries only the SeriesId; the reply is
						// then searched for that same id.
						TimeseriesCollection tsc = new TimeseriesCollection();
						DRIWEFA.Timeseries.Timeseries ts1 = new DRIWEFA.Timeseries.Timeseries();
						ts1.metadata.identifier = new TimeseriesIdentifier() { id = s.SeriesId };

						tsc.add(ts1);
						
						TimeseriesCollection tscNew = _proxy.LoadTimeseries(tsc, opts);
						DRIWEFA.Timeseries.Timeseries tsNew = tscNew.getSeriesById(s.SeriesId);

						// If the reply lacks the series, Values stays as it was, but the request
						// still counts as processed.
						if (tsNew != null)
						{
							br.Series.Values = tsNew.data.vector.values;
						}
					}

					// Set on each pass, so the result ends up as the last request handled.
					e.Result = br;
				
					// Series are compared by reference. If A is requested and then B while A
					// loads, the loop goes on to load B after A; a repeated request for the same
					// series object ends the loop.
					if (_backgroundRequest != null && !ReferenceEquals(_backgroundRequest.Series, br.Series))
					{
						br = _backgroundRequest;
					}
					else
					{
						repeat = false;
					}
				}
			}
			catch (Exception ex)
			{
				// A null result makes WorkCompleted skip the callback.
				e.Result = null;
				Log.Error("DoWork", ex);
			}
		}

		private void WorkCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// A cleared pending request means there is nothing left to show.
			if (_backgroundRequest == null)
			{
				return;
			}
			
			BackgroundRequest br;
		
			lock (_backgroundRequest)
			{
				try
				{
					br = e.Result as BackgroundRequest;
			
					// A result whose series is no longer the pending one is dropped, so only the
					// latest selection is shown.
					if (br != null && ReferenceEquals(_backgroundRequest.Series, br.Series))
					{
						// Invoke runs DownloadComplete on the dispatcher thread and blocks until
						// it returns.
						_dispatcher.Invoke(new DownloadCompleteDelegate(DownloadComplete), br);
					}
				}
				catch (Exception ex)
				{
					Log.Error(ex);
				}
			}
		}

		private delegate void DownloadCompleteDelegate(BackgroundRequest br);

		private void DownloadComplete(BackgroundRequest br)
		{
			br.Callback(br.Series, _settings, this);
			
			// Clearing the request makes later WorkCompleted calls return early until
			// UpdateGraphPreview sets a new one.
			_backgroundRequest = null;
		}

		/// <summary>
		/// Replaces the pending request with a fresh object holding the series and its callback;
		/// DoWork and WorkCompleted tell requests apart by series reference.
		/// </summary>
		private void SetBackgroundRequest(
			ITimeseriesModel series, Action<ITimeseriesModel, IGraphPreviewSettings,
			IGraphPreviewHelper> showSeriesCallback)
		{
			_backgroundRequest = new BackgroundRequest();
			
			lock (_backgroundRequest)
			{
				if (_backgroundRequest == null)
				{
					_backgroundRequest = new BackgroundRequest();
				}

				_backgroundRequest.Series = series;
				_backgroundRequest.Callback = showSeriesCallback;
			}
		}

		/// <summary>
		/// Pairs a series with the callback that should receive it once its values are loaded.
		/// </summary>
		private class BackgroundRequest
		{
			public ITimeseriesModel Series;
			public Action<ITimeseriesModel, IGraphPreviewSettings, IGraphPreviewHelper> Callback;
		}
	}
}
