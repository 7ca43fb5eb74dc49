/*
 * Contract for logging an exception with optional string properties.
 */
using System;
using System.Collections.Generic;

namespace ALNOVEX.Mobile.Common.Services.Services.Interfaces
{
    public interface ILogger
    {
        void LogError(Exception exception, IDictionary<string, string> properties = null);
    }
}
