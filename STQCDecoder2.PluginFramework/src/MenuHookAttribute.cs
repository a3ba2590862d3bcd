/*
 * Marker attribute for a class, allowed once per class, not inherited by subclasses, and carrying
 * no data.
 */
using System;

namespace STQCDecoder2.PluginFramework
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class MenuHookAttribute : Attribute
    {
        public MenuHookAttribute()
        { }
    }
}
