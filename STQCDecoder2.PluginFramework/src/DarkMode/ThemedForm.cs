/*
 * Base form that lets the host theme plugin windows. When the handle is created outside the
 * designer, the form passes itself to the shared callback in ThemedFormConstants. Internal setters
 * record the dark mode state and an untyped settings object for subclasses.
 */
using System;
using System.Windows.Forms;

namespace STQCDecoder2.PluginFramework.DarkMode
{
    public class ThemedForm : Form
    {
        protected object DarkModeSettingsObj { get; private set; }

        protected bool IsDarkModeEnabled { get; private set; }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            // If the callback is null, the form stays unthemed.
            if (!DesignMode)
                ThemedFormConstants.ApplyDarkTheme?.Invoke(this);
        }

        internal void SetDarkModeEnabled(bool enabled)
        {
            IsDarkModeEnabled = enabled;
        }

        internal void SetDarkModeSettings(object darkModeSettings)
        {
            DarkModeSettingsObj = darkModeSettings;
        }
    }
}
