/*
 * Prism module base that fills the container with the identity feature's singleton services,
 * device plugins and page-to-view-model routes, then sets the resource culture when the module
 * starts. Prism calls RegisterTypes first, which runs RegisterCoreServices. That method ends by
 * calling the two abstract hooks, so a subclass supplies its own config object and any extra
 * pages. OnInitialized runs afterwards and only touches AppResources.Culture.
 */
using ALNOVEX.Mobile.Common.Services.Services.Implementations;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.MobileIdentity.IdentityProviders;
using ALNOVEX.MobileIdentity.IdentityProviders.Impl;
using ALNOVEX.MobileIdentity.Models.Configuration;
using ALNOVEX.MobileIdentity.Resources;
using ALNOVEX.MobileIdentity.Services.Implementations;
using ALNOVEX.MobileIdentity.Services.Interfaces;
using ALNOVEX.MobileIdentity.Shared;
using ALNOVEX.MobileIdentity.ViewModels;
using ALNOVEX.MobileIdentity.Views;
using Plugin.Fingerprint;
using Plugin.Messaging;
using Plugin.Multilingual;
using Prism.Ioc;
using Prism.Modularity;
using System;

namespace ALNOVEX.MobileIdentity
{
    public abstract class BaseMobileIdentityModule : IModule
    {
        /// <summary>
        /// Called once from RegisterCoreServices after the built-in registrations. The returned
        /// object is registered as an instance under IIdentityModuleConfig so other libraries can
        /// resolve it.
        /// </summary>
        protected abstract IIdentityModuleConfig GetIdentityModuleConfig();

        /// <summary>
        /// For Apps consuming this module, call container.Register... from your module to register our services for navigation.
        /// </summary>
        /// <param name="containerRegistry"></param>
        protected abstract void RegisterForNavigation(IContainerRegistry containerRegistry);

        /// <summary>
        /// Runs after RegisterTypes. Only NotImplementedException is caught here, so any other
        /// exception from the culture lookup escapes to the caller.
        /// </summary>
        public virtual void OnInitialized(IContainerProvider containerProvider)
        {
            try
            {
                AppResources.Culture = CrossMultilingual.Current.DeviceCultureInfo;
            }
            catch (NotImplementedException)
            {
                // The fallback keeps resource lookups working with English strings when the device
                // culture cannot be read.
                AppResources.Culture = new System.Globalization.CultureInfo("en");
            }
        }

        /// <summary>
        /// An override that skips this base call, and does not call RegisterCoreServices itself,
        /// leaves every service and page below unregistered.
        /// </summary>
        public virtual void RegisterTypes(IContainerRegistry containerRegistry)
        {
            RegisterCoreServices(containerRegistry);
        }

        protected void RegisterCoreServices(IContainerRegistry containerRegistry)
        {
            // Each service is a singleton, so one shared instance, such as one account context,
            // serves every resolve for the app's lifetime.
            containerRegistry.RegisterSingleton<IAccountContext, AccountContext>();
            containerRegistry.RegisterSingleton<IIdentityProvider, AlnovexIdentityProvider>();
            containerRegistry.RegisterSingleton<IAuthService, AuthService>();
            containerRegistry.RegisterSingleton<ITokenService, TokenService>();
            containerRegistry.RegisterSingleton<IAPIRequestService, APIRequestService>();
            containerRegistry.RegisterSingleton<IRegistrationService, RegistrationService>();
            containerRegistry.RegisterSingleton<IIdentityModuleConfig, IdentityModuleConfig>();
            containerRegistry.RegisterSingleton<IUserService, UserService>();
            containerRegistry.RegisterSingleton<IToastMessage, ToastMessage>();
            containerRegistry.RegisterSingleton<IConnectivityService, ConnectivityService>();
            // The plugins' current objects are registered as ready-made instances rather than
            // being built by the container.
            containerRegistry.RegisterInstance(CrossFingerprint.Current);
            containerRegistry.RegisterInstance(CrossMessaging.Current);

            // Every page of this part, under its class name.
            containerRegistry.RegisterForNavigation<LoginPage, LoginPageViewModelV2>();
            // Two page names map to the same view model type, LoginPageViewModelV2.
            containerRegistry.RegisterForNavigation<DefaultLoginPage, LoginPageViewModelV2>();
            containerRegistry.RegisterForNavigation<RegistrationPageOne, RegistrationPageOneViewModel>();
            containerRegistry.RegisterForNavigation<Registration_EligibilityId, Registration_EligibilityIdViewModel>();
            containerRegistry.RegisterForNavigation<Registration_Email, Registration_EmailViewModel>();
            containerRegistry.RegisterForNavigation<Registration_UserName, Registration_UserNameViewModel>();
            containerRegistry.RegisterForNavigation<Registration_SecurityQuestion, Registration_SecurityQuestionViewModel>();
            containerRegistry.RegisterForNavigation<EnforcePasswordPage, EnforcePasswordPageViewModel>();
            containerRegistry.RegisterForNavigation<EnforceSecurityQuestionPage, EnforceSecurityQuestionPageViewModel>();
            containerRegistry.RegisterForNavigation<ChangePasswordPage, ChangePasswordPageViewModel>();
            containerRegistry.RegisterForNavigation<ChangeEmailPage, ChangeEmailPageViewModel>();
            containerRegistry.RegisterForNavigation<EmailVerificationPage, EmailVerificationPageViewModel>();
            containerRegistry.RegisterForNavigation<EmailVerificationResendPage, EmailVerificationResendPageViewModel>();

            //Fetch config for other libraries
            containerRegistry.RegisterInstance(GetIdentityModuleConfig());

            //Have child package navigation pages registered as well
            RegisterForNavigation(containerRegistry);
        }
    }
}
