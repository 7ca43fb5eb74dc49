/*
 * Drives a web view that shows either the resource library or the digital workouts site, chosen at
 * construction from the last segment of the current navigation path. OnNavigatedTo builds
 * SourceUrl from navigation parameters or from the static last-visited state.
 * NavigationStartedHandler watches each web navigation, remembering list pages and turning
 * resource detail links into a native ResourcePage push. The JavaScript callbacks feed that
 * handler, LinkInfoCallbackHandler with resource ids and SearchInfoCallbackHandler with the last
 * search used for back navigation. The _canExecute flag gates the navigation command while a
 * navigation is handled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ALNOVEX.DORREZO.ResourceLibrary.Events;
using ALNOVEX.DORREZO.ResourceLibrary.Views;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.MobileTemplate.CustomPages;
using Prism.AppModel;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Xam.Plugin.WebView.Abstractions;
using Xam.Plugin.WebView.Abstractions.Delegates;
using Xamarin.Forms;

namespace ALNOVEX.DORREZO.ResourceLibrary.ViewModels
{
	public class ResourceLibraryLandingPageViewModel : BaseTemplateViewModel, INavigationAware
	{
		private readonly IAccountContext _accountContext;
		private readonly IApplicationStore _applicationStore;
		private readonly INavigationService _navigationService;
		private readonly IEmbeddedResourceService _embeddedResourceService;
		private readonly IEventAggregator _eventAggregator;
		private string _sourceUrl;
		private string _scriptSource;
		private string ROOT_URL = string.Empty;
		private string SEARCH_URL = string.Empty;
		private bool _canExecute = true;
		private ICommand _navigationErrorCommand;
		/// <summary>
		/// This and the other static fields below are shared by every instance, so the last search
		/// and last list page outlive a view model recreated on back navigation.
		/// </summary>
		private static bool _isSearchVisited = false;
		private static string _srcUrl = string.Empty;
		private static string _lastVisited = string.Empty;
		private static string _lastQuery = string.Empty;
		private static string _lastTag = string.Empty;
		private static string _lastCategoryId = string.Empty;
		private static string _currentPageName = string.Empty;
		private bool _isNavigating;
		private ICommand _hideNativeLoaderCommand;

		public ResourceLibraryLandingPageViewModel(INavigationService navigationService,
			IAccountContext accountContext,
			IApplicationStore applicationStore,
			IEmbeddedResourceService embeddedResourceService, IEventAggregator eventAggregator) : base(eventAggregator, navigationService)
		{
			_accountContext = accountContext;
			_applicationStore = applicationStore;
			_embeddedResourceService = embeddedResourceService;
			_navigationService = navigationService;
			_eventAggregator = eventAggregator;

			NavigationStartedCommand = new DelegateCommand<DecisionHandlerDelegate>(NavigationStartedHandler,
				(e) =>
				{
					return _canExecute;
				});

			BackClickedCommand = new DelegateCommand(BackClicked);

			LinkInfoCallbackCommand = new DelegateCommand<string>(LinkInfoCallbackHandler);

			SearchInfoCallbackCommand = new DelegateCommand<string>(SearchInfoCallbackHandler);

			// Example: a path ending in "/DigitalWorkoutsLandingPage" selects the workouts root
			// and search URLs; any other last segment selects the library ones. _currentPageName
			// is static, so the latest constructed instance sets it for all.
			var currentPageName = _navigationService.GetNavigationUriPath().Split('/');
			if (currentPageName[currentPageName.Length - 1].Contains("DigitalWorkoutsLandingPage"))
			{
				_currentPageName = "DigitalWorkoutsLandingPage";
				ROOT_URL = WORKOUTS_ROOT_URL;
				SEARCH_URL = WORKOUTS_SEARCH_RESULTS_URL;
			}
			else
			{
				_currentPageName = "ResourceLibrary";
				ROOT_URL = RL_ROOT_URL;
				SEARCH_URL = RL_SEARCH_RESULTS_URL;
			}
		}

		#region Public Properties
		public string SourceUrl
		{
			get => _sourceUrl;
			set
			{
				_sourceUrl = value;
				RaisePropertyChanged(nameof(SourceUrl));
			}
		}

		public string ScriptSource
		{
			get => _scriptSource;
			set
			{
				_scriptSource = value;
				RaisePropertyChanged(nameof(ScriptSource));
			}
		}

		public bool IsNavigating
		{
			get => _isNavigating;
			set
			{
				_isNavigating = value;
				RaisePropertyChanged(nameof(IsNavigating));
			}
		}

		/// <summary>
		/// A negative error code from the web view opens RefreshPage on the main thread; null or
		/// non-negative codes are ignored.
		/// </summary>
		public ICommand NavigationErrorCommand => _navigationErrorCommand ?? (_navigationErrorCommand = new DelegateCommand<int?>(async x =>
		{
			if (x != null && x < 0)
			{
				Device.BeginInvokeOnMainThread(async () =>
				{
					await _navigationService.NavigateAsync("RefreshPage");
				});
			}
		}));

		public ICommand HideNativeLoaderCommand => _hideNativeLoaderCommand ?? (_hideNativeLoaderCommand = new DelegateCommand<string>((string x) =>
		{
			// Waits 200 ms off the UI thread, then clears IsNavigating on the main thread, hiding
			// the loader shown for the first root load.
			System.Threading.ThreadPool.QueueUserWorkItem(state =>
			{
				System.Threading.Thread.Sleep(200);
				Device.BeginInvokeOnMainThread(() =>
				{
					IsNavigating = false;
				});
			});
		}));
		#endregion

		#region -- RL Settings --

		private string RL_ROOT_URL => _applicationStore.Properties["RL_ROOT_URL"].ToString();
		private string RL_SEARCH_RESULTS_URL => _applicationStore.Properties["RL_SEARCH_RESULTS_URL"].ToString();
		private string RL_SITE_BASE_URL => _applicationStore.Properties["RL_SITE_BASE_URL"].ToString();
		private string WORKOUTS_ROOT_URL => _applicationStore.Properties["WORKOUTS_ROOT_URL"].ToString();
		private string WORKOUTS_SEARCH_RESULTS_URL => _applicationStore.Properties["WORKOUTS_SEARCH_RESULTS_URL"].ToString();
		private bool SHOWLOADER => Convert.ToBoolean(_applicationStore.Properties["SHOWLOADER"]);
		#endregion -- RL Settings --

		#region -- Public Properties --
		public ICommand NavigationStartedCommand { get; }
		public ICommand LinkInfoCallbackCommand { get; }
		public ICommand SearchInfoCallbackCommand { get; }
		public ICommand BackClickedCommand { get; }
		#endregion -- Public Properties --

		#region -- Public Methods --
		public void OnNavigatedTo(INavigationParameters parameters)
		{
			try
			{
				// The access token is supplied under the "{0}" key when the page's embedded
				// JavaScript is built.
				var headerValues = new Dictionary<string, string>
				{
					["{0}"] = _accountContext.AccessToken
				};
				var script = _embeddedResourceService.GetJavascriptPage<ResourceLibraryLandingPage>(headerValues, "");
				ScriptSource = script;

				if (parameters.GetNavigationMode() == NavigationMode.Back)
				{
					// Returning to search results: the stored query, tag and category are re-added
					// as parameters so the branch below rebuilds the search URL, with "?tick"
					// stripped from the query. Any other last page is reloaded with a fresh tick
					// so the web view does not keep stale content.
					if (_lastVisited.Contains("results"))
					{
						if (!string.IsNullOrEmpty(_lastQuery))
						{
							parameters.Add("query", _lastQuery.Replace("?tick", ""));
						}

						if (!string.IsNullOrEmpty(_lastTag))
						{
							parameters.Add("Tags", _lastTag);
						}

						if (!string.IsNullOrEmpty(_lastCategoryId))
						{
							parameters.Add("categoryId", _lastCategoryId);
						}
					}
					else
						SourceUrl = $"{_lastVisited}?tick={DateTime.Now.Ticks}";
				}

				if (parameters.Any())
				{
					var query = string.Empty;
					if (parameters.ContainsKey("query"))
						query = parameters["query"].ToString().Replace("%20", " ");
					// Tags wins over topicId, which wins over ForceRefresh; otherwise a plain
					// search. Example: Tags "Yoga" and query "arm%20day" give SEARCH_URL +
					// "?Tags=Yoga&q=arm day".
					if (parameters["Tags"] != null)
						_srcUrl = SEARCH_URL + "?Tags=" + parameters["Tags"] + "&q=" + query;
					else if (parameters["topicId"] != null)
						_srcUrl = ROOT_URL + "/topic/" + parameters["topicId"];
					else if (parameters.ContainsKey("ForceRefresh") && (bool)parameters["ForceRefresh"])
						_srcUrl = $"{SourceUrl}{(SourceUrl?.Contains("?") == true ? "&" : "?")}tick={DateTime.Now.Ticks}";
					else
						_srcUrl = SEARCH_URL + "?q=" + query;

					// When the new URL equals the current one (with %20 read as a space), a tick
					// is appended so the binding change still reloads the page.
					if (SourceUrl != null && SourceUrl.Replace("%20", " ").Trim().Equals(_srcUrl.Trim()))
					{
						if (Device.RuntimePlatform == Device.iOS)
						{
							SourceUrl = $"{SourceUrl}&tick={DateTime.Now.Ticks}";
							SourceUrl = Uri.EscapeUriString(SourceUrl.Replace("%20", " "));
						}
						else
							SourceUrl = $"{_srcUrl}&tick={DateTime.Now.Ticks}";
					}
					else
					{
						if (Device.RuntimePlatform == Device.iOS)
							SourceUrl = Uri.EscapeUriString(_srcUrl);
						else SourceUrl = _srcUrl;
					}
				}
				else if (parameters.GetNavigationMode() != NavigationMode.Back)
				{
					// No parameters on a forward visit: the search flag is cleared and the root
					// URL opens, with the loader shown when SHOWLOADER is true.
					_isSearchVisited = false;
					SourceUrl = ROOT_URL;
					if (SHOWLOADER)
					{
						IsNavigating = true;
					}
				}

				// && binds tighter than ||, so this runs on Android for non-back navigation and on
				// every platform when ForceRefresh is present. The initial URL then goes through
				// the same last-visited tracking and detail-link interception as a web view
				// navigation.
				if (Device.RuntimePlatform == Device.Android && parameters.GetNavigationMode() != NavigationMode.Back ||
					parameters.ContainsKey("ForceRefresh"))
				{
					var nRequest = new DecisionHandlerDelegate
					{
						Uri = SourceUrl
					};
					NavigationStartedHandler(nRequest);
				}
			}
			catch (Exception)
			{
			}
			// Runs after the try, so an exception swallowed above cannot leave the navigation
			// command disabled.
			_canExecute = true;
		}

		public void OnNavigatedFrom(INavigationParameters parameters)
		{
		}
		#endregion -- Public Methods --

		#region -- Private Helpers --

		private void NavigationStartedHandler(DecisionHandlerDelegate e)
		{
			// List pages outside /ebsco/ (topics, subtopics, site roots, saved, results, all,
			// filtered) become the back target. For any other URL, a search just reported by the
			// page makes the search results URL the back target, including the tag and query when
			// a tag was given.
			if (!e.Uri.Contains("/ebsco/") && (e.Uri.Contains("/resources/topic/") || e.Uri.Contains("/workouts/topic/") ||
			   e.Uri.Contains("/resources/subtopic/") || e.Uri.Contains("/workouts/subtopic/") || e.Uri.EndsWith("/resources") ||
			   e.Uri.EndsWith("/workouts") || e.Uri.Contains("/saved") || e.Uri.Contains("/results") || e.Uri.EndsWith("/all") || e.Uri.EndsWith("/filtered")))
			{
				_lastVisited = e.Uri;
			}
			else if (_isSearchVisited)
			{
				if (!string.IsNullOrEmpty(_lastTag))
					_lastVisited = SEARCH_URL + "?Tags=" + _lastTag + "&q=" + _lastQuery;
				else
					_lastVisited = SEARCH_URL ?? "";
			}
			_canExecute = false;
			var url = e.Uri.ToLower();

			// A library resources, ebsco or workouts URL that is not a list page is a detail link:
			// the web navigation is cancelled and ResourcePage is pushed. Example:
			// ".../resourcelibrary/resources/abc-123" gives id "abc-123", taken from the
			// lowercased URL.
			if (url.Contains(RL_SITE_BASE_URL) || url.Contains("resourcelibrary/"))
			{
				if (url.Contains("/resources/") || url.Contains("/ebsco/") || url.Contains("/workouts/"))
					if (!url.Contains("/topic/") && !url.Contains("/subtopic/") && !url.Contains("/all") && !url.Contains("/results")
						&& !url.Contains("/saved") && !url.Contains("/filtered"))
					{
						var arr = url.Split('/');
						var resourceId = arr[arr.Length - 1];
						e.Cancel = true;
						Device.BeginInvokeOnMainThread(async () =>
						{
							await _navigationService.NavigateAsync(new System.Uri($"ResourcePage?id={resourceId}&name={_currentPageName}", System.UriKind.Relative));
							_canExecute = true;
							_eventAggregator.GetEvent<PageNavigationEvent>().Publish(_currentPageName);
						});
					}
			}
			// These run synchronously, before the dispatched push finishes, so the search state is
			// consumed by a single navigation whether or not it was intercepted.
			_canExecute = true;
			_isSearchVisited = false;
			_lastTag = string.Empty;
		}

		private void BackClicked()
		{
			_navigationService.GoBackAsync();
		}

		private async void LinkInfoCallbackHandler(string arg)
		{
			// Only hyphenated ids become a request; "/resourcelibrary/resources/abc-123" passes
			// the detail-link test in NavigationStartedHandler.
			if (NavigationStartedCommand != null && NavigationStartedCommand.CanExecute(null))
			{
				var request = new DecisionHandlerDelegate();
				if (arg.Contains("-"))
				{
					request.Uri = "/resourcelibrary/resources/" + arg;
				}
				if (!string.IsNullOrEmpty(request.Uri))
					NavigationStartedCommand.Execute(request);
			}
		}

		private async void SearchInfoCallbackHandler(string arg)
		{
			// The argument is query then tag, comma-separated: "yoga,Stretch" stores query "yoga"
			// and tag "Stretch". An argument without a comma throws on the second element.
			var queryTagArr = arg.Split(',');
			_lastQuery = queryTagArr[0];
			_lastTag = queryTagArr[1];
			_isSearchVisited = true;
		}
		#endregion -- Private Helpers --
	}
}
