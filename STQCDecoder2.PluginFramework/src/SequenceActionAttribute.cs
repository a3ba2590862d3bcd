/*
 * Tags an action class with a Guid, parsed from a string when the attribute is constructed.
 */
using System;

namespace STQCDecoder2.PluginFramework
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class SequenceActionAttribute : Attribute
    {
        public Guid ActionId { get; set; }

        public SequenceActionAttribute(string actionGuid)
        {
            // Guid.Parse throws on null or malformed text, so a bad id fails when the attribute is
            // read.
            ActionId = Guid.Parse(actionGuid);
        }
    }
}
