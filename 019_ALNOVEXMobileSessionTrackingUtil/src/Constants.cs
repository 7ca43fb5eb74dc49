/*
 * Two enums shared across the utilities: the outcomes of renewing an account context, and the
 * kinds of source an image can come from.
 */
using Xamarin.Forms;

namespace ALNOVEX.Mobile.SessionTracking.Utilities
{
    public static class Constants
    {
		public enum AccountContextResults
		{
			NoResult = 0,
			Error = 1,
			Successful = 2,
			NoInternetConnection = 3
		}

		public enum ImageSourceType
        {
            Local, 
            URL,
            Svg,
            DbBase64,
            Embedded,
            FitnessCobrandApi,
            None
        }
	}
}
