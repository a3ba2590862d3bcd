/*
 * Exception type for plugin errors that offers the usual constructor set, including the protected
 * serialization constructor that a [Serializable] exception needs.
 */
using System;
using System.Runtime.Serialization;

namespace STQCDecoder2.PluginFramework
{
    [Serializable]
    public class PluginException : Exception
    {
        public PluginException()
        { }

        public PluginException(string message) : base (message)
        { }

        public PluginException(string message, Exception inner) : base (message, inner)
        { }

        /// <summary>
        /// Used when the exception is rebuilt during deserialization.
        /// </summary>
        protected PluginException(SerializationInfo info, StreamingContext context) : base (info, context)
        { }
    }
}
