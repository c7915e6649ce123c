/*
 * Runs queued QueueRun jobs one at a time, in the order they were added. Add and
 * ExecuteSynchronous give each run an id, store it in items and subscribe to its updates, and
 * start it only when no run is current. When a run reports Completed, RunUpdateHandler writes its
 * reports, raises ItemCompletedEvent and calls RunNextItem, which disposes and drops the finished
 * run and starts the new head of the list. While a run's Start is executing, the timer raises
 * ProgressUpdate with the current run every 100 ms.
 */
using SelviTix.GeoData.Common.DataAccess;
using SelviTix.GeoData.Common.Util;
using SelviTix.GeoData.Sentry.Data;
using SelviTix.GeoData.Sentry.Reports;
using System;
using System.Collections;

namespace SelviTix.GeoData.Sentry.Runs
{
	public class RunQueue : IRunQueue, IDisposable
	{
		public RunQueue()
		{
			// Elapsed is raised on a timer thread, so ProgressUpdate handlers are not called on
			// the thread that started the run.
			_timer.Elapsed += _timer_Tick;
		}

		public void Dispose()
		{
			// Interrupts only the most recently started worker thread; it takes effect only if
			// that thread blocks, waits or sleeps.
			if (currentThread != null)
			{
				currentThread.Interrupt();
			}
		}

		void _timer_Tick(object sender, EventArgs e)
		{
			ProgressUpdate?.Invoke(currentQueueRun);
		}

		public bool IsEmpty => items.Count == 0;

		#region IRunQueue Members

		/// <summary>
		/// Static, so ids count up from 0 across every RunQueue in the process, not per instance.
		/// </summary>
		private static int totalRuns;

		/// <summary>
		/// While a run is current it stays at index 0 until RunNextItem removes it.
		/// </summary>
		readonly ArrayList items = ArrayList.Synchronized(new ArrayList());
		private QueueRun currentQueueRun;
		private System.Threading.Thread currentThread;

		System.Timers.Timer _timer = new System.Timers.Timer { Enabled = false, Interval = 100 };

		private readonly object sessionLock = new object();

		public void Add(QueueRun run)
		{
			// Runs without a random sample get the literal "N/A" as their sample details before
			// they are queued.
			if (!run.Data.GenerateRandomSample)
			{
				run.Data.RandomSampleDetails = "N/A";
			}
			lock (this)
			{
				run.SetRunQueueId(totalRuns++);
				items.Add(run);

				run.UpdateEvent += RunUpdateHandler;
			}
			UpdateListenersOfNewItem(run);

			// The start check gets its own lock so that ItemAddedEvent handlers run outside it; if
			// a run is already current, the new one waits for RunNextItem.
			lock (this)
			{
				if (currentQueueRun == null)
				{
					currentQueueRun = (QueueRun)items[0];
					StartCurrent();
				}
			}
		}

		/// <summary>
		/// When the queue is idle, the run executes on the caller's thread and this call blocks
		/// until Start returns; otherwise the run is only queued and later starts on a worker
		/// thread.
		/// </summary>
		public void ExecuteSynchronous(QueueRun run)
		{
			if (!run.Data.GenerateRandomSample)
			{
				run.Data.RandomSampleDetails = "N/A";
			}
			lock (this)
			{
				run.SetRunQueueId(totalRuns++);
				items.Add(run);

				run.UpdateEvent += RunUpdateHandler;
			}
			UpdateListenersOfNewItem(run);

			lock (this)
			{
				if (currentQueueRun == null)
				{
					currentQueueRun = (QueueRun)items[0];
					StartCurrentSynchronous();
				}
			}
		}

		public void Stop(int runQueueId)
		{
			QueueRun queueRun;
			lock (this)
			{
				queueRun = FindQueueRun(runQueueId);
				// The current run stays in items here; RunNextItem removes it once it completes.
				if (queueRun != null && !queueRun.Equals(currentQueueRun))
				{
					items.Remove(queueRun);
				}
			}
			// Stopped outside the queue's lock: a finishing run holds its own lock while its
			// completion handler takes the queue's.
			queueRun?.Stop();
		}

		public bool Contains(QueueRun run)
		{
			lock (this)
			{
				return items.Contains(run);
			}
		}

		public QueueRun[] Runs
		{
			get
			{
				lock (this)
				{
					// Returns a copied array, so callers can enumerate it while runs are added or
					// removed.
					return (QueueRun[])((ArrayList)items.Clone()).ToArray(typeof(QueueRun));
				}
			}
		}

		public event RunQueueItemUpdate ItemAddedEvent;
		public event RunQueueItemUpdate ItemCompletedEvent;

		public event RunQueueProgressUpdate ProgressUpdate;

		#endregion

		private void RunNextItem()
		{
			lock (this)
			{
				// The finished run is disposed before it is removed, and only then is the next run
				// chosen.
				currentQueueRun?.Dispose();

				items.Remove(currentQueueRun);
				if (IsEmpty)
				{
					currentQueueRun = null;
				}
				else
				{
					currentQueueRun = (QueueRun)items[0];
					StartCurrent();
				}
			}
		}

		private void StartCurrent()
		{
			if (currentQueueRun != null)
			{
				currentThread = new System.Threading.Thread(() =>
				{
					try
					{
						// Keeps connecting, cache setup, the run and cache clearing of one run
						// from overlapping another's, e.g. when RunNextItem starts the next thread
						// before this one releases the lock.
						lock (sessionLock)
						{
							LhGeodatabase geodatabase = GeodatabaseFactory.Create(SentrySettings.Default.LastConnection, SentrySettings.Default.DefaultOwnerLastSelection);

							LhDataCacheManager.Initialize();

							_timer.Start();

							currentQueueRun.Start(geodatabase);

							_timer.Stop();

							LhDataCacheManager.Clear();
						}
					}
					catch (Exception exception)
					{
						currentQueueRun.Stop();
						Logger.Error("RunQueue.StartCurrent failed trying to connect and start.", exception);
					}
				});
				// The worker thread is set to single-threaded apartment before it starts.
				currentThread.SetApartmentState(System.Threading.ApartmentState.STA);
				currentThread.Start();
			}
		}

		private void StartCurrentSynchronous()
		{
			LhGeodatabase geodatabase = GeodatabaseFactory.Create(SentrySettings.Default.LastConnection, SentrySettings.Default.DefaultOwnerLastSelection);

			lock (sessionLock)
			{
				LhDataCacheManager.Initialize();
				_timer.Start();
				currentQueueRun.Start(geodatabase);
				_timer.Stop();
				LhDataCacheManager.Clear();
			}
		}

		private QueueRun FindQueueRun(int runQueueId)
		{
			QueueRun queueRun = null;
			foreach (QueueRun qr in items)
			{
				if (qr.RunQueueId == runQueueId)
				{
					queueRun = qr;
					break;
				}
			}
			return queueRun;
		}

		private void RunUpdateHandler(Run<RunQueueData> run)
		{
			if (run.State == RunState.Completed)
			{
				run.UpdateEvent -= RunUpdateHandler;

				// Reports are built only for Completed updates; the handler unsubscribes first so
				// it runs at most once for each run.
				Report report = new Report((QueueRunResult)run.Result);

				try
				{
					// Write the reports.
					ReportWriter reportWriter = new ReportWriter();
					reportWriter.Write(new HtmlReportFormatter(), report);
					reportWriter.Write(new CsvReportFormatter(run.Geodatabase), report);

					QueueRun queueRun = (QueueRun)run;
					if (run.Data.ExportSpreadsheet)
					{
						reportWriter.Write(new ExcelReportFormatter(run.Geodatabase, queueRun.GetErrorDetails()), report);
					}
				}
				catch (Exception ex)
				{
					((QueueRunResult)run.Result).ReportUrl = SentrySettings.Default.FailedReportText;
					Logger.Error(ex);
					run.UpdateListeners();
				}

				ItemCompletedEvent?.Invoke((QueueRun)run);
				
				// Only the current run advances the queue, so a stopped run that was still waiting
				// does not start another.
				if (currentQueueRun != null && run.Equals(currentQueueRun))
				{
					RunNextItem();
				}
			}
		}

		/* Updater/Listener */
		#region Updates

		private void UpdateListenersOfNewItem(QueueRun run)
		{
			ItemAddedEvent?.Invoke(run);
		}

		#endregion
	}
}
