/*
 * Registers a renderer for every ViewCell that wraps the default native cell and clears that
 * cell's background to transparent when it is clicked.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using ALNOVEX.Shell.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using CustomListViewRenderer = ALNOVEX.Shell.Droid.CustomListViewRenderer;

[assembly: ExportRenderer(typeof(ViewCell), typeof(CustomListViewRenderer))]
namespace ALNOVEX.Shell.Droid
{
    public class CustomListViewRenderer : ViewCellRenderer
    {
        protected override global::Android.Views.View GetCellCore(Xamarin.Forms.Cell item, global::Android.Views.View convertView, ViewGroup parent, Context context)
        {
            global::Android.Views.View nativeCell = base.GetCellCore(item, convertView, parent, context);

            nativeCell.Click += Cell_Click;

            return nativeCell;
        }

        /// <summary>
        /// The sender is the clicked native cell view, which is treated as a ViewGroup so its
        /// background colour can be reset.
        /// </summary>
        private void Cell_Click(object sender, System.EventArgs e)
        {
            ((sender as ViewGroup)).SetBackgroundColor(Android.Graphics.Color.Transparent);
        }
    }
}
