// Stand-in for PanCardView's CardsView: a Forms view over ItemsSource showing one card
// (SelectedIndex). A swipe, done by the device with StandInSwipe, selects another card and raises
// ItemAppearing (and ItemAppearingCommand) with ItemAppearingEventArgs.
using System;
using System.Collections;
using System.Linq;
using System.Windows.Input;
using PanCardView.EventArgs;
using Xamarin.Forms;

namespace PanCardView
{
    public class CardsView : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CardsView), null);

        /// <summary>
        /// Stored but never applied, unlike PanCardView, which builds each card's view from it; no
        /// card is drawn.
        /// </summary>
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(CardsView), null);

        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(CardsView), 0, BindingMode.TwoWay);

        public static readonly BindableProperty ItemAppearingCommandProperty = BindableProperty.Create(nameof(ItemAppearingCommand), typeof(ICommand), typeof(CardsView), null);

        public event EventHandler<ItemAppearingEventArgs> ItemAppearing;

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public ICommand ItemAppearingCommand
        {
            get => (ICommand)GetValue(ItemAppearingCommandProperty);
            set => SetValue(ItemAppearingCommandProperty, value);
        }

        /// <summary>
        /// The device swipes to the card at index; false when there is no such card.
        /// </summary>
        public bool StandInSwipe(int index)
        {
            var items = ItemsSource?.Cast<object>().ToList();
            if (items == null || index < 0 || index >= items.Count)
            {
                return false;
            }

            SelectedIndex = index;
            var args = new ItemAppearingEventArgs(index, items[index]);
            ItemAppearing?.Invoke(this, args);
            if (ItemAppearingCommand?.CanExecute(args) == true)
            {
                ItemAppearingCommand.Execute(args);
            }
            return true;
        }
    }
}
