/*
 * Fallback logger that Logger.CreateLogger returns when App Center crash reporting is off.
 * LogError wraps the exception and reads its InnerException, but sends nothing anywhere.
 */
using Prism.Ioc;
using System;
using System.Collections.Generic;
using ALNOVEX.Mobile.Common.Services.Models.Logger;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;

namespace ALNOVEX.Mobile.Common.Services.Services.Implementations
{
    public class DebugLogger : ILogger
    {
        public DebugLogger()
        {

        }

        public void LogError(Exception exception, IDictionary<string, string> properties = null)
        {
            var _ = new ManagedException(exception).InnerException;
        }
    }
}
