// Stand-in device: starts the app as Android would (placeholder until the Android head compiles).
using Xamarin.Forms;

namespace StandIn.Device
{
    public static class Launcher
    {
        public static string Start(Phone phone)
        {
            phone.Start(() =>
            {
                var app = new Application { MainPage = new NavigationPage(new ContentPage { Title = "Start", Content = new StackLayout { Children = { new Label { Text = "Hello" }, new Entry { Placeholder = "Name" }, new Button { Text = "Go", Command = new Command(async () => await Application.Current.MainPage.DisplayAlert("Hi", "There", "OK")) } } } }) };
                Application.Current = app;
            });
            return phone.Show();
        }
    }
}
