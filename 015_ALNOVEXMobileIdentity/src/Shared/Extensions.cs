/*
 * Adds shared helpers: a substring test with a chosen comparison that returns false for a null
 * source, lookups of the inner CustomEntry inside several input-field views, and a mapping from a
 * registration status string to EnumARegistration.
 */
using ALNOVEX.Mobile.Views.CustomEntryView;
using ALNOVEX.Mobile.Views.InputFieldView;
using ALNOVEX.MobileIdentity.Models.Service.Auth;
using Xamarin.Forms;

namespace ALNOVEX.MobileIdentity.Shared
{
    public static class Extensions
    {
        public static bool Contains(this string source, string toCheck, System.StringComparison comp)
        {
            // A null source makes the left side null, and null >= 0 is false, so a null source
            // returns false instead of throwing.
            return source?.IndexOf(toCheck, comp) >= 0 ? true : false;
        }

        public static CustomEntry Entry(this InputField inputField, string entryName = "InputField_Entry") 
        {
            // FindByName searches the name scope of Content for the given name, which defaults to
            // "InputField_Entry" in all four lookups, and returns null when nothing there has that
            // name.
            return inputField.Content.FindByName<Mobile.Views.CustomEntryView.CustomEntry>(entryName);
        }

        public static CustomEntry Entry(this ALNOVEX.MobileIdentity.Views.InputFieldEx inputField, string entryName = "InputField_Entry")
        {
            return inputField.Content.FindByName<Mobile.Views.CustomEntryView.CustomEntry>(entryName);
        }
        public static CustomEntry Entry(this ALNOVEX.MobileIdentity.Views.InputFieldWithChangeStatus inputField, string entryName = "InputField_Entry")
        {
            return inputField.Content.FindByName<Mobile.Views.CustomEntryView.CustomEntry>(entryName);
        }

        public static CustomEntry PasswordEntry(this ALNOVEX.MobileIdentity.Views.PasswordField inputField, string entryName = "InputField_Entry")
        {
            return inputField.Content.FindByName<Mobile.Views.CustomEntryView.CustomEntry>(entryName);
        }

        public static EnumARegistration ToEnumRegistration(this string status)
        {
            // Lowercasing first makes matching case-insensitive, so "AlreadyExist" and
            // "ALREADYEXIST" both match; a null status throws NullReferenceException.
            switch (status.ToLower())
            {
                case "valid":
                    return EnumARegistration.Valid;

                case "invalid":
                    return EnumARegistration.Invalid;

                case "alreadyexist":
                    return EnumARegistration.AlreadyExist;

                case "requiremoreinfo":
                    // The text "requiremoreinfo" maps to the member RequiredMoreInfo.
                    return EnumARegistration.RequiredMoreInfo;

                // Any unrecognised text, including an empty string, is treated as Invalid.
                default:
                    return EnumARegistration.Invalid;
            }
        }
    }
}
