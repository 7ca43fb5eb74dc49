/*
 * Reports a ContentPage's appearing and disappearing to a bindable command as
 * PageNavigationEventArg values tagged with the Title property. Appearing records a UTC start time
 * in a field that the Disappearing handler reads to compute the visit duration. Both handlers
 * build a string dictionary of times and call EventCommand only when it is set and CanExecute
 * accepts the argument. The duration is correct only if Appearing runs before Disappearing for the
 * same visit.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using ALNOVEX.Mobile.Events;
using Prism.Behaviors;
using Xamarin.Forms;

namespace ALNOVEX.Mobile.Behaviors
{
    public class PageNavigationBehavior : BehaviorBase<ContentPage>
    {
        /// <summary>
        /// Holds the latest Appearing time. It stays DateTime.MinValue until the page first appears
        /// and is overwritten on each later appearance.
        /// </summary>
        private DateTime startAt;

        public static readonly BindableProperty EventCommandProperty =
            BindableProperty.Create(nameof(EventCommand), typeof(ICommand), typeof(PageNavigationBehavior), null, BindingMode.OneWay);
        public ICommand EventCommand
        {
            get => (ICommand)GetValue(EventCommandProperty);
            set => SetValue(EventCommandProperty, value);
        }

        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(PageNavigationBehavior), null, BindingMode.OneWay);
        /// <summary>
        /// Used as PageName in every event; it is the behavior's own bindable property, separate
        /// from the page's Title.
        /// </summary>
        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        protected override void OnAttachedTo(ContentPage bindable)
        {
            base.OnAttachedTo(bindable);

            bindable.Appearing += AssociatedObject_Appearing;
            bindable.Disappearing += AssociatedObject_Disappearing;
        }

        protected override void OnDetachingFrom(ContentPage bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.Appearing -= AssociatedObject_Appearing;
            bindable.Disappearing -= AssociatedObject_Disappearing;
        }

        private void AssociatedObject_Appearing(object sender, EventArgs e)
        {
            // Taken in UTC, the same as endAt, so both ends of the duration share one time scale.
            startAt = DateTime.UtcNow;

            var arg = new PageNavigationEventArg
            {
                EventName = "Appearing",
                PageName = Title,
                Properties = new Dictionary<string, string>
                {
                    { "StartAt", startAt.ToString() }
                }
            };

            if (EventCommand?.CanExecute(arg) == true)
            {
                EventCommand.Execute (arg);
            }
        }

        private void AssociatedObject_Disappearing(object sender, EventArgs e)
        {
            var endAt = DateTime.UtcNow;
            // Without a prior Appearing, startAt is still MinValue, so the duration is reported as
            // zero instead of the span since year 1. For example, appearing at 10:00:00 and
            // leaving at 10:02:30 gives 00:02:30.
            var duration = (startAt == DateTime.MinValue) ? TimeSpan.Zero : endAt - startAt;
            var arg = new PageNavigationEventArg
            {
                EventName = "Disappearing",
                PageName = Title,
                Properties = new Dictionary<string, string>
                {
                    { "Duration", duration.ToString() },
                    { "StartAt", startAt.ToString() },
                    { "EndAt", endAt.ToString() }
                }
            };

            if (EventCommand?.CanExecute(arg) == true)
            {
                EventCommand.Execute(arg);
            }
        }
    }
}
