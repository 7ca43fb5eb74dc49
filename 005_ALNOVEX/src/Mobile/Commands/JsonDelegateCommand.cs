/*
 * A DelegateCommand whose parameter arrives as JSON text: Execute and CanExecute each call
 * ToString on it and deserialize the result into T before passing it to the base command.
 */
using System;
using Newtonsoft.Json;
using Prism.Commands;

namespace ALNOVEX.Mobile.Commands
{
    public class JsonDelegateCommand<T> : DelegateCommand<T>
    {
        public JsonDelegateCommand(Action<T> executeMethod) : base(executeMethod)
        {

        }

        public JsonDelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod) : base(executeMethod, canExecuteMethod)
        {

        }

        protected override void Execute(object parameter)
        {
            // The parameter must be non-null, since ToString is called on it before
            // deserialization.
            var obj = JsonConvert.DeserializeObject<T>(parameter.ToString());
            base.Execute(obj);
        }

        protected override bool CanExecute(object parameter)
        {
            var obj = JsonConvert.DeserializeObject<T>(parameter.ToString());
            return base.CanExecute(obj);
        }
    }
}
