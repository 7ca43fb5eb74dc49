/*
 * Shows a Material Snackbar over the current activity's content view, styled from an
 * ALNOVEXToastConfig. The activity comes from CrossFingerprint.CurrentActivity, and the Snackbar
 * is built inside SafeRunOnUi. Inside that callback, position, margins, background, and the
 * label's alignment, weight, size and color are applied before Show is called. The two private
 * mappers turn the shared alignment enum into Android text alignment and gravity. The returned
 * IDisposable dismisses the Snackbar when disposed.
 */
using Acr.UserDialogs;
using ALNOVEX.Mobile.Common.Services.Models.UserDialogs;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using Google.Android.Material.Snackbar;
using Plugin.Fingerprint;
using System;
using Xamarin.Forms.Platform.Android;


namespace ALNOVEX.Mobile.Common.Services.Android.Services
{
    /// <summary>
    /// Android Snackbar service
    /// </summary>
    public class AndroidSnackbar : ISnackbarInterface
    {
        /// <summary>
        /// Display Snackbar service function
        /// </summary>
        public IDisposable SnackbarShow(ALNOVEXToastConfig toastConfig)
        {
            var activity = CrossFingerprint.CurrentActivity;
            // Android.Resource.Id.Content is the frame that holds the activity's layout, and
            // Snackbar.Make searches upward from it for a suitable parent.
            var view = activity.FindViewById(global::Android.Resource.Id.Content);
            // Declared outside the UI callback so the returned disposable can reach the instance
            // created inside it.
            Snackbar snackBar = null;
            activity.SafeRunOnUi(() =>
            {
                snackBar = Snackbar.Make(view, toastConfig.Message, Snackbar.LengthLong);
                // The cast yields null unless the Snackbar's parent uses FrameLayout params. In
                // that case position and margins are skipped, but background and label styling
                // below still run.
                var layout = snackBar.View.LayoutParameters as global::Android.Widget.FrameLayout.LayoutParams;
                if (layout != null)
                {
                    if (toastConfig.Position == ToastPosition.Top)
                        layout.Gravity = global::Android.Views.GravityFlags.Top;
                    else
                        layout.Gravity = global::Android.Views.GravityFlags.Bottom;

                    // Each unset margin stays 0. For example, setting only TopMargin = 16 gives
                    // SetMargins(0, 16, 0, 0), in Android's left, top, right, bottom order.
                    int bottomMargin = 0, topMargin = 0, leftMargin = 0, rightMargin = 0;

                    if (toastConfig.TopMargin.HasValue)
                        topMargin = toastConfig.TopMargin.Value;

                    if (toastConfig.BottomMargin.HasValue)
                        bottomMargin = toastConfig.BottomMargin.Value;

                    if (toastConfig.LeftMargin.HasValue)
                        leftMargin = toastConfig.LeftMargin.Value;

                    if (toastConfig.RightMargin.HasValue)
                        rightMargin = toastConfig.RightMargin.Value;

                    layout.SetMargins(leftMargin, topMargin, rightMargin, bottomMargin);
                    // Assigning the params back makes the view take up the changed gravity and
                    // margins.
                    snackBar.View.LayoutParameters = layout;
                }
                if (toastConfig.BackgroundColor != null)
                    snackBar.View.SetBackgroundColor(toastConfig.BackgroundColor.Value.ToNative());


                // Finds the Snackbar's own message view through the snackbar_text id in the
                // Xamarin.Forms Android resources.
                var label = snackBar.View.FindViewById<global::Android.Widget.TextView>(Xamarin.Forms.Platform.Android.Resource.Id.snackbar_text);
                label.TextAlignment = ToTextAlignment(toastConfig.LabelTextAlignment);
                // Both settings are needed because TextAlignment and Gravity each position text
                // within the view. GravityFlags.Center also centers vertically.
                label.Gravity = ToGravity(toastConfig.LabelTextAlignment);
                if (toastConfig.FontWeight == EnumALNOVEXToastConfigFontWeight.Bold)
                    label.SetTypeface(global::Android.Graphics.Typeface.DefaultBold, global::Android.Graphics.TypefaceStyle.Bold);

                // The size is in density-independent pixels, so it scales with screen density.
                label.SetTextSize(global::Android.Util.ComplexUnitType.Dip, (float)toastConfig.FontSize);
                if (toastConfig.MessageTextColor.HasValue)
                    label.SetTextColor(toastConfig.MessageTextColor.Value.ToNative());

                snackBar.Show();
            });
            // Dismiss runs only if the UI callback has already created the Snackbar; otherwise
            // disposing does nothing.
            return new DisposableAction(() => snackBar?.Dismiss());
        }

        /// <summary>
        /// Android has no justified or natural text alignment: both start the text.
        /// </summary>
        private static global::Android.Views.TextAlignment ToTextAlignment(EnumTextAlignment alignment)
        {
            switch (alignment)
            {
                case EnumTextAlignment.Center: return global::Android.Views.TextAlignment.Center;
                case EnumTextAlignment.Right: return global::Android.Views.TextAlignment.TextEnd;
                default: return global::Android.Views.TextAlignment.TextStart;
            }
        }

        /// <summary>
        /// Mirrors ToTextAlignment as gravity: Center maps to Center, Right to Right, and every
        /// other value to Left.
        /// </summary>
        private static global::Android.Views.GravityFlags ToGravity(EnumTextAlignment alignment)
        {
            switch (alignment)
            {
                case EnumTextAlignment.Center: return global::Android.Views.GravityFlags.Center;
                case EnumTextAlignment.Right: return global::Android.Views.GravityFlags.Right;
                default: return global::Android.Views.GravityFlags.Left;
            }
        }
    }
}
