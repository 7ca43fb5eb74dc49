/*
 * Runs two one-shot session timers driven by Prism events. ActivitySessionEvent starts and ends
 * the activity timer, and InactivitySessionEvent starts, restarts and ends the inactivity timer.
 * Each delay is read in seconds from the application store when the timer is set. When either
 * timer fires, SessionTimeOutHandler publishes a timeout SignOutEvent. This service also handles
 * that event by disposing both timers. The subscriptions hold strong references and are released
 * only by Dispose.
 */
using Prism.AppModel;
using Prism.Events;
using System;
using System.Threading;
using ALNOVEX.Mobile.Common.Services.Models.Enums;
using ALNOVEX.Mobile.Common.Services.Models.Events;
using ALNOVEX.Mobile.Common.Services.Resources;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using Xamarin.Forms;

namespace ALNOVEX.Mobile.Common.Services.Services.Implementations
{
    public class SessionService : ISessionService, IDisposable
    {
        /// <summary>
        /// Both timer fields are null until the first Start.
        /// </summary>
        Timer _inactivityTimer { get; set; }
        Timer _activityTimer { get; set; }
        private SubscriptionToken _signOutEventSubscription;
        private SubscriptionToken _inactivityEventSubscription;
        private SubscriptionToken _activityEventSubscription;
        IApplicationStore _applicationStore { get; }
        IEventAggregator _eventAggregator { get; }
        int _inactivityTimeoutTime
        {
            get
            {
                // The stored value must be a boxed int. Any other stored type fails the cast, and
                // a missing key throws. It is read on every Start and Restart, so a changed
                // setting applies to the next timer. For example, 300 gives five minutes.
                return (int)_applicationStore.Properties["common_services_sessionManagement_settings_inactivityTimeout"];
            }
        }
        int _activityTimeoutTime
        {
            get
            {
                return (int)_applicationStore.Properties["common_services_sessionManagement_settings_activityTimeout"];
            }
        }

        public SessionService(IApplicationStore applicationStore, IEventAggregator eventAggregator)
        {
            _applicationStore = applicationStore;
            _eventAggregator = eventAggregator;
            // The handlers run on background threads. Passing true keeps strong references, so
            // this service stays subscribed until Dispose.
            _signOutEventSubscription = _eventAggregator.GetEvent<SignOutEvent>().Subscribe(SignOutEventHandler, ThreadOption.BackgroundThread, true);
            _activityEventSubscription = _eventAggregator.GetEvent<ActivitySessionEvent>().Subscribe(ActivitySessionTimerHandler, ThreadOption.BackgroundThread, true);
            _inactivityEventSubscription = _eventAggregator.GetEvent<InactivitySessionEvent>().Subscribe(InactivitySessionTimerHandler, ThreadOption.BackgroundThread, true);
        }        

        /// <summary>
        /// Returns whatever the field holds, which may be null or an already disposed timer.
        /// </summary>
        public Timer GetCurrentInActiveTimer()
        {            
            return _inactivityTimer;
        }

        public Timer GetCurrentActiveTimer()
        {
            return _activityTimer;
        }

        /// <summary>
        /// Runs for every sign-out, whatever its source, including this service's own timeouts. The
        /// fields keep references to the disposed timers.
        /// </summary>
        public void SignOutEventHandler(SignOutEventArgs args)
        {
            DisposeTimers();
        }

        private void DisposeTimers()
        {
            _inactivityTimer?.Dispose();
            _activityTimer?.Dispose();
        }

        public void ActivitySessionTimerHandler(ActivitySessionEventArgs args)
        {
            switch (args.SessionTimerAction)
            {
                case EnumSessionTimerAction.Start:
                    // A second Start disposes the earlier timer before replacing the field.
                    _activityTimer?.Dispose();
                    // An infinite period makes the timer fire once after the delay, not
                    // repeatedly.
                    _activityTimer = new Timer(SessionTimeOutHandler, null, TimeSpan.FromSeconds(_activityTimeoutTime), Timeout.InfiniteTimeSpan);
                    break;

                case EnumSessionTimerAction.End:
                    // The field is not cleared here. A later Start disposes the same timer again,
                    // which Timer allows.
                    _activityTimer.Dispose();
                    break;
            }
        }

        public void InactivitySessionTimerHandler(InactivitySessionEventArgs args)
        {
            switch (args.SessionTimerAction)
            {
                case EnumSessionTimerAction.Start:
                    _inactivityTimer?.Dispose();
                    _inactivityTimer = new Timer(SessionTimeOutHandler, null, TimeSpan.FromSeconds(_inactivityTimeoutTime), Timeout.InfiniteTimeSpan);
                    break;

                case EnumSessionTimerAction.Restart:
                    // Moves the deadline to a full timeout from now. For example, with 300 s, a
                    // Restart four minutes after Start moves the firing to nine minutes after
                    // Start.
                    _inactivityTimer.Change(TimeSpan.FromSeconds(_inactivityTimeoutTime), Timeout.InfiniteTimeSpan);
                    break;

                case EnumSessionTimerAction.End:
                    _inactivityTimer.Dispose();
                    break;
            }
        }

        /// <summary>
        /// Called on a thread-pool thread by whichever timer fires. Publishing the sign-out also
        /// reaches SignOutEventHandler, which disposes both timers.
        /// </summary>
        public void SessionTimeOutHandler(object state)
        {
            _eventAggregator.GetEvent<SignOutEvent>().Publish(new SignOutEventArgs()
            {
                AlertTitle = AppResources.SessionService_alert_title_session_expired,
                AlertMessage = AppResources.SessionService_alert_message_session_expired,
                SignOutType = EnumSignOutType.TimeOut,
            });
        }

        /// <summary>
        /// Stops both timers first, then releases all three subscriptions so the event aggregator
        /// no longer holds this service.
        /// </summary>
        public void Dispose()
        {
            DisposeTimers();

            _eventAggregator.GetEvent<SignOutEvent>().Unsubscribe(_signOutEventSubscription);
            _eventAggregator.GetEvent<InactivitySessionEvent>().Unsubscribe(_inactivityEventSubscription);
            _eventAggregator.GetEvent<ActivitySessionEvent>().Unsubscribe(_activityEventSubscription);
        }
    }
}
