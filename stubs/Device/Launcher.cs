// Stand-in device: starts the app as Android does (the launcher activity, part 017's MainActivity) and plugs the
// phone's hooks into the Android stand-in and the other device stand-ins.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ALNOVEX.Shell.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace StandIn.Device
{
    public static class Launcher
    {
        static readonly HashSet<Phone> Subscribed = new HashSet<Phone>();

        /// <summary>What the user allows or refuses, as in Android's permission dialog: the Android and Essentials names of each.</summary>
        static readonly Dictionary<string, string[]> Permissions = new Dictionary<string, string[]>
        {
            ["location"] = new[] { Android.Manifest.Permission.AccessFineLocation, Android.Manifest.Permission.AccessCoarseLocation, "Location" },
            ["notifications"] = new[] { Android.Manifest.Permission.PostNotifications },
            ["storage"] = new[] { Android.Manifest.Permission.ReadExternalStorage, Android.Manifest.Permission.WriteExternalStorage }
        };

        /// <summary>Launches the app on the phone; the stand-ins' events are followed once per phone.</summary>
        public static string Start(Phone phone)
        {
            Android.StandInDevice.DataFolder = Path.Combine(phone.DataFolder, "android");
            Xamarin.Essentials.StandInDevice.AppDataDirectory = Path.Combine(phone.DataFolder, "essentials");
            Android.StandInDevice.AssetsFolder = Path.Combine(System.AppContext.BaseDirectory, "Assets");
            // As on Android, the app's personal folder (its database, its log) is in the app's own files folder.
            System.Environment.SetEnvironmentVariable("HOME", Android.StandInDevice.Folder("files"));
            Directory.CreateDirectory(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal, System.Environment.SpecialFolderOption.DoNotVerify));

            phone.Notifications = () => Android.StandInDevice.Notifications.Select(n => n.Title + ": " + n.Text);
            phone.TapNotification = index =>
            {
                var note = Android.StandInDevice.Notifications.ElementAtOrDefault(index);
                if (note != null)
                    Android.StandInDevice.TapNotification(note.Id);
            };
            phone.Back = Android.StandInDevice.Back;
            phone.Sleep = Android.StandInDevice.Sleep;
            phone.Resume = Android.StandInDevice.Resume;
            phone.SetLocation = (latitude, longitude) => phone.Loop.Invoke(() =>
            {
                Xamarin.Essentials.StandInDevice.Location = new Xamarin.Essentials.Location(latitude, longitude);
                Android.StandInDevice.SetLocation(latitude, longitude);
            });
            phone.SetOnline = online => phone.Loop.Invoke(() =>
            {
                Xamarin.Essentials.StandInDevice.NetworkAccess = online ? Xamarin.Essentials.NetworkAccess.Internet : Xamarin.Essentials.NetworkAccess.None;
                Xam.Plugin.WebView.Abstractions.StandInDevice.Offline = !online;
            });

            phone.SetPermission = (name, allowed) =>
            {
                if (name == null || !Permissions.TryGetValue(name, out var names))
                    throw new System.ArgumentException("permissions: " + string.Join(", ", Permissions.Keys));
                foreach (var permission in names)
                    if (allowed)
                    {
                        Android.StandInDevice.DeniedPermissions.Remove(permission);
                        Xamarin.Essentials.StandInDevice.DeniedPermissions.Remove(permission);
                    }
                    else
                    {
                        Android.StandInDevice.DeniedPermissions.Add(permission);
                        Xamarin.Essentials.StandInDevice.DeniedPermissions.Add(permission);
                    }
            };

            if (Subscribed.Add(phone))
                Subscribe(phone);
            phone.Start(() => Android.StandInDevice.Launch(typeof(MainActivity)));
            return phone.Show();
        }

        static void Subscribe(Phone phone)
        {
            Android.StandInDevice.NotificationPosted += n => phone.Print("notification: " + n.Title + ": " + n.Text);
            Android.StandInDevice.MessageShown += text => phone.Print("message: " + text);
            Android.StandInDevice.ActivityStarted += intent => phone.Print("opened: " + intent);
            Android.StandInDevice.ActivityFinished += activity => phone.Print("closed: " + activity.GetType().Name);
            Android.StandInDevice.PermissionsRequested += (permissions, code) => phone.Print("permission asked: " + string.Join(", ", permissions));
            Acr.UserDialogs.StandInDevice.ToastShown += text => phone.Print("toast: " + text);
            Xamarin.Essentials.StandInDevice.ItemOpened += uri => phone.Print("opened: " + uri);
            // A native dialog is shown and answered like a Forms alert.
            Android.StandInDevice.DialogShown += dialog =>
            {
                var alert = new AlertArguments(dialog.Title, dialog.Message, dialog.PositiveText, dialog.NegativeText);
                // Unlike Android, where a dialog button's listener runs on the UI thread at once,
                // the answer here comes back through the Forms alert's task and is then posted to
                // the main loop.
                alert.Result.Task.ContinueWith(answer => phone.Loop.Post(_ => Android.StandInDevice.AnswerDialog(answer.Result), null));
                MessagingCenter.Send(Application.Current?.MainPage ?? new ContentPage(), Page.AlertSignalName, alert);
            };
        }
    }
}
