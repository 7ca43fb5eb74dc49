using System;
using System.Windows.Input;
using ALNOVEX.Mobile.Common.Services.Models.Events;
using ALNOVEX.Mobile.Common.Services.Resources;
using ALNOVEX.Mobile.Mvvm;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;

namespace ALNOVEX.Mobile.Common.Services.Models
{
    /// <summary>
    /// Base for view models whose web view reports HTTP statuses and analytics events back through
    /// these two commands.
    /// </summary>
    public abstract class ClientCallBackViewModel : ViewModelBase
    {
        public ICommand ClientCallBackCommand { get; }
        public ICommand ClientEventCommand { get; }

        public ClientCallBackViewModel(INavigationService navigationService,
            ILoggerFacade logger,
            IEventAggregator eventAggregator,
            IPageDialogService pageDialogService) : base(navigationService, logger, eventAggregator, pageDialogService)
        {
            // Any View that uses client Callback and Event Script via JS should inherit
            // from this ClientCallBackViewModel

            ClientCallBackCommand = new DelegateCommand<string>(OnClientCallBackCommandExecuted);
            ClientEventCommand = new DelegateCommand<string>(OnClientEventCommandExecuted);
        }

        /// <summary>
        /// This implementation checks if the error status is 401 Unauthorized and handles this error
        /// by raising a client side sign out event. Any inheriting class that overrides this should
        /// call base.OnClientCallBackCommandExecuted()
        /// </summary>
        /// <param name="urlStatus"></param>
        protected virtual void OnClientCallBackCommandExecuted(string urlStatus)
        {
            // The callback text is "status@url". For example, "401@/api/profile" gives status 401
            // and url "/api/profile". Only the text between the first and second '@' is kept as
            // the url.
            var urls = urlStatus.Split('@');
            // A status that is not numeric leaves statusCode at 0, so no sign-out is raised and
            // subclasses receive 0.
            int statusCode; int.TryParse(urls[0], out statusCode); 
            // With no '@' in the text, subclasses receive the url "undefined".
            var reqUrl = urls.Length > 1? urls[1] : "undefined";

            if (statusCode == 401)
            {
                // Client-side logged out event caused by AuthErrorHandler on API side
                RaiseUnauthorizedEvent(statusCode, reqUrl);
            }

            // Runs for every status, 401 included, and always after the sign-out event has been
            // published.
            HandleClientCallBack(statusCode, reqUrl);
        }

        /// <summary>
        /// Any inheriting should implement any custom status code handler
        /// or update Views elements that are not bound to view models
        /// </summary>
        /// <param name="statusCode"></param>
        /// <param name="reqUrl"></param>
        public abstract void HandleClientCallBack(int statusCode, string reqUrl);
        
        protected virtual void OnClientEventCommandExecuted(string eventMessage)
        {
            // eventMessage must be JSON in the shape of AnalyticEventArgs. Parse errors are not
            // caught here.
            var analyticEventArgs = JsonConvert.DeserializeObject<AnalyticEventArgs>(eventMessage);

            _eventAggregator.GetEvent<AnalyticEvent>().Publish(analyticEventArgs);
        }

        /// <summary>
        /// Subscribers get only the session-expired alert text. statusCode and reqUrl are not put
        /// into the event args.
        /// </summary>
        public virtual void RaiseUnauthorizedEvent(int statusCode, string reqUrl)
        {
            var eventArgs = new SignOutEventArgs
            {
                AlertTitle = AppResources.SessionService_alert_title_session_expired,
                AlertMessage = AppResources.SessionService_alert_message_session_expired
            };

            _eventAggregator.GetEvent<SignOutEvent>().Publish(eventArgs);
        }
    }
}
