/*
 * Registers the customer service module's pages for navigation and its agreement services in the
 * container. Pages listed with a view model are bound to it by Prism at navigation; the two
 * placeholder pages are registered without one.
 */
using ALNOVEX.Mobile.CustomerService.Services;
using ALNOVEX.Mobile.CustomerService.ViewModels;
using ALNOVEX.Mobile.CustomerService.Views;
using Prism.Ioc;

namespace ALNOVEX.Mobile.CustomerService
{
    public partial class CustomerServiceModule
    {
        /// <summary>
        /// Registers the pages under the names navigation uses, and the services. IHtmlService and
        /// ITermAndConditionAppResource are registered by the shell, which implements them.
        /// </summary>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<CustomerServicePage, CustomerServicePageViewModel>();
            containerRegistry.RegisterForNavigation<TermsPage, TermsPageViewModel>();
            containerRegistry.RegisterForNavigation<TermsPubSubPage, TermsPubSubPageViewModel>();
            containerRegistry.RegisterForNavigation<PrivacyStatementPage, PrivacyStatementPageViewModel>();
            containerRegistry.RegisterForNavigation<ContactUsPage, ContactUsPageViewModel>();
            containerRegistry.RegisterForNavigation<RightsAndResponsiblePage, RightsAndResponsibleViewModel>();
            containerRegistry.RegisterForNavigation<EditorialPolicyPage, EditorialPolicyViewModel>();
            containerRegistry.RegisterForNavigation<StaffListPage, StaffListViewModel>();
            containerRegistry.RegisterForNavigation<PrivacyStatementPlaceHolderPage>();
            containerRegistry.RegisterForNavigation<TermsPlaceHolderPage>();
            // These are singletons: each interface resolves to one shared instance for the
            // container's lifetime.
            containerRegistry.RegisterSingleton<IAccreditation, Accreditation>();
            containerRegistry.RegisterSingleton<IUserAgreementService, UserAgreementService>();
            // This type is registered as itself, so callers resolve UserAgreementRequirement
            // directly rather than through an interface, and get the same instance each time.
            containerRegistry.RegisterSingleton<UserAgreementRequirement>();
        }
    }
}
