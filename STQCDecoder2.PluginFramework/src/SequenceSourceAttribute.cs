/*
 * Tags a sequence source class with a Guid parsed from text and a required name; author and
 * description are optional named arguments.
 */
using System;

namespace STQCDecoder2.PluginFramework
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class SequenceSourceAttribute : Attribute
    {
        public Guid SourceId { get; set; }
        public string Name { get; set; }
        public string Author { get; set; }
        public string Description { get; set; }

        public SequenceSourceAttribute(string sourceGuid, string name)
        {
            SourceId = Guid.Parse(sourceGuid);
            // A null name throws at once, while Author and Description stay null unless set.
            Name = name ?? throw new ArgumentNullException(nameof(name));
        }
    }
}
