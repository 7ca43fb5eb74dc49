/*
 * An exception that can carry a string payload in Content; neither constructor passes a message to
 * the base exception.
 */
using System;

namespace ALNOVEX.DORREZO.ResourceLibrary.CustomExceptions
{
    public class ServiceAuthenticationException : Exception
    {
        public string Content { get; }

        public ServiceAuthenticationException()
        {
        }

        public ServiceAuthenticationException(string content)
        {
            Content = content;
        }
    }
}
