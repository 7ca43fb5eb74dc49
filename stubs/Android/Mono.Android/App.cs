// Stand-in for Android (not the real Mono.Android): Android.App (activities, services, pending intents, notifications, dialogs).
using System;
using System.Threading;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public string Name { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public bool Exported { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public string Name { get; set; }
        public bool Exported { get; set; }
        public bool Enabled { get; set; }
        public string Permission { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public string Name { get; set; }
        public bool Exported { get; set; }
        public bool Enabled { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
        public string DataHost { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class MetaDataAttribute : Attribute
    {
        public MetaDataAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public string Value { get; set; }
        public string Resource { get; set; }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class UsesPermissionAttribute : Attribute
    {
        public UsesPermissionAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class Application : ContextWrapper
    {
        public static Context Context => StandInDevice.Application;

        /// <summary>Posts to the app's main thread.</summary>
        public static SynchronizationContext SynchronizationContext { get; } = new MainThreadSynchronizationContext();

        private class MainThreadSynchronizationContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state)
            {
                StandInDevice.RunOnMainThread(() => d(state));
            }
        }
    }

    /// <summary>An activity; the stand-in device runs its lifecycle (StandInDevice.Launch/Sleep/Resume/Back).</summary>
    public class Activity : ContextWrapper
    {
        private readonly ViewGroup _content;

        public Activity()
        {
            _content = new Widget.FrameLayout(this) { Id = Android.Resource.Id.Content };
        }

        public Intent Intent { get; set; }
        public Window Window { get; } = new Window();
        public bool IsFinishing { get; private set; }
        public ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;
        public int ThemeResourceId { get; private set; }
        /// <summary>The activity's content root (Android.Resource.Id.Content).</summary>
        public ViewGroup ContentView => _content;

        public virtual void SetTheme(int resid)
        {
            ThemeResourceId = resid;
        }

        public virtual void SetContentView(View view)
        {
            _content.RemoveAllViews();
            _content.AddView(view);
        }

        /// <summary>
        /// Nothing is inflated from the layout id here, so the content root stays as it was and
        /// FindViewById finds none of the layout's views; Android inflates the layout into the
        /// content root.
        /// </summary>
        public virtual void SetContentView(int layoutResID)
        {
        }

        public View FindViewById(int id)
        {
            return _content.FindViewById(id);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return _content.FindViewById<T>(id);
        }

        public void RunOnUiThread(Action action)
        {
            StandInDevice.RunOnMainThread(action);
        }

        public virtual void Finish()
        {
            if (!IsFinishing)
            {
                IsFinishing = true;
                StandInDevice.Finished(this);
            }
        }

        public virtual void MoveTaskToBack(bool nonRoot)
        {
            StandInDevice.Sleep();
        }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnNewIntent(Intent intent) { }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }

        public virtual void OnWindowFocusChanged(bool hasFocus) { }

        internal void PerformCreate(Bundle state) => OnCreate(state);
        internal void PerformStart() => OnStart();
        internal void PerformRestart() => OnRestart();
        internal void PerformResume() => OnResume();
        internal void PerformPause() => OnPause();
        internal void PerformStop() => OnStop();
        internal void PerformDestroy() => OnDestroy();

        internal void PerformNewIntent(Intent intent)
        {
            Intent = intent;
            OnNewIntent(intent);
        }
    }

    public enum StartCommandResult
    {
        StickyCompatibility = 0,
        Sticky = 1,
        NotSticky = 2,
        RedeliverIntent = 3
    }

    [Flags]
    public enum StartCommandFlags
    {
        None = 0,
        Redelivery = 1,
        Retry = 2
    }

    public class Service : ContextWrapper
    {
        private int _lastStartId;

        public virtual void OnCreate() { }

        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            return StartCommandResult.NotSticky;
        }

        public virtual void OnDestroy() { }

        /// <summary>
        /// OnDestroy runs at once on the calling thread, whereas Android only requests the stop and
        /// calls OnDestroy later on the main thread.
        /// </summary>
        public void StopSelf()
        {
            StandInDevice.ServiceStopped(this);
            OnDestroy();
        }

        public void StartForeground(int id, Notification notification)
        {
            StandInDevice.Notify(id, notification);
        }

        /// <summary>
        /// The notification posted by StartForeground stays even when removeNotification is true,
        /// unlike Android, which removes it in that case.
        /// </summary>
        public void StopForeground(bool removeNotification)
        {
        }

        internal void PerformCreate() => OnCreate();

        internal void PerformStartCommand(Intent intent) => OnStartCommand(intent, StartCommandFlags.None, Interlocked.Increment(ref _lastStartId));
    }

    /// <summary>Handles each start intent in turn on a worker thread, then stops.</summary>
    public abstract class IntentService : Service
    {
        private readonly object _queueLock = new object();
        private System.Threading.Tasks.Task _queue = System.Threading.Tasks.Task.CompletedTask;
        private int _pending;

        protected IntentService()
        {
        }

        protected IntentService(string name)
        {
            Name = name;
        }

        public string Name { get; }

        protected abstract void OnHandleIntent(Intent intent);

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            lock (_queueLock)
            {
                _pending++;
                _queue = _queue.ContinueWith(_ =>
                {
                    try
                    {
                        OnHandleIntent(intent);
                    }
                    catch (Exception ex)
                    {
                        // The exception is printed and the queue goes on, whereas on Android an
                        // exception thrown by OnHandleIntent is uncaught on the worker thread and
                        // ends the app.
                        Console.WriteLine("IntentService " + Name + ": " + ex);
                    }
                    lock (_queueLock)
                    {
                        if (--_pending == 0)
                        {
                            StopSelf();
                        }
                    }
                }, System.Threading.Tasks.TaskScheduler.Default);
            }
            return StartCommandResult.NotSticky;
        }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 0x40000000,
        NoCreate = 0x20000000,
        CancelCurrent = 0x10000000,
        UpdateCurrent = 0x8000000,
        Immutable = 0x4000000,
        Mutable = 0x2000000
    }

    /// <summary>An intent to send later: to an activity, a service or a receiver.</summary>
    public sealed class PendingIntent : Java.Lang.Object
    {
        private enum Kind { Activity, Service, Broadcast }

        private readonly Kind _kind;
        private readonly Context _context;

        private PendingIntent(Kind kind, Context context, int requestCode, Intent intent)
        {
            _kind = kind;
            _context = context;
            RequestCode = requestCode;
            Intent = intent;
        }

        public int RequestCode { get; }
        public Intent Intent { get; }

        /// <summary>
        /// The flags are ignored and every call makes a new object. Android applies flags such as
        /// NoCreate, UpdateCurrent and Immutable, and returns the existing PendingIntent for a
        /// matching request code and intent.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(Kind.Activity, context, requestCode, intent);
        public static PendingIntent GetService(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(Kind.Service, context, requestCode, intent);
        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(Kind.Broadcast, context, requestCode, intent);

        public void Send()
        {
            Send(null);
        }

        /// <summary>Sends a copy of the intent, with the stand-in data of fillIn (if any) added.</summary>
        public void Send(Intent fillIn)
        {
            var intent = new Intent(Intent);
            if (fillIn != null)
            {
                if (fillIn.Extras != null)
                {
                    intent.PutExtras(fillIn.Extras);
                }
                intent.StandInData = fillIn.StandInData ?? intent.StandInData;
            }
            switch (_kind)
            {
                case Kind.Activity:
                    _context.StartActivity(intent);
                    break;
                case Kind.Service:
                    _context.StartService(intent);
                    break;
                default:
                    _context.SendBroadcast(intent);
                    break;
            }
        }

        /// <summary>
        /// This does nothing, so Send still works after Cancel, unlike Android, where sending a
        /// cancelled PendingIntent throws CanceledException.
        /// </summary>
        public void Cancel()
        {
        }
    }

    public enum NotificationImportance
    {
        Unspecified = -1000,
        None = 0,
        Min = 1,
        Low = 2,
        Default = 3,
        High = 4,
        Max = 5
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; set; }
        public string Description { get; set; }
        public bool ShouldVibrate { get; private set; }
        public Android.Net.Uri Sound { get; private set; }

        public void EnableVibration(bool vibration)
        {
            ShouldVibrate = vibration;
        }

        public void SetSound(Android.Net.Uri sound, object audioAttributes)
        {
            Sound = sound;
        }
    }

    /// <summary>A notification as the device shows it.</summary>
    public class Notification : Java.Lang.Object
    {
        public int Id { get; internal set; }
        public string ChannelId { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
        public int SmallIcon { get; set; }
        public bool AutoCancel { get; set; }
        public long When { get; set; }
        public PendingIntent ContentIntent { get; set; }
    }

    public class NotificationManager : Java.Lang.Object
    {
        public static NotificationManager FromContext(Context context) => new NotificationManager();

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            StandInDevice.Channels[channel.Id] = channel;
        }

        public NotificationChannel GetNotificationChannel(string channelId)
        {
            return StandInDevice.Channels.TryGetValue(channelId, out var channel) ? channel : null;
        }

        public bool AreNotificationsEnabled() => StandInDevice.IsGranted(Android.Manifest.Permission.PostNotifications);

        public void Notify(int id, Notification notification) => StandInDevice.Notify(id, notification);

        /// <summary>
        /// The tag is dropped, so two notifications with the same id but different tags replace
        /// each other here, while Android keeps them apart.
        /// </summary>
        public void Notify(string tag, int id, Notification notification) => StandInDevice.Notify(id, notification);

        public void Cancel(int id) => StandInDevice.Cancel(id);

        public void CancelAll() => StandInDevice.Cancel(null);
    }

    /// <summary>A dialog the device shows; StandInDevice.AnswerDialog presses its buttons.</summary>
    public class AlertDialog : Java.Lang.Object
    {
        internal AlertDialog()
        {
        }

        public string Title { get; internal set; }
        public string Message { get; internal set; }
        public string PositiveText { get; internal set; }
        public string NegativeText { get; internal set; }
        internal EventHandler<DialogClickEventArgs> Positive { get; set; }
        internal EventHandler<DialogClickEventArgs> Negative { get; set; }

        public void Show()
        {
            StandInDevice.ShowDialog(this);
        }

        public void Dismiss()
        {
        }

        internal void Press(bool positive)
        {
            if (positive)
            {
                Positive?.Invoke(this, new DialogClickEventArgs(-1));
            }
            else
            {
                Negative?.Invoke(this, new DialogClickEventArgs(-2));
            }
        }

        public class Builder : Java.Lang.Object
        {
            private readonly AlertDialog _dialog = new AlertDialog();

            public Builder(Context context)
            {
            }

            public Builder SetTitle(string title) { _dialog.Title = title; return this; }
            public Builder SetMessage(string message) { _dialog.Message = message; return this; }
            public Builder SetCancelable(bool cancelable) => this;

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                _dialog.PositiveText = text;
                _dialog.Positive = handler;
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                _dialog.NegativeText = text;
                _dialog.Negative = handler;
                return this;
            }

            public AlertDialog Create() => _dialog;

            public AlertDialog Show()
            {
                _dialog.Show();
                return _dialog;
            }
        }
    }
}
