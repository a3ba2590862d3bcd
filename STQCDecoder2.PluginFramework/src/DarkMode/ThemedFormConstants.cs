/*
 * Holds the shared theme callback, which stays null until internal code sets it.
 */
using System;

namespace STQCDecoder2.PluginFramework.DarkMode
{
    internal class ThemedFormConstants
    {
        internal static Action<ThemedForm> ApplyDarkTheme { get; set; }
    }
}
