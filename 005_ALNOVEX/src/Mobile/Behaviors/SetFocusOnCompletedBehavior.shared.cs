/*
 * Moves focus to another view when the user completes input in an Entry, for example by pressing
 * the return key, so fields can be chained in order.
 */
using Prism.Behaviors;
using Xamarin.Forms;

namespace ALNOVEX.Mobile.Behaviors
{
    public sealed class SetFocusOnCompletedBehavior : BehaviorBase<Entry>
    {
        public static readonly BindableProperty NextViewProperty =
            BindableProperty.Create(nameof(NextView), typeof(View), typeof(SetFocusOnCompletedBehavior), null, BindingMode.OneWay);

        public View NextView
        {
            get => (View)GetValue(NextViewProperty);
            set => SetValue(NextViewProperty, value);
        }

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            // AssociatedObject is used only after base.OnAttachedTo has run, and it refers to the
            // same entry as bindable.
            AssociatedObject.Completed += OnCompleted;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.Completed -= OnCompleted;
        }

        private void OnCompleted(object sender, System.EventArgs e)
        {
            // With no NextView set, completing the entry does nothing.
            NextView?.Focus();
        }
    }
}
