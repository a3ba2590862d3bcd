/*
 * Stand-in for the PASOSP notification plug-in (STQCDecoder2.PASOSP.dll), which is outside code
 * that notifies a server not part of this project. It holds only what PASOSPHost calls: one action
 * that appends each notification to a history file in the program folder instead of sending it,
 * its settings control (one text box), and one menu hook.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using STQCDecoder2.PluginFramework;

namespace STQCDecoder2.PASOSP
{
    public class PASOSPAction : ISequenceActionAsync
    {
        public string Name => "PASOSP";
        public string Author => "stand-in";
        public string Description => "Zapisuje powiadomienia w PASOSP-historia.txt";

        public Control CreateActionControl() => new PASOSPControl();

        public string Invoke(string sequence, string sequenceName, string setupArgument, DateTime? lastInvocation)
        {
            string line = DateTime.Now.ToString("s") + "\t" + sequence + "\t" + sequenceName + "\t" + setupArgument
                + "\t" + (lastInvocation?.ToString("s") ?? "-");
            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PASOSP-historia.txt"), line + Environment.NewLine);
            return line;
        }

        public Task<string> InvokeAsync(string sequence, string sequenceName, string setupArgument, DateTime? lastInvocation,
            IActionStatusHandler statusHandler, CancellationToken cancel)
        {
            cancel.ThrowIfCancellationRequested();
            string line = Invoke(sequence, sequenceName, setupArgument, lastInvocation);
            statusHandler?.Log(StatusLevel.INFO, statusHandler.Formatter.Format(line));
            return Task.FromResult(line);
        }
    }

    public class PASOSPControl : UserControl, ISequenceActionControl
    {
        private readonly TextBox settings = new TextBox { Dock = DockStyle.Top };

        public PASOSPControl() { Controls.Add(settings); }

        public string Argument { get => settings.Text; set => settings.Text = value; }
    }

    public class PASOSPMenuHook : IMenuHook
    {
        public string Name => "PASOSP";
        public string Author => "stand-in";
        public string Description => "Pozycja menu PASOSP";

        public bool Create(string version, Form mainForm, MenuStrip mainMenu)
        {
            mainMenu.Items.Add(new ToolStripMenuItem("PASOSP " + version));
            return true;
        }
    }
}
