/*
 * Contract for fetching Contact Us details by type and program, for logged-in or pre-login users.
 */
using ALNOVEX.Mobile.FitApp.UserProfile.Models;
using System;

namespace ALNOVEX.Mobile.FitApp.UserProfile.Services.Interfaces
{
    public interface IContactUsDataService
    {
        ContactUsDetail GetContactUsDetails(string Type, string ProgramName, bool isUserLoggedIn);
    }
}
