/*
 * Bridges the native receiver library to the command line in three modes chosen by the arguments.
 * A single listing flag enumerates receivers as JSON objects or as plain lines. Four arguments
 * open a receiver, configure it and stream raw samples to standard output until an error ends the
 * process. Every failure, including a parse error or a negative native return code, is caught in
 * one place and printed to standard error with exit code 1. The open device handle is the only
 * shared state, and the finally block closes it whichever way Main exits.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Web.Script.Serialization;

internal class RTLSDRBridge {
    [DllImport("rtlsdr.dll", CallingConvention = CallingConvention.Cdecl)] private static extern uint rtlsdr_get_device_count();
    [DllImport("rtlsdr.dll", CallingConvention = CallingConvention.Cdecl)] private static extern IntPtr rtlsdr_get_device_name(uint index);
    [DllImport("rtlsdr.dll", CallingConvention = CallingConvention.Cdecl)] private static extern int rtlsdr_get_device_usb_strings(uint index, StringBuilder manufacturer, StringBuilder product, StringBuilder serial);
    [DllImport("rtlsdr.dll", CallingConvention = CallingConvention.Cdecl)] private static extern int rtlsdr_open(out IntPtr device, uint index);
    [DllImport("rtlsdr.dll", CallingConvention = CallingConvention.Cdecl)] private static extern int rtlsdr_close(IntPtr device);
    [DllImport("rtlsdr.dll", CallingConvention = CallingConvention.Cdecl)] private static extern int rtlsdr_set_center_freq(IntPtr device, uint freq);
    [DllImport("rtlsdr.dll", CallingConvention = CallingConvention.Cdecl)] private static extern int rtlsdr_set_sample_rate(IntPtr device, uint rate);
    [DllImport("rtlsdr.dll", CallingConvention = CallingConvention.Cdecl)] private static extern int rtlsdr_set_freq_correction(IntPtr device, int ppm);
    [DllImport("rtlsdr.dll", CallingConvention = CallingConvention.Cdecl)] private static extern int rtlsdr_set_tuner_gain_mode(IntPtr device, int mode);
    [DllImport("rtlsdr.dll", CallingConvention = CallingConvention.Cdecl)] private static extern int rtlsdr_set_tuner_gain(IntPtr device, int gain);
    [DllImport("rtlsdr.dll", CallingConvention = CallingConvention.Cdecl)] private static extern int rtlsdr_get_tuner_gains(IntPtr device, [Out] int[] gains);
    [DllImport("rtlsdr.dll", CallingConvention = CallingConvention.Cdecl)] private static extern int rtlsdr_reset_buffer(IntPtr device);
    [DllImport("rtlsdr.dll", CallingConvention = CallingConvention.Cdecl)] private static extern int rtlsdr_read_sync(IntPtr device, byte[] buf, int len, out int read);

    /// <summary>
    /// Native calls report failure as a negative code. The thrown message combines the step label
    /// with that code, and Main's catch prints it.
    /// </summary>
    private static void Check(int code, string op) { if (code < 0) throw new Exception(op + ": " + code); }

    private static int Main(string[] args) {
        IntPtr device = IntPtr.Zero;
        try {
            if (args.Length == 1 && args[0] == "--list-json") {
                Console.OutputEncoding = Encoding.UTF8;
                var items = new List<object>();
                uint count = rtlsdr_get_device_count();
                for (uint i = 0; i < count; i++) {
                    var manufacturer = new StringBuilder(256); var product = new StringBuilder(256); var serial = new StringBuilder(256);
                    // If the loaded library does not export this function, the call throws
                    // EntryPointNotFoundException. The three string fields then stay empty, and
                    // the device is still listed.
                    try { rtlsdr_get_device_usb_strings(i, manufacturer, product, serial); } catch (EntryPointNotFoundException) {}
                    items.Add(new { index = i, name = Marshal.PtrToStringAnsi(rtlsdr_get_device_name(i)), manufacturer = manufacturer.ToString(), product = product.ToString(), serial = serial.ToString() });
                }
                Console.WriteLine(new JavaScriptSerializer().Serialize(items));
                return 0;
            }
            if (args.Length == 1 && args[0] == "--list") {
                Console.OutputEncoding = Encoding.UTF8;
                uint count = rtlsdr_get_device_count();
                for (uint i = 0; i < count; i++) Console.WriteLine(i + ": " + Marshal.PtrToStringAnsi(rtlsdr_get_device_name(i)));
                if (count == 0) Console.WriteLine("Nie wykryto RTL-SDR. Sprawdź USB i sterownik WinUSB.");
                return 0;
            }
            if (args.Length != 4) throw new Exception("Wymagane: indeks częstotliwość_Hz ppm gain_lub_auto");
            // uint.Parse throws on a negative or non-numeric index, so a bad argument fails before
            // any native call.
            Check(rtlsdr_open(out device, uint.Parse(args[0])), "Otwarcie odbiornika");
            // The sample rate is fixed. At 240000 samples per second, one 16384-byte block of
            // interleaved I/Q bytes covers about 34 ms.
            Check(rtlsdr_set_sample_rate(device, 240000), "Próbkowanie");
            Check(rtlsdr_set_center_freq(device, uint.Parse(args[1])), "Częstotliwość");
            // A correction of zero skips the native call.
            int ppm = int.Parse(args[2]); if (ppm != 0) Check(rtlsdr_set_freq_correction(device, ppm), "PPM");
            bool auto = args[3] == "auto";
            // Mode 0 lets the tuner pick its gain automatically. Mode 1 enables the manual value
            // set below.
            Check(rtlsdr_set_tuner_gain_mode(device, auto ? 0 : 1), "Wzmocnienie");
            if (!auto) {
                // The library works in tenths of a dB. For example, "19.7" becomes 197. The
                // invariant culture makes the decimal separator a dot regardless of system locale.
                int wanted = (int)Math.Round(double.Parse(args[3], CultureInfo.InvariantCulture) * 10.0);
                // Passing null asks only for the number of supported gain steps.
                int count = rtlsdr_get_tuner_gains(device, null); if (count <= 0) throw new Exception("Brak obsługiwanych poziomów gain");
                int[] gains = new int[count]; rtlsdr_get_tuner_gains(device, gains); int best = gains[0];
                // Picks the nearest supported step, and on a tie keeps the earlier one. For
                // example, wanting 200 from 166, 197 and 207 gives 197, because the distance 3 is
                // smaller than 7.
                foreach (int g in gains) if (Math.Abs(g - wanted) < Math.Abs(best - wanted)) best = g;
                Check(rtlsdr_set_tuner_gain(device, best), "Gain");
            }
            Check(rtlsdr_reset_buffer(device), "Bufor");
            // The raw byte stream is used instead of Console.Out, so samples pass through without
            // text encoding.
            byte[] block = new byte[16384]; Stream stdout = Console.OpenStandardOutput();
            // The loop never ends normally. A failed read, an empty read, or a write error after
            // the consumer closes the pipe throws, which exits with code 1 and closes the device.
            while (true) {
                int read; Check(rtlsdr_read_sync(device, block, block.Length, out read), "Odczyt USB"); if (read <= 0) throw new Exception("Brak danych USB");
                stdout.Write(block, 0, read); stdout.Flush();
            }
        } catch (Exception e) { Console.Error.WriteLine(e.Message); return 1; } finally { if (device != IntPtr.Zero) rtlsdr_close(device); }
    }
}
