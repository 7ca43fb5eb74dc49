/*
 * Lays out one child view per item of ItemsSource, builds each view from DataTemplate and adds a
 * tap recognizer to it, and keeps a selection in SelectedItems when AllowMultiple is true or in
 * SelectedItem otherwise. Items that implement ISelectableItem have their IsSelected flag kept in
 * step with that selection. Change events from ItemsSource and SelectedItems are subscribed so
 * that additions append views, selection changes replace the affected item views in place, and
 * other changes rebuild every child. When an item's selection changes, its view is rebuilt so the
 * template can show the new IsSelected state.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using ALNOVEX.Mobile.Collections;
using ALNOVEX.Mobile.Extensions;
using Xamarin.Forms;
using System.Collections.Generic;

namespace ALNOVEX.Mobile.Controls
{
    public class SelectorView : StackLayout
    {
        /// <summary>
        /// Defaults to multiple selection; switching modes clears the selection kept by the other
        /// mode.
        /// </summary>
        public static readonly BindableProperty AllowMultipleProperty = BindableProperty.Create(nameof(AllowMultiple), typeof(bool), typeof(SelectorView), true, BindingMode.OneWay, null, OnAllowMultipleChanged);
        /// <summary>
        /// The default selector renders each item as a label showing the item's ToString.
        /// </summary>
        public static readonly BindableProperty DataTemplateProperty = BindableProperty.Create(nameof(DataTemplate), typeof(DataTemplate), typeof(SelectorView), new DefaultSelectorDataTemplateSelector(), BindingMode.OneWay, null, OnDataTemplateChanged);
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SelectorView), null, BindingMode.OneWay, null, OnItemsSourceChanged);
        /// <summary>
        /// Each control gets its own empty list from CreateDefaultSelectedItems, and that list is
        /// subscribed to OnSelectedItemsChanged when it is created.
        /// </summary>
        public static readonly BindableProperty SelectedItemsProperty = BindableProperty.Create(nameof(SelectedItems), typeof(IList), typeof(SelectorView), null, BindingMode.OneWay, null, OnSelectedItemsChanged, defaultValueCreator: CreateDefaultSelectedItems);
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SelectorView), null, BindingMode.OneWay, null, OnSelectedItemChanged);

        public bool AllowMultiple
        {
            get => (bool)GetValue(AllowMultipleProperty);
            set => SetValue(AllowMultipleProperty, value);
        }

        public DataTemplate DataTemplate
        {
            get => (DataTemplate)GetValue(DataTemplateProperty);
            set => SetValue(DataTemplateProperty, value);
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public IList SelectedItems
        {
            get => (IList)GetValue(SelectedItemsProperty);
            set => SetValue(SelectedItemsProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        private static object CreateDefaultSelectedItems(BindableObject bindable)
        {
            var items = new ObservableRangeCollection<object>();
            ((INotifyCollectionChanged)items).CollectionChanged += ((SelectorView)bindable).OnSelectedItemsChanged;
            return items;
        }

        private ICommand _tappedCommand;

        /// <summary>
        /// Created once on first use and shared by every item view; the tapped item arrives as the
        /// command parameter.
        /// </summary>
        protected ICommand TappedCommand
        {
            get => _tappedCommand ?? (_tappedCommand = new Prism.Commands.DelegateCommand<object>(OnItemTapped));
        }

        private static void OnAllowMultipleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (SelectorView)bindable;
            // Setting SelectedItem to null goes through OnSelectedItemChanged, which clears the
            // old item's flag. When the cleared list reports a Reset, OnSelectedItemsChanged
            // recomputes the flags.
            if (control.AllowMultiple)
            {
                control.SelectedItem = null;
            }
            else
            {
                control.SelectedItems?.Clear();
            }
        }

        private static void OnDataTemplateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (SelectorView)bindable;
            // A null or empty source leaves the children as they are.
            if (control.ItemsSource?.Cast<object>()?.Any() == true)
            {
                control.UpdateChildren();
            }
        }

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (SelectorView)bindable;

            // Moves the subscription from the old collection to the new one, so only the current
            // source drives updates, and then rebuilds.
            if (oldValue is INotifyCollectionChanged oldCollection)
            {
                oldCollection.CollectionChanged -= control.OnItemsSourceCollectionChanged;
            }

            if (newValue is INotifyCollectionChanged newCollection)
            {
                newCollection.CollectionChanged += control.OnItemsSourceCollectionChanged;
            }

            control.UpdateChildren();
        }

        /// <summary>
        /// Only moves the subscription; a new list does not rebuild the views or change any flags.
        /// </summary>
        private static void OnSelectedItemsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (SelectorView)bindable;

            if (oldValue is INotifyCollectionChanged oldCollection)
            {
                oldCollection.CollectionChanged -= control.OnSelectedItemsChanged;
            }

            if (newValue is INotifyCollectionChanged newCollection)
            {
                newCollection.CollectionChanged += control.OnSelectedItemsChanged;
            }
        }

        private static void OnSelectedItemChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (SelectorView)bindable;

            if (oldValue is ISelectableItem oldItem)
            {
                oldItem.IsSelected = false;
            }

            if (newValue is ISelectableItem newItem)
            {
                newItem.IsSelected = true;
            }

            // UpdateViewForItem ignores null, so clearing or first setting the selection refreshes
            // only one view.
            control.UpdateViewForItem(oldValue);
            control.UpdateViewForItem(newValue);
        }

        protected void UpdateChildren()
        {
            // Children are cleared first, so the selection changes made below find no views to
            // replace and only set flags. The views are then built once, in their final state, by
            // AddChildrenForItems.
            Children.Clear();

            // The selection is read back from the items' own flags. For example, with source
            // [A(selected), B, C(selected)], multiple mode sets SelectedItems to [A, C], and
            // single mode sets SelectedItem to A.
            var selectedItems = ItemsSource?.Cast<object>()?.Where((i) => (i as ISelectableItem)?.IsSelected == true)?.ToList();

            if (AllowMultiple)
            {
                SelectedItems.Clear();
                foreach (var item in selectedItems ?? Enumerable.Empty<object>())
                {
                    SelectedItems.Add(item);
                }
            }
            else
            {
                if (selectedItems?.Any() == true)
                {
                    SelectedItem = selectedItems.FirstOrDefault();
                }
                else
                {
                    SelectedItems?.Clear();
                    SelectedItem = null;
                }
            }

            AddChildrenForItems(ItemsSource);
        }

        /// <summary>
        /// The action runs before the view is rebuilt, so the new view sees the updated state.
        /// </summary>
        protected void UpdateViewsForItems(IEnumerable items, Action<object> action = null)
        {
            if (items == null)
            {
                return;
            }

            foreach (var item in items)
            {
                action?.Invoke(item);
                UpdateViewForItem(item);
            }
        }

        /// <summary>
        /// Replaces the view whose BindingContext is this exact item with a new one at the same
        /// index. Nothing happens when there are no children, when the item is null, or when no
        /// view belongs to the item.
        /// </summary>
        protected void UpdateViewForItem(object item)
        {
            if (!Children.Any() || item == null)
            {
                return;
            }

            var oldView = Children.FirstOrDefault(c => c.BindingContext == item);
            if (oldView == null)
            {
                return;
            }

            var view = ViewFor(item);
            view.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = TappedCommand,
                CommandParameter = item
            });
            var index = Children.IndexOf(oldView);
            Children[index] = view;
        }

        /// <summary>
        /// Only UpdateViewForItem builds views through this method; AddChildForItem calls
        /// DataTemplate.ViewFor directly.
        /// </summary>
        protected virtual View ViewFor(object item)
        {
            return DataTemplate.ViewFor(item, this);
        }

        protected void AddChildrenForItems(IEnumerable items)
        {
            if (items == null)
            {
                return;
            }

            foreach (var item in items)
            {
                AddChildForItem(item);
            }
        }

        protected void AddChildForItem(object item)
        {
            var view = DataTemplate.ViewFor(item, this);
            view.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = TappedCommand,
                CommandParameter = item
            });
            Children.Add(view);
        }

        private void OnItemTapped(object item)
        {
            // Recreates the list if a binding set it to null; this new list is subscribed through
            // OnSelectedItemsChanged.
            if (SelectedItems == null)
            {
                SelectedItems = new ObservableRangeCollection<object>();
            }

            if (item is ISelectableItem selectable)
            {
                // The flag is toggled before the selection changes. The change handlers then set
                // it to the same value and rebuild the view.
                selectable.IsSelected = !selectable.IsSelected;
            }

            if (AllowMultiple)
            {
                // Membership is tested by reference: a tapped item already in the list is removed,
                // otherwise it is added.
                if (SelectedItems.Cast<object>().Any((i) => i == item))
                {
                    SelectedItems.Remove(item);
                }
                else
                {
                    SelectedItems.Add(item);
                }                
            }
            else
            {
                // Tapping the selected item again clears the selection. For example, tapping B
                // while A is selected sets SelectedItem to B, and OnSelectedItemChanged then sets
                // A.IsSelected to false and rebuilds the views of both.
                if (SelectedItem == item)
                {
                    SelectedItem = null;
                }
                else
                {
                    SelectedItem = item;
                }
            }
        }

        private void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // An Add at the end only appends views for the new items. Every other change rebuilds all
            // children.
            if (e.Action == NotifyCollectionChangedAction.Add && (e.NewStartingIndex < 0 || e.NewStartingIndex == Children.Count))
            {
                AddChildrenForItems(e.NewItems);
            }
            else
            {
                UpdateChildren();
            }
        }

        private void OnSelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Add and Remove set the flags of only the changed items. Reset recomputes the flag of
            // every source item from membership in SelectedItems or equality with SelectedItem.
            // Replace, Move and any other action rebuild all children.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    UpdateViewsForItems(e.NewItems, (obj) =>
                    {
                        if (obj is ISelectableItem selectable)
                        {
                            selectable.IsSelected = true;
                        }
                    });
                    break;
                case NotifyCollectionChangedAction.Reset:
                    UpdateViewsForItems(ItemsSource, (obj) =>
                    {
                        if (obj is ISelectableItem selectable)
                        {
                            selectable.IsSelected = SelectedItems?.Contains(obj) == true || obj == SelectedItem;
                        }
                    });
                    break;
                case NotifyCollectionChangedAction.Remove:
                    UpdateViewsForItems(e.OldItems, (obj) =>
                    {
                        if (obj is ISelectableItem selectable)
                        {
                            selectable.IsSelected = false;
                        }
                    });
                    break;
                default:
                    UpdateChildren();
                    break;
            }
        }

        /// <summary>
        /// Each call makes a new label bound to the item itself, and a template that returns that
        /// same label instance.
        /// </summary>
        private class DefaultSelectorDataTemplateSelector : DataTemplateSelector
        {
            protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
            {
                var label = new Label { BindingContext = item };
                label.SetBinding(Label.TextProperty, new Binding(".", BindingMode.Default, new ToStringConverter()));

                return new DataTemplate(() => label);
            }

            private class ToStringConverter : IValueConverter
            {
                public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
                {
                    // Shows the item's ToString; the bound item must be non-null.
                    return value.ToString();
                }

                public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
                {
                    // Converts the edited text back to the target type with Convert.ChangeType.
                    return System.Convert.ChangeType(value, targetType);
                }
            }
        }
    }
}
