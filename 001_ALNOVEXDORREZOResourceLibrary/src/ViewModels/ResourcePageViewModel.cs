/*
 * Shows one resource in a web view and decides, for each navigation the web view starts, whether
 * to let it load, open it natively or hand it to the device. OnNavigatedTo builds SourceUrl from
 * the id parameter. NavigationStartedHandler routes links: other resources become new ResourcePage
 * pushes, search results return to the landing page, PDFs open through the PDF helper or PdfPage,
 * site links outside the library go to DashboardPage, and remaining external links are offloaded.
 * The static _isRlVisited and _prevId record whether the page's own resource has loaded, so only
 * later link clicks are intercepted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Web;
using Xamarin.Forms;
using Prism.AppModel;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using ALNOVEX.DORREZO.ResourceLibrary.Events;
using ALNOVEX.DORREZO.ResourceLibrary.Views;
using Xam.Plugin.WebView.Abstractions;
using Xam.Plugin.WebView.Abstractions.Delegates;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.MobileTemplate.Models.Events;
using ALNOVEX.DORREZO.ResourceLibrary.Helpers;

namespace ALNOVEX.DORREZO.ResourceLibrary.ViewModels
{
	public class ResourcePageViewModel : BindableBase, INavigationAware
	{
		private readonly IAccountContext _accountContext;
		private readonly IApplicationStore _applicationStore;
		private readonly INavigationService _navigationService;
		private readonly IEmbeddedResourceService _embeddedResourceService;
		private readonly IEventAggregator _eventAggregator;
		/// <summary>
		/// Public and static, so each constructed instance replaces the helper used by all of them.
		/// </summary>
		public static IPDFHelper _PDFHandler;
		private string _sourceUrl;
		private string _scriptSource;
		private ICommand _navigationErrorCommand;
		/// <summary>
		/// Shared by all instances; while _isRlVisited is false, the next resource URL is treated
		/// as the page's own load and allowed through.
		/// </summary>
		private static bool _isRlVisited = false;
		private static bool _isExternalLinkVisited = false;
		private static string _prevId = string.Empty;
		private static bool _isFeaturedListVisited = false;
		private bool _canExecute = true;

		public ResourcePageViewModel(INavigationService navigationService, ILoggerFacade logger, IEventAggregator eventAggregator,
			IPageDialogService pageDialogService, IAccountContext accountContext, IApplicationStore applicationStore,
			IEmbeddedResourceService embeddedResourceService, IPDFHelper PDFHandler)
		{
			_accountContext = accountContext;
			_applicationStore = applicationStore;
			_embeddedResourceService = embeddedResourceService;
			_navigationService = navigationService;
			_eventAggregator = eventAggregator;
			_PDFHandler = PDFHandler;
			NavigationStartedCommand = new DelegateCommand<DecisionHandlerDelegate>(NavigationStartedHandler,
				(e) =>
				{
					return _canExecute;
				});

			BackClickedCommand = new DelegateCommand<DecisionHandlerDelegate>(BackClicked,
				(e) =>
				{
					return _canExecute;
				});

			// AppExited clears the external-link flag when the event carries true.
			_eventAggregator.GetEvent<AppExitEvent>().Subscribe(AppExited);
		}

		private string RL_NAVIGATE_BACK_URI
		{
			get
			{
				// Without the setting, "/AnimationNavigationPage/" is used; callers append a page
				// name, giving for example "/AnimationNavigationPage/DashboardPage".
				if (!_applicationStore.Properties.ContainsKey("RL_NAVIGATE_BACK_URI"))
				{
					return "/AnimationNavigationPage/";
				}
				else
				{
					return _applicationStore.Properties["RL_NAVIGATE_BACK_URI"].ToString();
				}
			}
		}
		private string RL_DETAILS_PAGE_URL => _applicationStore.Properties["RL_DETAILS_PAGE_URL"].ToString();
		private string EBSCO_PAGE_URL => _applicationStore.Properties["RL_EBSCO_PAGE_URL"].ToString();
		private string ResourceLibraryAddress => _applicationStore.Properties["RL_ROOT_URL"].ToString();
		private string RL_SITE_BASE_URL => _applicationStore.Properties["RL_SITE_BASE_URL"].ToString();
		private string WORKOUTS_DETAILS_PAGE_URL => _applicationStore.Properties["WORKOUTS_DETAILS_PAGE_URL"].ToString();
		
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
		public ICommand NavigationStartedCommand { get; }
		public ICommand BackClickedCommand { get; }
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
		public void OnNavigatedTo(INavigationParameters parameters)
		{
			// A forward navigation opens a new resource page, whose first resource URL must load
			// rather than be intercepted.
			if (parameters.GetNavigationMode() != NavigationMode.Back)
			{
				_isRlVisited = false;
			}

			try
			{
				var headerValues = new Dictionary<string, string>
				{
					["{0}"] = _accountContext.AccessToken
				};
				var script = _embeddedResourceService.GetJavascriptPage<ResourcePage>(headerValues, "");
				ScriptSource = script;

				if (parameters.Any())
				{
					var id = parameters["id"];
					// Arriving from the featured list makes BackClicked go to DashboardPage
					// instead of popping.
					if (parameters.ContainsKey("name") && parameters["name"].Equals("FeaturedList"))
					{
						_isFeaturedListVisited = true;
					}

					if (id != null)
					{
						// Ids with a hyphen use the details page URL (the workouts one when sent
						// from the workouts list or the featured list), others the EBSCO page URL.
						// The id is appended directly with no separator.
						if (id.ToString().Contains("-"))
							SourceUrl = (new[] { "DigitalWorkoutsLandingPage", "FeaturedList" }.Contains(parameters["name"]?.ToString()) ? WORKOUTS_DETAILS_PAGE_URL : RL_DETAILS_PAGE_URL) + id.ToString();
						else
							SourceUrl = EBSCO_PAGE_URL + id.ToString();
					}
					else if (parameters.ContainsKey("ForceRefresh") && (bool)parameters["ForceRefresh"])
					{
						// Adds a cache-busting tick so the web view reloads the current URL.
						var url = $"{SourceUrl}?tick={DateTime.Now.Ticks}";
						SourceUrl = url;
					}

					// On Android the handler runs once with the initial URL; with _isRlVisited
					// false it takes the recording branch, setting _isRlVisited and _prevId to
					// this page's id.
					if (Device.RuntimePlatform == Device.Android)
						if (parameters.GetNavigationMode() != NavigationMode.Back || parameters.ContainsKey("ForceRefresh"))
						{
							var nRequest = new DecisionHandlerDelegate
							{
								Uri = SourceUrl
							};
							NavigationStartedHandler(nRequest);
						} 
				}
			}
			catch (Exception)
			{
			}
			_canExecute = true;
		}

		public void OnNavigatedFrom(INavigationParameters parameters)
		{
		}

		private void NavigationStartedHandler(DecisionHandlerDelegate e)
		{
			_canExecute = false;
			// The lowercased copy is used only for matching; ids below are cut from e.Uri and keep
			// their case.
			var urlString = e.Uri.ToLower();
			var resourceId = string.Empty;

			if (urlString.Contains(ResourceLibraryAddress) || urlString.Contains(".pdf") || urlString.Contains(RL_SITE_BASE_URL))
			{
				_isExternalLinkVisited = false;
				if (urlString.Contains("/resources/") || urlString.Contains("/ebsco/") ||
				   urlString.Contains("/workouts/") || urlString.Contains("/resource/"))
				{
					if (!urlString.Contains("/results"))
					{
						var urlArr = e.Uri.Split('/');
						var tempId = urlArr[urlArr.Length - 1];
						resourceId = tempId;
						// The fragment is dropped only for comparison. Example:
						// ".../resources/abc-123#notes" gives tempId "abc-123", while resourceId
						// stays "abc-123#notes".
						var hashIdx = tempId.LastIndexOf("#");
						if (hashIdx > 0)
						{
							tempId = tempId.Substring(0, hashIdx);
						}

						// After the page's own load, a plain resource link with no fragment and no
						// tick opens as a new ResourcePage.
						if (_isRlVisited && !urlString.Contains("#") && !urlString.Contains("tick"))
						{
							e.Cancel = true;
							Device.BeginInvokeOnMainThread(async () =>
							{
								await _navigationService.NavigateAsync(new Uri($"ResourcePage?id={resourceId} ", UriKind.Relative));
								_canExecute = true;
							});
						}
						else if (_isRlVisited && urlString.Contains("#") && !_prevId.Equals(tempId))
						{
							// A fragment link to a different resource is pushed too, with its id
							// URL-encoded so "#" stays in the parameter; a fragment on the same
							// resource (_prevId) remains an in-page anchor jump.
							e.Cancel = true;
							Device.BeginInvokeOnMainThread(async () =>
							{
								resourceId = HttpUtility.UrlEncode(resourceId);
								await _navigationService.NavigateAsync(new Uri($"ResourcePage?id={resourceId} ", UriKind.Relative));
								_canExecute = true;
							});
						}
						else
						{
							// This is the first resource URL since the page opened: let it load
							// and remember its id.
							_isRlVisited = true;
							_prevId = tempId;
						}
					}
				}
				// Search results are not shown here; the Tags and q values go back to the landing
				// page named by RL_LANDING_PAGE_NAME, which rebuilds the search URL.
				if (urlString.Contains("/resources/results"))
				{
					e.Cancel = true;
					var uri = new Uri(e.Uri);
					var query = HttpUtility.ParseQueryString(uri.Query);

					var tags = query?.Get("Tags");
					var queryString = query?.Get("q");
					Device.BeginInvokeOnMainThread(async () =>
					{
						string pageId = _applicationStore.Properties["RL_LANDING_PAGE_NAME"].ToString();
						var parameters = new NavigationParameters()
						{
							{ "Tags", tags },
							{ "query", queryString },
							{ "pageId", pageId }
						};

						await _navigationService.NavigateAsync(RL_NAVIGATE_BACK_URI + pageId, parameters);
						_canExecute = true;
					});
				}
				else if (urlString.Contains(".pdf"))
				{
					e.Cancel = true;
					var url = urlString.Split('/');
					if (Device.RuntimePlatform == Device.Android)
					{
						// The last path segment is escaped, "#" is encoded, and the result is cut
						// just after ".pdf". Example: "guide.pdf#page=2" becomes "guide.pdf".
						var fileNameStr = Uri.EscapeUriString(url[url.Length - 1].ToString());

						if (fileNameStr.Contains("#"))
						{
							fileNameStr = fileNameStr.Replace("#", HttpUtility.UrlEncode("#"));
						}

						fileNameStr = fileNameStr.Substring(0, fileNameStr.LastIndexOf(".pdf") + 4);

						// The link passed on is the original URL.
						var pdfLink = e.Uri;

						_PDFHandler.OpenPDF(pdfLink, fileNameStr);
					}
					else
					{
						Device.BeginInvokeOnMainThread(async () =>
						{
							// Other platforms open PdfPage with the last segment of the lowercased
							// URL.
							await _navigationService.NavigateAsync(new Uri($"PdfPage?pdfName={ url[url.Length - 1] } ", UriKind.Relative));
							_canExecute = true;
						});
					}
				}
				else if (urlString.Contains(RL_SITE_BASE_URL) && !urlString.Contains("resourcelibrary/"))
				{
					// Site links outside the library select the Landing tab and go to
					// DashboardPage.
					e.Cancel = true;
					Device.BeginInvokeOnMainThread(async () =>
					{
						_eventAggregator.GetEvent<TabItemSelectedEvent>().Publish(new TabItemSelectedEventArgs("Landing", false));
						await _navigationService.NavigateAsync(RL_NAVIGATE_BACK_URI + "DashboardPage");
						_canExecute = true;
					});
				}
			}
			else if (urlString.Contains("ooyala"))
			{
				// Links containing "ooyala" are blocked.
				e.Cancel = true;
			}
			else
			{
				_isExternalLinkVisited = true;
				// Any other link is handed to the device instead of loading in the web view;
				// AppExited clears the flag again.
				e.OffloadOntoDevice = true;
				_canExecute = true;
			}
			_canExecute = true;
		}

		private void BackClicked(DecisionHandlerDelegate e)
		{
			_canExecute = false;
			// uriPath[Length - 2] is the page below this one, and Length > 1 keeps that index in
			// range.
			var uriPath = _navigationService.GetNavigationUriPath().Split('/');
			// When the previous page is the home page (DashboardPage), it is reloaded with
			// ForceRefresh instead of being popped.
			if (uriPath.Length > 1 &&
				uriPath[uriPath.Length - 2] == "DashboardPage")
			{
				var parameters = new NavigationParameters
				{
					{ "ForceRefresh", true }
				};

				Device.BeginInvokeOnMainThread(async () =>
				{
					await _navigationService.NavigateAsync(RL_NAVIGATE_BACK_URI + "DashboardPage", parameters);
				});
			}
			else if (_isFeaturedListVisited)
			{
				// The featured-list flag is cleared before returning to DashboardPage, so later
				// back presses take the normal path.
				Device.BeginInvokeOnMainThread(async () =>
				{
					_isFeaturedListVisited = false;
					await _navigationService.NavigateAsync(RL_NAVIGATE_BACK_URI + "DashboardPage");
				});
			}
			else
				_navigationService.GoBackAsync();
			_canExecute = true;
		}

		public void AppExited(bool IsAppExited)
		{
			if(IsAppExited)
			_isExternalLinkVisited=false;
		}
	}
}
