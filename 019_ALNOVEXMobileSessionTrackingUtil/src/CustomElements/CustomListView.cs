/*
 * Extends ListView with a bindable IsScrollable flag that defaults to true; nothing in this class
 * acts on its value.
 */
using Xamarin.Forms;

namespace ALNOVEX.Mobile.SessionTracking.Utilities.CustomElements
{
	public class CustomListView : ListView
	{
		public static readonly BindableProperty IsScrollableProperty = BindableProperty.Create("IsScrollable", typeof(bool), typeof(CustomListView), true);

		public bool IsScrollable
		{
			get { return (bool)GetValue(IsScrollableProperty); }
			set { SetValue(IsScrollableProperty, value); }
		}
	}
}
