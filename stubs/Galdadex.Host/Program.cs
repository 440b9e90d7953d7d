// The phone as a console: starts the servers' stand-in in this process (unless --no-backend), then Galdadex.App
// on the phone (stubs/Galdadex.Host stands in for the phone, see Host.cs), prints the visible page after each
// command and reads commands from stdin, one a line.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using JalsaLio.Common;
using Xamarin.Forms;

namespace Galdadex.Host
{
    public sealed partial class Host
    {
        public const string Commands = "tap N|text, type N text, back, tab name, answer ok|cancel|N, scan text, wait seconds, screen, quit";

        public const string Usage = "Galdadex.Host [--backend http://127.0.0.1:PORT] [--no-backend] [--data FOLDER] [--ios]";

        static int Main(string[] args)
        {
            // --backend: the servers' address (default the stand-in's, which the app's settings name); --no-backend:
            // one already runs there, else the servers' stand-in starts in this process; --data: the phone's storage
            string backend = null;
            var startBackend = true;
            var platform = Device.Android;
            var phone = new PhoneSettings();
            for (var i = 0; i < args.Length; i++)
                switch (args[i])
                {
                    case "--backend" when i + 1 < args.Length: backend = args[++i]; break;
                    case "--no-backend": startBackend = false; break;
                    case "--data" when i + 1 < args.Length: phone.DataFolder = Path.GetFullPath(args[++i]); break;
                    case "--ios": platform = Device.iOS; break;
                    default: Console.Error.WriteLine(Usage); return 2;
                }
            var servers = startBackend ? Galdadex.Backend.Server.Start(backend ?? Galdadex.Backend.Server.DefaultUrl) : null;
            try
            {
                using var host = Start(() => PointAt(new Galdadex.App(), backend), platform, phone, started: h => Console.WriteLine(h.Screen()));
                host.Quiet = TimeSpan.FromMilliseconds(300);
                host.Repl(Console.In, Console.Out, Console.IsInputRedirected);
            }
            finally { if (servers != null) Galdadex.Backend.Server.Stop(servers); }
            return 0;
        }

        /// <summary>Points the app's Endpoints (registered while the App was made) at the servers at <paramref name="backend"/>, keeping each path.</summary>
        public static Application PointAt(Application app, string backend)
        {
            if (backend == null) return app;
            var endpoints = DependencyService.Resolve<Endpoints>();
            foreach (var property in typeof(Endpoints).GetProperties().Where(p => p.PropertyType == typeof(string)))
                if (property.GetValue(endpoints) is string address && Uri.TryCreate(address, UriKind.Absolute, out var uri))
                    property.SetValue(endpoints, backend.TrimEnd('/') + uri.PathAndQuery.TrimEnd('/'));
            return app;
        }

        /// <summary>Shows the screen, then runs commands read from <paramref name="input"/> until quit or its end.</summary>
        public void Repl(TextReader input, TextWriter output, bool echo = false)
        {
            var lines = new BlockingCollection<string>();
            new Thread(() => { string l; while ((l = input.ReadLine()) != null) { lines.Add(l); Loop.Post(_ => { }, null); } lines.CompleteAdding(); Loop.Post(_ => { }, null); }) { IsBackground = true }.Start();
            output.WriteLine(Screen());
            while (true)
            {
                string line = null;
                try { while (!Loop.RunUntil(() => lines.TryTake(out line) || lines.IsCompleted, TimeSpan.FromMinutes(1))) { } }
                catch (Exception e) { output.WriteLine("! the app failed: " + e); continue; }
                if (line == null || line.Trim() == "quit") return;
                if (line.Trim().Length == 0) continue;
                if (echo) output.WriteLine("> " + line);
                try { Command(line.Trim()); }
                catch (Exception e) when (e is ArgumentException or InvalidOperationException) { output.WriteLine("! " + e.Message); }
                catch (Exception e) { output.WriteLine("! the app failed: " + e); }
                output.WriteLine(Screen());
            }
        }

        /// <summary>Runs one command line.</summary>
        public void Command(string line)
        {
            var parts = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            var rest = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0].ToLowerInvariant())
            {
                case "tap": Tap(rest); break;
                case "type":
                    var target = rest.Split(' ', 2);
                    Type(target[0], target.Length > 1 ? target[1] : ""); break;
                case "back": Back(); break;
                case "tab": Tab(rest); break;
                case "answer": Answer(rest); break;
                case "scan": Scan(rest); break;
                case "wait": Wait(double.Parse(rest, System.Globalization.CultureInfo.InvariantCulture)); break;
                case "screen": Act(() => { }); break;
                default: throw new ArgumentException("Commands: " + Commands);
            }
        }
    }
}
