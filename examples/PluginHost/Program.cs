// Example host: does the part of the hub host program that loads the plug-ins and the IFApi
// library, and no more. It is not part of the suite; see the root README.md.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using DLDPHIF;

namespace PluginHost
{
    internal class Program
    {
        /// <summary>
        /// Type.GetType("Mono.Runtime") resolves only when running on Mono, so this is true there
        /// and false on .NET Framework; Ask uses it to skip the View request.
        /// </summary>
        private static readonly bool IsMono = Type.GetType("Mono.Runtime") != null;

        /// <summary>
        /// The first argument picks the mode. The exit code is 2 for a usage error, the value
        /// RunPlugins returns (1 when no plug-in was found), or 0 after RunIfApi. Exceptions raised
        /// in RunIfApi are not caught here and end the process.
        /// </summary>
        private static int Main(string[] args)
        {
            // A folder and a values file are required, but the request list may be empty; each
            // plug-in is then still handed its Path and Base.
            if (args.Length >= 3 && args[0] == "plugins")
            {
                return RunPlugins(args[1], args[2], args.Skip(3).ToArray());
            }
            if (args.Length >= 2 && args[0] == "ifapi")
            {
                return RunIfApi(args[1], args.Skip(2).ToArray());
            }
            Console.Error.WriteLine("usage: PluginHost plugins <plug-in folder> <base values file> <request>...");
            Console.Error.WriteLine("         request: Name | Description | PluginName | View | IsSupported:<element>=<value>");
            Console.Error.WriteLine("       PluginHost ifapi <DLF0S001.dll> <call> <arguments>... [<call> <arguments>...]");
            return 2;
        }

        /// <summary>
        /// Finds the IPlugin exports of the folder through MEF, hands each its folder and the host's
        /// IBase, then sends the requests and prints each answer.
        /// </summary>
        private static int RunPlugins(string folder, string valuesFile, string[] requests)
        {
            // The absolute path is what plug-ins receive as "Path", so it does not depend on the
            // working directory.
            folder = Path.GetFullPath(folder);
            // The catalog is built only from the types LoadableTypes yields. GetExportedValues
            // then creates one instance per IPlugin export.
            var container = new CompositionContainer(new TypeCatalog(LoadableTypes(folder)));
            var plugins = container.GetExportedValues<IPlugin>().ToList();
            var hostBase = new HostBase(valuesFile);
            // For every plug-in the order is Path first, then Base, then the requests, so a
            // request can rely on both having been set. Each SetObjectsToPlugin result prints as
            // True or False.
            foreach (IPlugin plugin in plugins)
            {
                Console.WriteLine("[" + plugin.GetType().FullName + "]");
                Console.WriteLine("Path -> " + plugin.SetObjectsToPlugin("Path", new List<object> { folder }));
                Console.WriteLine("Base -> " + plugin.SetObjectsToPlugin("Base", new List<object> { hostBase }));
                foreach (string request in requests)
                {
                    Console.WriteLine(request + " -> " + Ask(plugin, request));
                }
            }
            return plugins.Count == 0 ? 1 : 0;
        }

        /// <summary>
        /// The exported types of the folder's assemblies that load. The hub takes the whole folder;
        /// under Mono, which has no WPF, the types that derive from WPF's don't load and are left
        /// out.
        /// </summary>
        private static IEnumerable<Type> LoadableTypes(string folder)
        {
            // Only *.dll files directly in the folder are read; subfolders are not searched.
            foreach (string file in Directory.GetFiles(folder, "*.dll"))
            {
                Type[] types;
                try
                {
                    Assembly assembly = Assembly.LoadFrom(file);
                    // Only an assembly built against the host's contract can export an IPlugin.
                    if (!assembly.GetReferencedAssemblies().Any(name => name.Name == "DLDPHIF"))
                    {
                        continue;
                    }
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    types = ex.Types;
                }
                catch (BadImageFormatException)
                {
                    continue;
                }
                foreach (Type type in types.Where(t => t != null && IsExport(t)))
                {
                    yield return type;
                }
            }
        }

        /// <summary>
        /// Only an [Export] placed on the type itself counts (inherit is false). Reading attributes
        /// can throw TypeLoadException when an attribute's type can't be resolved, and such a type
        /// is treated as not exported.
        /// </summary>
        private static bool IsExport(Type type)
        {
            try
            {
                return type.IsDefined(typeof(ExportAttribute), false);
            }
            catch (TypeLoadException)
            {
                return false;
            }
        }

        /// <summary>
        /// The returned string is the answer, or the exception text if the plug-in throws, so one
        /// failing request doesn't stop the rest. For example, "IsSupported:Format=pdf" sends
        /// &lt;get&gt;&lt;request&gt;IsSupported&lt;/request&gt;&lt;Format&gt;pdf&lt;/Format&gt;&lt;/get&gt;.
        /// Splitting into at most two parts keeps later '=' in the value: "a=b=c" gives element a,
        /// value b=c. With no '=', element[1] throws IndexOutOfRangeException, which is printed.
        /// </summary>
        private static string Ask(IPlugin plugin, string request)
        {
            try
            {
                if (request.StartsWith("IsSupported:"))
                {
                    string[] element = request.Substring("IsSupported:".Length).Split(new[] { '=' }, 2);
                    var xml = new XElement("get", new XElement("request", "IsSupported"), new XElement(element[0], element[1]));
                    return plugin.GetXMLFromPlugin(xml.ToString(SaveOptions.DisableFormatting));
                }
                if (request == "View" && IsMono)
                {
                    return "(not asked: the view is a WPF control, and WPF can't run here)";
                }
                List<object> answer = plugin.GetObjectsFromPlugin(request);
                // Items are joined by their ToString, and a null item becomes an empty string in
                // the join.
                return answer == null ? "(null)" : string.Join(", ", answer);
            }
            catch (Exception ex)
            {
                return "(" + ex.GetType().Name + ": " + ex.Message + ")";
            }
        }

        /// <summary>
        /// Loads the library as the hub does, creates its IF.IFApi class and runs the calls in order,
        /// in one process (SiGetVerify answers what SiGetSwInfo kept).
        /// </summary>
        private static int RunIfApi(string dllPath, string[] calls)
        {
            // First throws InvalidOperationException when the assembly has no concrete IF.IFApi
            // type, and CreateInstance needs a public parameterless constructor.
            Assembly assembly = Assembly.LoadFrom(Path.GetFullPath(dllPath));
            Type apiType = assembly.GetTypes().First(t => typeof(IF.IFApi).IsAssignableFrom(t) && !t.IsAbstract);
            var api = (IF.IFApi)Activator.CreateInstance(apiType);
            // Call dequeues its own arguments from this same queue, so the next Dequeue here
            // yields the next call name. For example, "SiLaunchSw X SiGetVerify Y" runs
            // SiLaunchSw(X) and then SiGetVerify(Y). Too few arguments make Dequeue throw
            // InvalidOperationException.
            var queue = new Queue<string>(calls);
            while (queue.Count > 0)
            {
                string call = queue.Dequeue();
                Console.WriteLine(call + " -> " + Call(api, call, queue));
            }
            return 0;
        }

        private static string Call(IF.IFApi api, string call, Queue<string> args)
        {
            // These are the ref inputs: the command buffer for SiGetLaunchCommand starts empty
            // with size 1024, and rc starts at 0. All of them are printed after the call.
            int rc = 0;
            int size = 1024;
            string text = string.Empty;
            switch (call)
            {
                case "SiGetSwList":
                    // C# evaluates arguments left to right, so the three Dequeues take the
                    // arguments in command-line order. The first argument goes in by ref, and
                    // whatever text holds afterwards is also read as a file path whose contents
                    // are printed if it exists.
                    text = args.Dequeue();
                    return api.SiGetSwList(ref text, args.Dequeue(), args.Dequeue()) + Contents(text);
                case "SiCheckSw":
                    return api.SiCheckSw(args.Dequeue(), args.Dequeue(), args.Dequeue()).ToString();
                case "SiGetLaunchCommand":
                    return api.SiGetLaunchCommand(args.Dequeue(), ref text, ref size) + " command=" + text + " size=" + size;
                case "SiLaunchSw":
                    return api.SiLaunchSw(args.Dequeue()).ToString();
                case "SiGetSwInfo":
                    // The output file is kept in a local so that Contents can print it after the
                    // call.
                    string swId = args.Dequeue(), serverFile = args.Dequeue(), outFile = args.Dequeue();
                    return api.SiGetSwInfo(swId, serverFile, outFile, ref rc) + " rc=" + rc + Contents(outFile);
                case "SiSwUpdate":
                    return api.SiSwUpdate(args.Dequeue(), args.Dequeue(), ref rc) + " rc=" + rc;
                case "SiGetVerify":
                    IF.ModuleSw module = api.SiGetVerify(args.Dequeue());
                    return module == null ? "(null)" : "verify=" + module.verify + " extract=" + module.ExtractType + " " + module.ExtractPar
                        + " exec=" + module.ExecDir + "/" + module.ExecCom + " " + module.ExecPar + " log=" + module.ExecLog;
                case "SiSetVerify":
                    // Only moduleID, verify and ExecCom come from the arguments; every other
                    // ModuleSw field keeps its default.
                    return api.SiSetVerify(new IF.ModuleSw { moduleID = args.Dequeue(), verify = args.Dequeue(), ExecCom = args.Dequeue() }).ToString();
                default:
                    // Nothing catches this, so an unknown call name ends the whole run.
                    throw new ArgumentException("unknown call " + call);
            }
        }

        /// <summary>
        /// Gives a newline plus the whole file so the output starts on its own line, or an empty
        /// string when the file does not exist.
        /// </summary>
        private static string Contents(string file)
        {
            return File.Exists(file) ? Environment.NewLine + File.ReadAllText(file) : string.Empty;
        }
    }

    /// <summary>
    /// The host's side of the contract: answers a plug-in's keys and XML requests from a file of
    /// key=value lines.
    /// </summary>
    internal class HostBase : IBase
    {
        private readonly Dictionary<string, string> _values;

        public HostBase(string valuesFile)
        {
            // Lines without '=', and lines whose first non-blank character is '#', are skipped.
            // Each line splits at its first '=' and both sides are trimmed: "Width = 12.5" gives
            // key Width, value 12.5. ToDictionary throws ArgumentException if a key repeats.
            _values = File.ReadAllLines(valuesFile)
                .Where(line => line.Contains("=") && !line.TrimStart().StartsWith("#"))
                .Select(line => line.Split(new[] { '=' }, 2))
                .ToDictionary(pair => pair[0].Trim(), pair => pair[1].Trim());
        }

        /// <summary>
        /// MainWindow gives a one-item list holding null, a key missing from the file gives an
        /// empty list, Width is parsed as an invariant-culture double ("12.5" becomes 12.5; "12,5"
        /// throws FormatException), CancelPJL goes through bool.Parse, and any other key comes back
        /// as its string.
        /// </summary>
        public List<object> GetObjectsFromBase(string key)
        {
            if (key == "MainWindow")
            {
                Console.WriteLine("  (the plug-in asked for MainWindow: a WPF window, which can't be made here)");
                return new List<object> { null };
            }
            string value;
            if (!_values.TryGetValue(key, out value))
            {
                return new List<object>();
            }
            if (key == "Width")
            {
                return new List<object> { double.Parse(value, System.Globalization.CultureInfo.InvariantCulture) };
            }
            if (key == "CancelPJL")
            {
                return new List<object> { bool.Parse(value) };
            }
            return new List<object> { value };
        }

        /// <summary>
        /// Answers &lt;get&gt;&lt;request&gt;X&lt;/request&gt;…&lt;/get&gt; with &lt;X&gt;value&lt;/X&gt;.
        /// </summary>
        public string GetXMLFromBase(string request)
        {
            // A request without a <request> element throws NullReferenceException here. A key that
            // is not a valid XML name makes the XElement below throw, and a key missing from the
            // file is answered with an empty element.
            string key = XElement.Parse(request).Element("request").Value;
            string value;
            _values.TryGetValue(key, out value);
            return new XElement(key, value ?? string.Empty).ToString();
        }

        public bool SetObjectsToBase(string request, List<object> objectData)
        {
            // Every set is refused and nothing is stored.
            return false;
        }
    }
}
