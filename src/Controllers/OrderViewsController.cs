/*
 * Keeps a list of order view folders in step with the order views that ReadyCloud returns for the
 * current session. StartDownloadAllViews fetches the views on a worker thread, with retries. It
 * then applies the result on the caller's synchronization context: folders whose url is no longer
 * served are dropped, and a folder is added for each named view with a new url. Every folder held
 * in Views is watched, so a change to its ShouldShow property is reported through
 * ViewVisibilityStateChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using com.mashape.unirest.http.exceptions;
using com.nortetor.cordage.core.rest;
using com.nortetor.cordage.readycloud;
using ikvm.extensions;
using ReadyShipper.Cordage.Settings;
using ReadyShipper.ReadyCloud;
using ReadyShipper.Utils;
using ReadyShipper.ViewModels.Folders;

namespace ReadyShipper.Controllers {
	public class OrderViewsController
	{
		public delegate void ViewAddedEventHandler(OrderViewsController sender, OrderViewFolder viewFolder);
		public delegate void ViewRemovedEventHandler(OrderViewsController sender, OrderViewFolder viewFolder);
		public delegate void ViewVisibilityStateChangedEventHandler(OrderViewsController sender, OrderViewFolder viewFolder);

		protected virtual byte MaximumRetries { get { return ReadyCloudApi.MaximumRetries; } }

		public event ViewAddedEventHandler ViewAdded;
		public event ViewRemovedEventHandler ViewRemoved;
		public event ViewVisibilityStateChangedEventHandler ViewVisibilityStateChanged;

		public ObservableCollection<OrderViewFolder> Views { get; private set; }

		public OrderViewsController() {
			Views = new ObservableCollection<OrderViewFolder>();
			// Attached in the constructor so every folder put into Views gets its PropertyChanged
			// handler through Views_CollectionChanged.
			Views.CollectionChanged += Views_CollectionChanged;
		}

		/// <summary>
		/// Returns null without a request when the session is not valid; otherwise the request runs
		/// inside Repeater with the given retry count, and each failed attempt logs the seconds
		/// until the next try.
		/// </summary>
		public List<OrderView> DownloadOrderViewsWithRetries(byte retries) {
			if (!Session.CurrentSession.IsValid) {
				return null;
			}

			return new Repeater<List<OrderView>, UnirestException>(() => {
				return ReadyCloudApiClient.OrderViews.getViews(Session.CurrentSession.OrganizationId, Session.CurrentSession.Token).getResults().ToNativeList<OrderView>();
			}).SetRetries(retries).SetAttemptFailedEvent((timeOut) => {
				Log.Info("Order Views Downloading. <b>Not Connected.</b> Connecting in {0}s.", timeOut);
			}).Run();
		}

		protected virtual Page DownloadViews(long companyId, string token) {
			return ReadyCloudApiClient.OrderViews.getViews(companyId, token);
		}

		/// <summary>
		/// Must be called where a synchronization context exists, since the continuation is
		/// scheduled with TaskScheduler.FromCurrentSynchronizationContext; Views and the events are
		/// then changed on that context, not on the worker thread.
		/// </summary>
		public Task StartDownloadAllViews() {
			// Logging tasks result
			return Task.Factory.StartNew(() => {
				try {
					Log.Trace("Start order views downloading ...");
					var result = DownloadOrderViewsWithRetries(MaximumRetries);
					Log.Trace("Downloaded {0} order views", result?.Count ?? -1);
					return result;
				}
				catch (Exception e) {
					e.Log("Failed to download all order views");
					return null;
				}
			}).ContinueWith(task => {
 				// A null result, from an invalid session or a caught failure, leaves Views
 				// untouched, so a failed download never empties the folder list.
 				if (task.Result == null) {
					return;
				}

				// Removing deleted views (cool)
				RemoveViews(task.Result.Select(view => view.getUrl().ToString()).ToList());

				foreach (OrderView orderView in task.Result) {
					// A view with an empty name gets no new folder, but its url was still passed
					// to RemoveViews, so an existing folder with that url is kept.
					if (orderView.getName().ToString().isEmpty()) {
						Log.Trace("Skipped order view due to empty name: {0}", orderView);
						continue;
					}

					// Adding new views (cool)
					Add(orderView.getName().ToString(), orderView.getUrl().ToString());
				}
			}, TaskScheduler.FromCurrentSynchronizationContext());
		}

		public OrderViewFolder Add(string name, string url) {
			// A known view is looked up by its url, so no second folder is built for it.
			var knownViewFolder = Views.FirstOrDefault(view => view.Url == url);
			// For a known url the given name is ignored and the existing folder is returned
			// unchanged, with no ViewAdded.
			if (knownViewFolder != null) {
				return knownViewFolder;
			}

			var newViewFolder = new OrderViewFolder(name, url);
			Views.Add(newViewFolder);
 			ViewAdded?.Invoke(this, newViewFolder);

			return newViewFolder;
		}

		public void RemoveViews(ICollection<string> downloadedViewUrls) {
			// Works on a ToList copy because folders are removed from Views inside the loop.
			foreach (OrderViewFolder viewFolder in Views.ToList()) {
				if (!downloadedViewUrls.Contains(viewFolder.Url)) {
					Views.Remove(viewFolder);
					// Views.Remove has already detached this folder's handler in
					// Views_CollectionChanged, so hiding it here raises no
					// ViewVisibilityStateChanged; subscribers learn of it through ViewRemoved.
					viewFolder.ShouldShow = false;
					ViewRemoved?.Invoke(this, viewFolder);
				}
			}
		}

		public void Remove(OrderViewFolder viewFolder) {
 			// Unlike RemoveViews, this leaves ShouldShow as it is.
 			if (!Views.Contains(viewFolder)) {
				return;
			}

			Views.Remove(viewFolder);
 			ViewRemoved?.Invoke(this, viewFolder);
		}

 		private void Views_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
 			// Removing before adding keeps a folder from getting the handler twice; null NewItems
 			// or OldItems are treated as empty.
 			foreach (OrderViewFolder viewFolder in e.NewItems ?? new List<OrderViewFolder>()) {
 				viewFolder.PropertyChanged -= ViewFolder_PropertyChanged;
 				viewFolder.PropertyChanged += ViewFolder_PropertyChanged;
			}

			foreach (OrderViewFolder viewFolder in e.OldItems ?? new List<OrderViewFolder>()) {
				viewFolder.PropertyChanged -= ViewFolder_PropertyChanged;
			}
		}

		private void ViewFolder_PropertyChanged(object sender, PropertyChangedEventArgs e) {
 			if (e.PropertyName == "ShouldShow" && sender is OrderViewFolder) {
				ViewVisibilityStateChanged?.Invoke(this, (OrderViewFolder)sender);
			}
		}
	}
}
