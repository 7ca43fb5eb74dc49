// Stand-in for Android (not the real Mono.Android): AndroidX (AppCompat, Core) and Material members the app calls.
using System.Collections.Generic;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Activity
    {
    }
}

namespace AndroidX.AppCompat.Widget
{
    /// <summary>The action bar: a title text view plus whatever views the app adds.</summary>
    public class Toolbar : ViewGroup
    {
        private readonly TextView _title;

        public Toolbar(Context context) : base(context)
        {
            _title = new TextView(context);
            AddView(_title);
        }

        public string Title
        {
            get { return _title.Text ?? string.Empty; }
            set { _title.Text = value; }
        }

        public Drawable NavigationIcon { get; set; }
        public string NavigationContentDescription { get; set; }
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        /// <summary>Granted unless the device refuses the permission (StandInDevice.DeniedPermissions).</summary>
        public static Permission CheckSelfPermission(Context context, string permission)
        {
            return StandInDevice.IsGranted(permission) ? Permission.Granted : Permission.Denied;
        }

        /// <summary>Every drawable of the stand-in is a small blank bitmap named after its resource.</summary>
        public static Drawable GetDrawable(Context context, int id)
        {
            return new BitmapDrawable(context.Resources, new Bitmap(48, 48) { Name = context.Resources.GetResourceName(id) });
        }

        public static void StartForegroundService(Context context, Intent intent)
        {
            context.StartForegroundService(intent);
        }
    }

    public class FileProvider : Java.Lang.Object
    {
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            // Android builds the URI from the roots configured for the authority and throws
            // IllegalArgumentException for a file outside them; this stub checks nothing and just
            // appends the escaped absolute path to the authority.
            return Android.Net.Uri.Parse("content://" + authority + "/" + System.Uri.EscapeUriString(file.AbsolutePath.TrimStart('/')));
        }
    }
}

namespace AndroidX.Core.App
{
    public static class ActivityCompat
    {
        /// <summary>The device answers at once (granted unless refused) and the activity's OnRequestPermissionsResult is called back.</summary>
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            StandInDevice.RequestPermissions(activity, permissions, requestCode);
        }

        /// <summary>True once the user has refused the permission after being asked.</summary>
        public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission)
        {
            return !StandInDevice.IsGranted(permission) && StandInDevice.AskedPermissions.Contains(permission);
        }
    }

    public static class NotificationCompat
    {
        public const int PriorityDefault = 0;
        public const int PriorityHigh = 1;
        public const int PriorityMax = 2;
        public const int DefaultAll = -1;
        public const int DefaultSound = 1;

        public class Style : Java.Lang.Object
        {
        }

        public class BigTextStyle : Style
        {
            public string Text { get; private set; }

            public BigTextStyle BigText(string text)
            {
                Text = text;
                return this;
            }
        }

        public class Builder : Java.Lang.Object
        {
            private readonly Notification _notification = new Notification();

            public Builder(Context context, string channelId)
            {
                _notification.ChannelId = channelId;
            }

            public Builder SetContentTitle(string title) { _notification.Title = title; return this; }
            public Builder SetContentText(string text) { _notification.Text = text; return this; }
            public Builder SetSmallIcon(int icon) { _notification.SmallIcon = icon; return this; }
            public Builder SetAutoCancel(bool autoCancel) { _notification.AutoCancel = autoCancel; return this; }
            public Builder SetContentIntent(PendingIntent intent) { _notification.ContentIntent = intent; return this; }
            public Builder SetWhen(long when) { _notification.When = when; return this; }
            public Builder SetChannelId(string channelId) { _notification.ChannelId = channelId; return this; }
            /// <summary>
            /// The priority, defaults, sound, style, ongoing flag and vibration pattern are dropped
            /// here, so Build never carries them, unlike AndroidX, where each becomes part of the
            /// notification.
            /// </summary>
            public Builder SetPriority(int priority) => this;
            public Builder SetDefaults(int defaults) => this;
            public Builder SetSound(Android.Net.Uri sound) => this;
            public Builder SetStyle(Style style) => this;
            public Builder SetOngoing(bool ongoing) => this;
            public Builder SetVibrate(long[] pattern) => this;

            public Notification Build() => new Notification
            {
                ChannelId = _notification.ChannelId,
                Title = _notification.Title,
                Text = _notification.Text,
                SmallIcon = _notification.SmallIcon,
                AutoCancel = _notification.AutoCancel,
                When = _notification.When,
                ContentIntent = _notification.ContentIntent
            };
        }
    }

    public class NotificationManagerCompat : Java.Lang.Object
    {
        private readonly NotificationManager _manager = new NotificationManager();

        public static NotificationManagerCompat From(Context context) => new NotificationManagerCompat();

        public bool AreNotificationsEnabled() => _manager.AreNotificationsEnabled();
        public void Notify(int id, Notification notification) => _manager.Notify(id, notification);
        public void Cancel(int id) => _manager.Cancel(id);
        public void CancelAll() => _manager.CancelAll();
    }
}

namespace AndroidX.Core.Hardware.Fingerprint
{
    public class FingerprintManagerCompat : Java.Lang.Object
    {
        public static FingerprintManagerCompat From(Context context) => new FingerprintManagerCompat();

        public bool IsHardwareDetected => StandInDevice.HasFingerprint;
        /// <summary>
        /// This reads the same device flag as IsHardwareDetected, whereas Android checks enrollment
        /// separately from the hardware.
        /// </summary>
        public bool HasEnrolledFingerprints => StandInDevice.HasFingerprint;
    }
}

namespace Google.Android.Material.Snackbar
{
    /// <summary>Shown on the device as a message.</summary>
    public class Snackbar : Java.Lang.Object
    {
        public const int LengthIndefinite = -2;
        public const int LengthShort = -1;
        public const int LengthLong = 0;

        private readonly TextView _text;

        private Snackbar(View parent, string text)
        {
            var context = parent?.Context ?? StandInDevice.Application;
            var layout = new FrameLayout(context) { LayoutParameters = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent) };
            _text = new TextView(context) { Text = text };
            layout.AddView(_text);
            View = layout;
        }

        public View View { get; }

        /// <summary>
        /// The duration is ignored and Dismiss does nothing. A null view falls back to the
        /// application context here, while Material throws when it finds no suitable parent.
        /// </summary>
        public static Snackbar Make(View view, string text, int duration) => new Snackbar(view, text);

        public void Show()
        {
            StandInDevice.ShowMessage(_text.Text);
        }

        public void Dismiss()
        {
        }
    }
}
