/*
 * Menu extension with display metadata; Create gets the version string, the main form and its menu
 * strip, and returns a bool.
 */
using System.Windows.Forms;

namespace STQCDecoder2.PluginFramework
{
    public interface IMenuHook
    {
        string Name { get; }

        string Author { get; }

        string Description { get; }

        bool Create(string version, Form mainForm, MenuStrip mainMenu);
    }
}
