// Stand-in for the CAD host: the session's key-in line. A key-in of a loaded add-in's key-in table runs
// that add-in's handler; any other key-in is a host command, which this stand-in only reports.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Bentley.MstnPlatformNET
{
    public sealed class Session
    {
        private readonly Dictionary<string, MethodInfo> m_KeyinHandlers = new Dictionary<string, MethodInfo>();

        private Session() { }

        public static Session Instance { get; } = new Session();

        /// <summary>
        /// Reads the add-in's key-in table, an embedded resource named KeyinTable.txt whose lines are
        /// "KEY-IN | Namespace.Class.Method"; blank lines and lines starting with # are skipped.
        /// </summary>
        internal void LoadKeyinTable(Assembly addInAssembly)
        {
            using (Stream stream = addInAssembly.GetManifestResourceStream("KeyinTable.txt"))
            using (StreamReader reader = new StreamReader(stream))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string[] fields = line.Split('|');
                    if (line.Trim() == "" || line.TrimStart().StartsWith("#") || fields.Length != 2) { continue; }

                    string handler = fields[1].Trim();
                    int dot = handler.LastIndexOf('.');
                    Type type = addInAssembly.GetType(handler.Substring(0, dot), true);
                    m_KeyinHandlers[Normalize(fields[0])] = type.GetMethod(handler.Substring(dot + 1), BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static, null, new[] { typeof(string) }, null)
                        ?? throw new MissingMethodException(handler);
                }
            }
        }

        /// <summary>
        /// Runs a key-in. The longest table entry that starts the line, word by word and ignoring
        /// case, gets the rest of the line as its argument.
        /// </summary>
        public void Keyin(string keyin)
        {
            string[] words = (keyin ?? "").Split(new char[0], StringSplitOptions.RemoveEmptyEntries);
            string line = Normalize(keyin);
            string match = m_KeyinHandlers.Keys
                .Where(k => line == k || line.StartsWith(k + " "))
                .OrderByDescending(k => k.Length)
                .FirstOrDefault();

            if (match == null)
            {
                Console.WriteLine("Host key-in received: " + keyin);
                return;
            }

            string unparsed = string.Join(" ", words.Skip(match.Split(' ').Length));
            m_KeyinHandlers[match].Invoke(null, new object[] { unparsed });
        }

        private static string Normalize(string keyin)
        {
            return string.Join(" ", (keyin ?? "").Split(new char[0], StringSplitOptions.RemoveEmptyEntries)).ToUpperInvariant();
        }
    }
}
