/*
 * Chooses between App Center crash reporting and DebugLogger at creation time. LogError wraps the
 * exception in ManagedException and sends it with the given properties to Crashes.TrackError.
 */
using Microsoft.AppCenter.Crashes;
using Prism.Ioc;
using System;
using System.Collections.Generic;
using ALNOVEX.Mobile.Common.Services.Models.Logger;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;

namespace ALNOVEX.Mobile.Common.Services.Services.Implementations
{
    public class Logger : ILogger
    {
        public static ILogger CreateLogger()
        {
            // .Result blocks the calling thread until App Center reports whether Crashes is
            // enabled.
            var checkEnabled = Crashes.IsEnabledAsync().Result;
            if (checkEnabled)
            {
               return new Logger();
            }
            else
            {
                return new DebugLogger();
            }
        }

        public void LogError(Exception exception, IDictionary<string, string> properties = null)
        {
            Crashes.TrackError(new ManagedException(exception), properties);
        }
    }
}
