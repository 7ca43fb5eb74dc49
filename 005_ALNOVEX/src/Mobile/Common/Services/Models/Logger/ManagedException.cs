using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace ALNOVEX.Mobile.Common.Services.Models.Logger
{
    // When using the logger, we need to provide type of exception thrown, which will be displayed 
    // as "Message" field in logger, since this framework returns Exception, will create "ManagedException"
    // so logger can contain this type of value when logging generic Exception
    public class ManagedException : Exception
    {
        private const string _managedException = "Managed";

        private Exception _exception { get; }

        /// <summary>
        /// The message gets a "Managed-" prefix. InnerException is the wrapped exception's own
        /// inner exception, not the wrapped exception itself.
        /// </summary>
        public ManagedException(Exception exception) : base($"{_managedException}-{exception.Message}", exception.InnerException)
        {
            this._exception = exception;
            // HResult is copied so that logs keep the original error code.
            this.HResult = this._exception.HResult;
        }

        /// <summary>
        /// These overrides return the wrapped exception's values, so the stack trace points to
        /// where that exception was thrown.
        /// </summary>
        public override string Source
        {
            get => this._exception.Source;
        }

        public override string StackTrace
        {
            get => this._exception.StackTrace;
        }

        public override IDictionary Data
        {
            get => this._exception.Data;
        }

        public override string HelpLink
        {
            get => this._exception.HelpLink;
        }
    }
}
