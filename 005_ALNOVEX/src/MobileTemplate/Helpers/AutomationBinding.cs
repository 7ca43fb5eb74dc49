using Xamarin.Forms;

namespace ALNOVEX.MobileTemplate.Helpers
{
    /// <summary>
    /// Свойство, связанное с идентификатором для автотестов
    /// </summary>
    public class AutomationBinding
    {        
        public static readonly BindableProperty AutomationIdProperty =
                         BindableProperty.CreateAttached("AutomationIdProperty",
                                                  typeof(string),
                                                  typeof(AutomationBinding),
                                                  string.Empty,
                                                      BindingMode.OneWay, null, OnAutomationIdChanged);
        /// <summary>
        /// Геттер свойства AutomationId
        /// </summary>
        /// <param name="target">Объект, над которым выполняется операция</param>
        public static string GetAutomationId(BindableObject target)
        {
            return (string)target.GetValue(AutomationIdProperty);
        }
        /// <summary>
        /// Сеттер свойства AutomationId
        /// </summary>
        /// <param name="target">Объект, над которым выполняется операция</param>
        /// <param name="value">Новое значение свойства</param>
        public static void SetAutomationId(BindableObject target, string value)
        {            
            target.SetValue(AutomationIdProperty, value);
        }

        /// <summary>
        /// Runs on every change of the attached value, including clearing it.
        /// </summary>
        private static void OnAutomationIdChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Only fills an element whose AutomationId is still unset; an id that is already
            // present is never overwritten, so a second change has no effect.
            if (bindable is Element Viewable && Viewable.AutomationId == null)
            {
                string val = newValue == null ? "" : newValue.ToString();
                // Null and empty values are ignored and leave AutomationId unset.
                if (!string.IsNullOrEmpty(val))
                {
                    Viewable.AutomationId = val;
                }
            }
        }
    }
}
