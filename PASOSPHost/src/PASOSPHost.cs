/*
 * Loads a notification plugin assembly from the program folder and drives it according to one
 * command-line verb. "inspect" only reads the assembly's metadata and checks that exactly one
 * concrete type implements ISequenceAction. The other verbs load the assembly for execution and
 * create that action. "configure" and "configure-check" build a settings form around the plugin's
 * control, while "send" reads three Base64 lines from standard input and invokes the action. A
 * step label records progress so that the single catch can report where a failure happened.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using STQCDecoder2.PluginFramework;

internal class PASOSPHost
{
    [STAThread] private static int Main(string[] args)
    {
        // UTF-8 without a byte order mark, so the lines read by the calling process, including the
        // "ARG:" line, start with plain text.
        Console.OutputEncoding = new UTF8Encoding(false);
        Console.InputEncoding = new UTF8Encoding(false);
        // Updated before each risky stage so the catch can name the stage that failed.
        string step = "start";
        try
        {
            // Anything other than exactly one known verb returns 2 before the plugin file is
            // touched.
            if (args.Length != 1 || (args[0] != "configure" && args[0] != "configure-check" && args[0] != "send" && args[0] != "inspect")) return 2;
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            if (args[0] == "inspect")
            {
                // Reflection-only loading does not resolve dependencies by itself. The handler
                // tries a same-named DLL beside the program, then the runtime directory's
                // System.Net.Http, and finally a load by full name.
                AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += (s, e) => {
                    string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, new AssemblyName(e.Name).Name + ".dll");
                    if (File.Exists(path)) return Assembly.ReflectionOnlyLoadFrom(path);
                    if (e.Name.StartsWith("System.Net.Http,")) return Assembly.ReflectionOnlyLoadFrom(Path.Combine(RuntimeEnvironment.GetRuntimeDirectory(), "System.Net.Http.dll"));
                    return Assembly.ReflectionOnlyLoad(e.Name);
                };
                Assembly pluginMetadata=Assembly.ReflectionOnlyLoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,"STQCDecoder2.PASOSP.dll"));
                // Matches the interface by its full name because reflection-only types are
                // distinct from the ISequenceAction type loaded here, so a typeof comparison would
                // never match.
                int actionCount=pluginMetadata.GetTypes().Count(t=>!t.IsAbstract && t.GetInterfaces().Any(i=>i.FullName=="STQCDecoder2.PluginFramework.ISequenceAction"));
                if(actionCount!=1) throw new InvalidOperationException("Nieprawidłowy interfejs");
                Console.WriteLine("PASOSP: metadane interfejsu zgodne (bez uruchamiania wtyczki)");
                return 0;
            }
            step = "load";
            var pluginAssembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "STQCDecoder2.PASOSP.dll"));
            step = "types";
            var pluginTypes = pluginAssembly.GetTypes();
            // Single throws when there are zero or several concrete action types, and that failure
            // is reported under step "types".
            var actionType = pluginTypes.Single(t => !t.IsAbstract && typeof(ISequenceAction).IsAssignableFrom(t));
            step = "action";
            var action = (ISequenceAction)Activator.CreateInstance(actionType);
            if (args[0] == "configure" || args[0] == "configure-check")
            {
                Application.EnableVisualStyles();
                using (var form = new Form())
                {
                    form.Text = "Alarm Strażaka — konfiguracja PASOSP"; form.Width = 620; form.Height = 380;
                    var menu = new MenuStrip(); form.MainMenuStrip = menu; form.Controls.Add(menu);
                    menu.Items.Add(new ToolStripMenuItem("Moduły"));
                    step = "menu";
                    // Each concrete IMenuHook type gets a fresh instance that may add entries to
                    // the form's menu.
                    foreach (var hookType in pluginTypes.Where(t => !t.IsAbstract && typeof(IMenuHook).IsAssignableFrom(t)))
                        ((IMenuHook)Activator.CreateInstance(hookType)).Create("2.21.0.0", form, menu);
                    step = "control";
                    var control = action.CreateActionControl(); var panel = control as ISequenceActionControl;
                    if (panel == null) throw new InvalidOperationException("Brak edytora konfiguracji wtyczki");
                    step = "argument";
                    // An optional first input line holds Base64 of the current settings. An empty
                    // line or end of input keeps the control's defaults.
                    string initialArgument = Console.ReadLine(); if (!string.IsNullOrEmpty(initialArgument)) panel.Argument = Decode(initialArgument);
                    control.Dock = DockStyle.Fill; form.Controls.Add(control);
                    var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 48 };
                    var save = new Button { Text = "Zapisz", DialogResult = DialogResult.OK };
                    var cancel = new Button { Text = "Anuluj", DialogResult = DialogResult.Cancel };
                    buttons.Controls.Add(save); buttons.Controls.Add(cancel);
                    form.Controls.Add(buttons); buttons.BringToFront();
                    menu.BringToFront();
                    // Docking runs from the back, so the filling control goes in front to take only
                    // the room the menu and the buttons leave.
                    control.BringToFront();
                    // Enter and Escape trigger save and cancel, and each button's DialogResult
                    // closes the modal form with that result.
                    form.AcceptButton = save; form.CancelButton = cancel;
                    // Builds everything, including the menu hooks and the loaded settings, but
                    // returns before the form is shown.
                    if (args[0] == "configure-check")
                    {
                        Console.WriteLine("PASOSP: formularz konfiguracji gotowy, bez wysyłania i zapisu");
                        return 0;
                    }
                    // Cancelling or closing the form returns 3 and prints no ARG line.
                    if (form.ShowDialog() != DialogResult.OK) return 3;
                    // Uses the same Base64-of-UTF-8 format that Decode reads. A null Argument
                    // becomes an empty payload.
                    Console.WriteLine("ARG:" + Convert.ToBase64String(Encoding.UTF8.GetBytes(panel.Argument ?? "")));
                }
                return 0;
            }
            // Expects title, description and settings in that order. Invalid Base64 throws
            // FormatException, which is reported under step "action".
            string title = Decode(Console.ReadLine()), description = Decode(Console.ReadLine()), argument = Decode(Console.ReadLine());
            // For example, the line "IA==" decodes to a single space and is rejected here.
            if (string.IsNullOrWhiteSpace(argument)) throw new InvalidOperationException("Brak konfiguracji jednostki");
            // Async plugins get a token that is cancelled after 25 seconds. GetResult rethrows the
            // plugin's own exception rather than an AggregateException.
            var actionAsync = action as ISequenceActionAsync;
            if (actionAsync != null)
                using (var cancellation = new CancellationTokenSource(TimeSpan.FromSeconds(25)))
                    actionAsync.InvokeAsync(title, description, argument, null, new Status(), cancellation.Token).GetAwaiter().GetResult();
            else
                action.Invoke(title, description, argument, null);
            Console.WriteLine("Zakończono wywołanie wtyczki; sprawdź historię PASOSP.");
            return 0;
        }
        catch (Exception ex)
        {
            // Only the step and the exception type name are printed, never the exception message.
            Console.Error.WriteLine("PASOSP [" + step + "]: " + ex.GetType().Name + ". Nie ponawiaj automatycznie; sprawdź historię PASOSP.");
            return 1;
        }
    }
    private static string Decode(string s)
    {
        // Null input becomes an empty string. Leading BOM characters are removed because
        // Convert.FromBase64String rejects them.
        return Encoding.UTF8.GetString(Convert.FromBase64String((s ?? "").TrimStart('\uFEFF')));
    }
    /// <summary>
    /// Returns text unchanged.
    /// </summary>
    private class Formatter : INotificationFormatter {
        public string Format(string s) { return s; }
    }
    /// <summary>
    /// Discards every log message and supplies a new pass-through formatter on each access.
    /// </summary>
    private class Status : IActionStatusHandler {
        public INotificationFormatter Formatter { get { return new PASOSPHost.Formatter(); } }
        public void Log(string s) { }
        public void Log(StatusLevel level, string s) { }
    }
}
