/*
 * Wraps one value as event data, with implicit conversions both ways between the value and its
 * wrapper.
 */
using System;

namespace ALNOVEX.Mobile
{
    // Define the event data class.
    public class EventArgs<T> : System.EventArgs
    {
        public T Value { get; }

        public EventArgs(T value)
        {
            Value = value;
        }

        public static implicit operator EventArgs<T>(T value)
        {
            return new EventArgs<T>(value);
        }

        /// <summary>
        /// Passing a null args throws NullReferenceException here.
        /// </summary>
        public static implicit operator T(EventArgs<T> args)
        {
            return args.Value;
        }
    }
}
