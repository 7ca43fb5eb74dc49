/*
 * Tags a converter class, repeatably, with input and output types; the constructor keeps neither
 * value.
 */
using System;

namespace ALNOVEX.Mobile.Converters
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ValueConversionAttribute : Attribute
    {
        public ValueConversionAttribute(Type input, Type output)
        {

        }

        public Type ParameterType { get; set; }
    }
}
