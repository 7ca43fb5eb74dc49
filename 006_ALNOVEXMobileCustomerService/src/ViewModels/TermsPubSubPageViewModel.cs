/*
 * Relays the user's accept or decline choice from a pub/sub page to TermsPageViewModel through
 * UserAgreementEvent. Initialize throws if no "Eula" parameter is present, which stops the page
 * from opening without a pending agreement. NavigateCommand publishes the event.
 * TermsPageViewModel acts on it only while it holds a pending agreement.
 */
using ALNOVEX.Mobile.Common.Services.Models.Events;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using System;
using System.Dynamic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;

namespace ALNOVEX.Mobile.CustomerService.ViewModels
{
    [ExcludeFromCodeCoverage]
    public class TermsPubSubPageViewModel : IInitialize
    {
        private readonly IEventAggregator _eventAggregator;

        public TermsPubSubPageViewModel(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        /// <summary>
        /// Only checks that the key exists; the agreement object itself is not read here.
        /// </summary>
        public void Initialize(INavigationParameters parameters)
        {
            if (!parameters.ContainsKey("Eula"))
            {
                throw new ApplicationException("No pending user agreements.");
            }

     
        }

       private ICommand _navigateCommand;

        public ICommand NavigateCommand => _navigateCommand ?? (_navigateCommand
                                               = new DelegateCommand<string>(x =>
                                               {
                                                   // Only the exact, case-sensitive string "Accept"
                                                   // publishes acceptance; any other value publishes a
                                                   // decline.
                                                   if (x.Equals("Accept"))
                                                       _eventAggregator.GetEvent<UserAgreementEvent>().Publish(
                                                           new UserAgreementEventArgs { Accepted = true });
                                                   else
                                                       _eventAggregator.GetEvent<UserAgreementEvent>().Publish(
                                                           new UserAgreementEventArgs { Accepted = false });
                                               }));
    }
}
