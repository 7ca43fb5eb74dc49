// Stand-in for Plugin.CurrentActivity (Android): the activity on screen and the application context.
using Android;
using Android.App;
using Android.Content;
using Android.OS;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }
        Context AppContext { get; }
        void Init(Activity activity, Bundle bundle);
        void Init(Application application);
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();
    }

    internal class CurrentActivityImplementation : ICurrentActivity
    {
        private Activity _activity;

        /// <summary>The activity on the device's screen (the one given to Init until another is shown).</summary>
        public Activity Activity
        {
            get { return StandInDevice.CurrentActivity ?? _activity; }
            set { _activity = value; }
        }

        public Context AppContext => Application.Context;

        public void Init(Activity activity, Bundle bundle)
        {
            _activity = activity;
        }

        public void Init(Application application)
        {
        }
    }
}
