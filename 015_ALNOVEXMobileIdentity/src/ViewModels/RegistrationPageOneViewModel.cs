/*
 * Drives the first registration screen, which collects first name, last name, birth date and
 * acceptance of the terms, then asks a registration-eligibility endpoint whether the person may
 * register. CanAccept gates both the Next and Cancel commands. Each handler clears it while its
 * async work runs and sets it again once the user may act. On success, the response's credential
 * code and client id are packed into a RegistrationContext and handed to the "Registration_Email"
 * page. On failure, the server's error code picks which dialog follows. While the page is visible
 * it also listens for NavigateEvent and forwards the requested page name to the navigation
 * service.
 */
using ALNOVEX.MobileIdentity.Helpers;
using ALNOVEX.MobileIdentity.Models.APIRequestModels.APIMobileIdentity;
using ALNOVEX.MobileIdentity.Models.Configuration;
using ALNOVEX.MobileIdentity.Models.Events;
using ALNOVEX.MobileIdentity.Resources;
using ALNOVEX.Mobile.Common.Helpers.Extensions;

using Prism.Commands;
using Prism.Logging;
using Prism.Services;
using Prism.Navigation;
using System.Windows.Input;
using Prism.Events;
using ALNOVEX.MobileIdentity.Models.Service.Registration;
using Plugin.Messaging;
using Prism.AppModel;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using System.Collections.Generic;
using System;
using ALNOVEX.Mobile.Mvvm;

namespace ALNOVEX.MobileIdentity.ViewModels
{
  public class RegistrationPageOneViewModel : ViewModelBase, INavigationAware
  {
    private IAPIRequestService _apiRequestService { get; }
    protected IApplicationStore _applicationStore { get; }
    protected IMessaging _messagingService { get; }
    protected IIdentityModuleConfig _identityModuleConfig { get; }
    protected IConnectivityService _connectivityService { get; set; }


    public int SelectedQuestionIndex { get; set; }

    /// <summary>
    /// Mirrors the checkbox state; CheckElligibility reads it and sends no request while it is
    /// false.
    /// </summary>
    private bool AcceptedEula { get; set; }

    public ICommand Next { get; }

    public ICommand Cancel { get; }

    public ICommand EulaCheckboxTabbed { get; }

    /// <summary>
    /// The image path doubles as the checkbox state: onEulaCheckboxTabbed compares it against the
    /// marked and unmarked resources to decide which way to flip.
    /// </summary>
    private string _eulaCheckboxImage;
    public string EulaCheckboxImage
    {
      get => _eulaCheckboxImage;
      set => SetProperty(ref _eulaCheckboxImage, value);
    }

    /// <summary>
    /// Nullable, but the constructor sets it to the current time, so the null test in
    /// CheckFieldsValidity fails only if something later assigns null.
    /// </summary>
    public DateTime? SelectedBirthDate { get; set; }

    public string BirthDateText { get; set; }

    private string _firstName;
    public string FirstName
    {
      get => _firstName;
      set => SetProperty(ref _firstName, value);
    }

    /// <summary>
    /// Plain auto-properties with no change notification, set from outside; both must be true
    /// before Next goes on to the eligibility check.
    /// </summary>
    public bool IsFirstNameValid { get; set; }

    public bool IsLastNameValid { get; set; }

    private string _lastName;
    public string LastName
    {
      get => _lastName;
      set => SetProperty(ref _lastName, value);
    }

    private string _pageOneTitle;
    public string PageOneTitle
    {
      get => _pageOneTitle;
      set => SetProperty(ref _pageOneTitle, value);
    }


    private string _dateOfBirth;
    public string DateOfBirth
    {
      get => _dateOfBirth;
      set => SetProperty(ref _dateOfBirth, value);
    }

    private bool _canAccept;
    /// <summary>
    /// The setter raises CanExecuteChanged on both commands, so the Next and Cancel buttons enable
    /// and disable together. Clearing it at the start of a handler blocks a second tap while an
    /// await is pending.
    /// </summary>
    private bool CanAccept
    {
      get => _canAccept;
      set
      {
        SetProperty(ref _canAccept, value);
        (Next as DelegateCommand)?.RaiseCanExecuteChanged();
        (Cancel as DelegateCommand)?.RaiseCanExecuteChanged();
      }
    }

    private string _termAndConditionDisplayText;
    public string TermAndConditionDisplayText
    {
      get => _termAndConditionDisplayText;
      set => SetProperty(ref _termAndConditionDisplayText, value);
    }

    private string _termAndConditionCheckBoxText;
    public string TermAndConditionCheckBoxText
    {
      get => _termAndConditionCheckBoxText;
      set => SetProperty(ref _termAndConditionCheckBoxText, value);
    }

    /// <summary>
    /// Kept so OnDisappearing can unsubscribe exactly the handler that OnAppearing subscribed.
    /// </summary>
    public SubscriptionToken _navigateEventToken { get; set; }

    public RegistrationPageOneViewModel(INavigationService navigationService,
      ILoggerFacade logger,
      IEventAggregator eventAggregator,
      IPageDialogService pageDialogService,
      IAPIRequestService apiRequestService,
      IApplicationStore applicationStore,
      IMessaging messagingService,
      IIdentityModuleConfig identityModuleConfig,
      IConnectivityService connectivityService
      ) : base(navigationService, logger, eventAggregator, pageDialogService)
    {
      _apiRequestService = apiRequestService;
      _applicationStore = applicationStore;

      // Next and Cancel share the same CanExecute predicate. They stay disabled until
      // OnNavigatedTo sets CanAccept, since its field starts false.
      Next = new DelegateCommand(CheckFieldsValidity, () => CanAccept);

      Cancel = new DelegateCommand(CancelHandler, () => CanAccept);

      EulaCheckboxTabbed = new DelegateCommand(onEulaCheckboxTabbed);

      // Assigned through the field, so no change notification is raised; the unmarked image
      // matches AcceptedEula starting false.
      _eulaCheckboxImage = AppResources.Image_checkbox_unmarked;

      AcceptedEula = false;

      SelectedBirthDate = DateTime.Now;

      BirthDateText = string.Empty;

      _messagingService = messagingService;
      _identityModuleConfig = identityModuleConfig;
      _connectivityService = connectivityService;
      PageOneTitle = identityModuleConfig.CustomTextService.PageOneTitle;
      TermAndConditionDisplayText = identityModuleConfig.CustomTextService.TermAndConditionDisplayText;
      TermAndConditionCheckBoxText = identityModuleConfig.CustomTextService.TermAndConditionCheckBoxText;
    }

    public override void OnAppearing()
    {
      // Subscribing on every appearance is paired with the unsubscribe in OnDisappearing, so a
      // page shown twice does not end up with two handlers.
      _navigateEventToken = _eventAggregator.GetEvent<NavigateEvent>().Subscribe(NavigateEventHandler);
      base.OnAppearing();
    }

    public override void OnDisappearing()
    {
      _eventAggregator.GetEvent<NavigateEvent>().Unsubscribe(_navigateEventToken);
      base.OnDisappearing();
    }

    private async void CancelHandler()
    {
      // If the user confirms, CanAccept stays false because the page is navigated away. Declining
      // re-enables both commands.
      CanAccept = false;
      var logoffRegistrationDialogText = _identityModuleConfig.CustomTextService.CancelRegistrationDialog;
      bool logoffRegistrationDlgChoice = await _pageDialogService.DisplayAlertAsync(
        logoffRegistrationDialogText.Title, logoffRegistrationDialogText.Body, logoffRegistrationDialogText.Accept,
        logoffRegistrationDialogText.Decline);
      if (logoffRegistrationDlgChoice)
      {
        await _navigationService.NavigateAsync(_identityModuleConfig.IdentityModuleNavigationKeyBag.NavigationKey_WhenSuccesfulLogout);
      }
      else
      {
        CanAccept = true;
      }
    }

    private void onEulaCheckboxTabbed()
    {
      if (EulaCheckboxImage == AppResources.Image_checkbox_marked)
      {
        EulaCheckboxImage = AppResources.Image_checkbox_unmarked;
        AcceptedEula = false;
        return;
      }

      // An image equal to neither resource leaves both the image and AcceptedEula unchanged.
      if (EulaCheckboxImage == AppResources.Image_checkbox_unmarked)
      {
        EulaCheckboxImage = AppResources.Image_checkbox_marked;
        AcceptedEula = true;
      }
    }

    private async void NavigateEventHandler(NavigateEventArgs args)
    {
      // Navigates to whatever page name any publisher of NavigateEvent supplies, for as long as
      // this page is visible.
      await _navigationService.NavigateAsync(args.pageName);
    }

    public override void OnNavigatedFrom(INavigationParameters parameters)
    {
    }

    public override void OnNavigatedTo(INavigationParameters parameters)
    {
      base.OnNavigatedTo(parameters);
      // Runs on every navigation to this page, re-enabling the commands after returning from a
      // later registration step.
      CanAccept = true;
    }

    private void NavigationStarted(Xam.Plugin.WebView.Abstractions.Delegates.DecisionHandlerDelegate e)
    {
    }

    void CheckFieldsValidity()
    {
      // If a field check fails, the commands are re-enabled at once. Otherwise CheckElligibility
      // takes over re-enabling them on every path except a successful navigation.
      CanAccept = false;

      if ((IsFirstNameValid && IsLastNameValid) && SelectedBirthDate != null)
      {
        CheckElligibility();
      }
      else
        CanAccept = true;
    }

    private async void CheckElligibility()
    {
      // check internet connection should come first.
      bool isConnected = await _connectivityService.IsConnectedAsync();
      if (isConnected)
      {
        if (AcceptedEula)
        {
          // Takes the base address from the application store and appends the path; a stored base
          // B gives B/registrationEligibility.
          string endpoint = $"{_applicationStore.Properties["MOBILE_IDENTITY_BASE_URL"]}/registrationEligibility";
          var registrationEligibilityDto = new PostRegistrationEligibilityRequestDto
          {
            RegistrationEligibility = new PostRegistrationEligibility
            {
              DateOfBirth = SelectedBirthDate,
              FirstName = FirstName,
              LastName = LastName
            }
          };

          var header = new Dictionary<string, string>
            {
                { "X-API-Key", "YOUR_API_KEY" }
            };

          var result = new PostRegistrationEligibilityResponseDto();
          try
          {
            // The null argument is passed in the third position, and the header dictionary is sent
            // with the request.
            result = await _apiRequestService.PostAsync<PostRegistrationEligibilityResponseDto, PostRegistrationEligibilityRequestDto>(endpoint, registrationEligibilityDto, null, header);

            // CurrentPage records the page the context came from, alongside the two values taken
            // from the response.
            var registrationContext = new RegistrationContext()
            {
              UserCredentialCode = result.RegistrationEligibility.UserCredentialCode,
              CurrentPage = "RegistrationPageOne",
              ClientId = result.RegistrationEligibility.ClientId
            };

            var parameters = new NavigationParameters();
            // The receiving side must read the parameter with this same key string.
            parameters.Add("RegistrationContext", registrationContext);
            await _navigationService.NavigateAsync("Registration_Email", parameters);

          }
          catch (Exception ex)
          {
            // The as-cast yields null for any other exception type. Such errors fail the
            // error-code tests below and fall through to the final else branch.
            var httpException = ex as ALNOVEX.Mobile.Common.Services.CustomExceptions.HttpRequestExceptionEx;

            string contactUsNavigateUri = string.Empty;
            // The contact page is optional. When it is absent, accepting a not-eligible dialog
            // just closes it without navigating.
            if (_applicationStore.Properties.ContainsKey("CONTACT_US_PAGE") && _applicationStore.Properties["CONTACT_US_PAGE"] != null)
            {
              contactUsNavigateUri = _applicationStore.Properties["CONTACT_US_PAGE"].ToString();
            }

            // Server code "AlreadyRegistered" shows a dialog whose accept button goes to the
            // logout navigation key.
            if (httpException.IsNotNull() && httpException?.ResponseStatus != null &&
                  httpException.IsNotNull() && httpException.ResponseStatus?.ErrorCode != null
              && httpException.ResponseStatus.ErrorCode == "AlreadyRegistered")
            {
              var alreadyRegisteredDlgText = _identityModuleConfig.CustomTextService.AlreadyRegisteredDialog;
              bool alreadyRegisteredDlgChoice = await _pageDialogService.DisplayAlertAsync(alreadyRegisteredDlgText.Title,
                alreadyRegisteredDlgText.Body, alreadyRegisteredDlgText.Accept, alreadyRegisteredDlgText.Decline);

              if (alreadyRegisteredDlgChoice)
              {
                await _navigationService.NavigateAsync(_identityModuleConfig.IdentityModuleNavigationKeyBag.NavigationKey_WhenSuccesfulLogout);
              }
            }
            else if (httpException.IsNotNull() && httpException?.ResponseStatus != null &&
                    httpException.IsNotNull() && httpException.ResponseStatus?.ErrorCode != null
              && httpException.ResponseStatus.ErrorCode == "NotEligible")
            {
              var notElegibleDlgText = _identityModuleConfig.CustomTextService.NotEligible;
              bool notElegibleDlgChoice = await _pageDialogService.DisplayAlertAsync(notElegibleDlgText.Title, notElegibleDlgText.Body, notElegibleDlgText.Accept,
                notElegibleDlgText.Decline);

              if (notElegibleDlgChoice)
              {
                if (!string.IsNullOrEmpty(contactUsNavigateUri))
                {
                  await _navigationService.NavigateAsync(contactUsNavigateUri);
                }
              }
            }
            else
            {
              // Every other failure, including non-HTTP exceptions, shows the same NotEligible
              // dialog and offer.
              var notElegibleDlgText = _identityModuleConfig.CustomTextService.NotEligible;
              bool notElegibleDlgChoice = await _pageDialogService.DisplayAlertAsync(notElegibleDlgText.Title, notElegibleDlgText.Body, notElegibleDlgText.Accept,
                notElegibleDlgText.Decline);

              if (notElegibleDlgChoice)
              {
                if (!string.IsNullOrEmpty(contactUsNavigateUri))
                {
                  await _navigationService.NavigateAsync(contactUsNavigateUri);
                }
              }
            }

            // Runs after every failure branch, whatever the user chose in the dialog.
            CanAccept = true; // this would alllow the register button to be enabled.
          }

        }
        else
        {
          // Terms not accepted: a one-button alert is shown and no request is sent.
          var termConditionDlgText = _identityModuleConfig.CustomTextService.TermCondition;
          await _pageDialogService.DisplayAlertAsync(termConditionDlgText.Title, termConditionDlgText.Body,
            termConditionDlgText.Accept);
          CanAccept = true; // did not accept condition
        }
      }
      else
      {
        // Re-enabled before the alert is awaited, so the buttons are active again while the
        // offline message is showing.
        CanAccept = true;
        await _pageDialogService.DisplayAlertAsync(_identityModuleConfig.MobileIdentityAppResources.LoginPage_alert_title_no_internet_connection,
         _identityModuleConfig.MobileIdentityAppResources.LoginPage_alert_message_no_internet_connection,
         _identityModuleConfig.MobileIdentityAppResources.Global_alert_confirm_button);
      }

    }
  }
}
