/*
 * Turns a ListView item tap into a call on a bindable command, passing the tapped item as the
 * parameter, and clears the list's selection afterwards.
 */
using Prism.Behaviors;
using System.Windows.Input;
using Xamarin.Forms;

namespace ALNOVEX.Mobile.Behaviors
{
    public sealed class ListViewItemTappedBehavior : BehaviorBase<ListView>
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ListViewItemTappedBehavior), null, BindingMode.OneWay);
        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }
        protected override void OnAttachedTo(ListView bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.ItemTapped += OnItemTapped;
        }

        protected override void OnDetachingFrom(ListView bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.ItemTapped -= OnItemTapped;
        }
        private void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Taps without an item are ignored, and the command's CanExecute decides whether this
            // particular item may run.
            if (e.Item != null)
            {
                if (Command?.CanExecute(e.Item) == true)
                {
                    Command.Execute(e.Item);
                    // Clearing SelectedItem removes the selection left by the tap; this happens
                    // only when the command actually ran.
                    AssociatedObject.SelectedItem = null;
                }
            }
        }
    }
}
