// Stand-in for Acr.UserDialogs' Android extensions: running work on the activity's UI thread and
// converting a System.Drawing colour to an Android one (called by part 005's AndroidSnackbar).
using System;
using Android.App;

namespace Acr.UserDialogs
{
    public static class Extensions
    {
        public static void SafeRunOnUi(this Activity activity, Action action)
        {
            activity.RunOnUiThread(() =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            });
        }

        public static Android.Graphics.Color ToNative(this System.Drawing.Color color)
        {
            return new Android.Graphics.Color(color.R, color.G, color.B, color.A);
        }
    }
}
