/*
 * Holds Prism services and an account context that are assigned from outside; LogOutCommand
 * publishes a sign-out event through the shared aggregator, so EventAggregator must be set before
 * it runs.
 */
using Prism.Events;
using Prism.Navigation;
using System;
using ALNOVEX.Mobile.Common.Services.Models.Events;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;

namespace ALNOVEX.MobileTemplate.Helpers
{
    public static class DelegateContainer
    {
        public static IEventAggregator EventAggregator { internal get; set; }

        public static INavigationService NavigationService { internal get; set; }

        public static IAccountContext AccountContext { internal get; set; }

        private static void logOutCommand()
        {
            EventAggregator.GetEvent<SignOutEvent>().Publish(new SignOutEventArgs());
        }

        /// <summary>
        /// A public field, so callers can replace the default sign-out action.
        /// </summary>
        public static Action LogOutCommand = logOutCommand;
    }
}
