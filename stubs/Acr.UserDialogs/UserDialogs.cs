// Stand-in for Acr.UserDialogs: toasts and the loading mask are only recorded, in StandInDevice,
// for the stand-in device to show.
using System;
using System.Drawing;

namespace Acr.UserDialogs
{
    public enum ToastPosition
    {
        Bottom,
        Top
    }

    public enum MaskType
    {
        None,
        Clear,
        Black,
        Gradient
    }

    public class ToastConfig
    {
        public ToastConfig(string message)
        {
            Message = message;
        }

        public string Message { get; set; }

        public ToastPosition Position { get; set; } = ToastPosition.Bottom;

        public Color? BackgroundColor { get; set; }

        public Color? MessageTextColor { get; set; }

        public TimeSpan Duration { get; set; } = TimeSpan.FromSeconds(2.5);
    }

    /// <summary>
    /// Runs the action when disposed.
    /// </summary>
    public class DisposableAction : IDisposable
    {
        private readonly Action _action;

        public DisposableAction(Action action)
        {
            _action = action;
        }

        public void Dispose()
        {
            _action?.Invoke();
        }
    }

    public interface IUserDialogs
    {
        IDisposable Toast(ToastConfig config);

        void ShowLoading(string title = null, MaskType? maskType = null);

        void HideLoading();
    }

    public class UserDialogs : IUserDialogs
    {
        public static IUserDialogs Instance { get; set; } = new UserDialogs();

        /// <summary>
        /// Android's start passes its activity; the stand-in device needs nothing from it.
        /// </summary>
        public static void Init(object activity)
        {
        }

        public IDisposable Toast(ToastConfig config)
        {
            StandInDevice.LastToast = config.Message;
            StandInDevice.RaiseToastShown(config.Message);
            return new DisposableAction(null);
        }

        public void ShowLoading(string title = null, MaskType? maskType = null)
        {
            StandInDevice.LoadingTitle = title;
            StandInDevice.IsLoading = true;
        }

        public void HideLoading()
        {
            StandInDevice.IsLoading = false;
            StandInDevice.LoadingTitle = null;
        }
    }

    /// <summary>
    /// What the app asked the dialogs to show, for the stand-in device to print.
    /// </summary>
    public static class StandInDevice
    {
        public static string LastToast { get; internal set; }

        public static bool IsLoading { get; internal set; }

        public static string LoadingTitle { get; internal set; }

        public static event Action<string> ToastShown;

        internal static void RaiseToastShown(string message)
        {
            ToastShown?.Invoke(message);
        }
    }
}
