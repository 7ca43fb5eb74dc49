// Stand-in for Prism 7.2 (Prism.Common): parameter collections, IPageAware and PageUtilities, written from the parts' calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Prism.AppModel;
using Xamarin.Forms;

namespace Prism.Common
{
    /// <summary>Something that knows the page it belongs to (each page's navigation service).</summary>
    public interface IPageAware
    {
        Page Page { get; set; }
    }

    /// <summary>Ordered key/value parameters, readable from a query string (<c>a=1&amp;b=2</c>).</summary>
    public abstract class ParametersBase : IEnumerable<KeyValuePair<string, object>>
    {
        readonly List<KeyValuePair<string, object>> _entries = new List<KeyValuePair<string, object>>();

        protected ParametersBase()
        {
        }

        protected ParametersBase(string query)
        {
            if (string.IsNullOrWhiteSpace(query))
            {
                return;
            }
            foreach (var pair in query.Trim().TrimStart('?').Split('&'))
            {
                if (pair.Length == 0)
                {
                    continue;
                }
                var index = pair.IndexOf('=');
                var key = Uri.UnescapeDataString(index < 0 ? pair : pair.Substring(0, index));
                var value = index < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(index + 1));
                Add(key, value);
            }
        }

        /// <summary>The value of the key, or null when it is missing.</summary>
        public object this[string key] => _entries.FirstOrDefault(e => e.Key == key).Value;

        public int Count => _entries.Count;

        public IEnumerable<string> Keys => _entries.Select(e => e.Key);

        public void Add(string key, object value) => _entries.Add(new KeyValuePair<string, object>(key, value));

        public bool ContainsKey(string key) => _entries.Any(e => e.Key == key);

        public T GetValue<T>(string key)
        {
            foreach (var entry in _entries)
            {
                if (entry.Key == key)
                {
                    return Convert<T>(entry.Value);
                }
            }
            return default(T);
        }

        public IEnumerable<T> GetValues<T>(string key) => _entries.Where(e => e.Key == key).Select(e => Convert<T>(e.Value)).ToList();

        public bool TryGetValue<T>(string key, out T value)
        {
            foreach (var entry in _entries)
            {
                if (entry.Key == key && TryConvert(entry.Value, typeof(T), out var converted))
                {
                    value = (T)converted;
                    return true;
                }
            }
            value = default(T);
            return false;
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _entries.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString() =>
            _entries.Count == 0 ? string.Empty : "?" + string.Join("&", _entries.Select(e => $"{Uri.EscapeDataString(e.Key)}={Uri.EscapeDataString(e.Value?.ToString() ?? string.Empty)}"));

        static T Convert<T>(object value)
        {
            if (TryConvert(value, typeof(T), out var converted))
            {
                return (T)converted;
            }
            throw new InvalidCastException($"Cannot convert '{value}' to {typeof(T)}.");
        }

        internal static bool TryConvert(object value, Type type, out object converted)
        {
            converted = null;
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null)
            {
                converted = type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
                return true;
            }
            if (type.IsInstanceOfType(value))
            {
                converted = value;
                return true;
            }
            try
            {
                if (target.IsEnum)
                {
                    converted = Enum.Parse(target, value.ToString());
                }
                else if (value is IConvertible)
                {
                    converted = System.Convert.ChangeType(value, target, System.Globalization.CultureInfo.InvariantCulture);
                }
                else
                {
                    converted = TypeDescriptor.GetConverter(target).ConvertFrom(value);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Copies the parameters onto same-named writable properties of the target (case ignored).</summary>
        internal void AutoInitialize(object target)
        {
            foreach (var entry in _entries)
            {
                var property = target.GetType().GetProperty(entry.Key, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property != null && property.CanWrite && TryConvert(entry.Value, property.PropertyType, out var value))
                {
                    property.SetValue(target, value);
                }
            }
        }
    }

    public static class PageUtilities
    {
        /// <summary>The page the user sees: the top modal page (or the main page), down through
        /// master-detail details, navigation stacks and selected tabs.</summary>
        public static Page GetCurrentPage(Page mainPage)
        {
            if (mainPage == null)
            {
                return null;
            }
            var page = mainPage.Navigation.ModalStack.LastOrDefault() ?? mainPage;
            return GetOnNavigatedToTarget(page);
        }

        /// <summary>The visible page inside a container page, ignoring modal pages.</summary>
        public static Page GetOnNavigatedToTarget(Page page)
        {
            switch (page)
            {
                case FlyoutPage masterDetail when masterDetail.Detail != null:
                    return GetOnNavigatedToTarget(masterDetail.Detail);
                case NavigationPage navigation when navigation.CurrentPage != null:
                    return GetOnNavigatedToTarget(navigation.CurrentPage);
                case TabbedPage tabbed when tabbed.CurrentPage != null:
                    return GetOnNavigatedToTarget(tabbed.CurrentPage);
                case CarouselPage carousel when carousel.CurrentPage != null:
                    return GetOnNavigatedToTarget(carousel.CurrentPage);
                default:
                    return page;
            }
        }

        /// <summary>Calls the action on the view and on its BindingContext, where they implement T.</summary>
        public static void InvokeViewAndViewModelAction<T>(object view, Action<T> action) where T : class
        {
            if (view is T viewAsT)
            {
                action(viewAsT);
            }
            // A page that is its own BindingContext gets the action only once here, and the async
            // version below does the same; Prism's PageUtilities has no ReferenceEquals check and
            // calls the action on the view and again as the view model.
            if (view is BindableObject bindable && bindable.BindingContext is T viewModelAsT && !ReferenceEquals(bindable.BindingContext, view))
            {
                action(viewModelAsT);
            }
        }

        public static async Task InvokeViewAndViewModelActionAsync<T>(object view, Func<T, Task> action) where T : class
        {
            if (view is T viewAsT)
            {
                await action(viewAsT);
            }
            if (view is BindableObject bindable && bindable.BindingContext is T viewModelAsT && !ReferenceEquals(bindable.BindingContext, view))
            {
                await action(viewModelAsT);
            }
        }

        /// <summary>Forwards Appearing/Disappearing to IPageLifecycleAware on the page and its view model.</summary>
        internal static void AddLifecycleForwarding(Page page)
        {
            page.Appearing += (s, e) => InvokeViewAndViewModelAction<IPageLifecycleAware>(s, a => a.OnAppearing());
            page.Disappearing += (s, e) => InvokeViewAndViewModelAction<IPageLifecycleAware>(s, a => a.OnDisappearing());
        }
    }
}
