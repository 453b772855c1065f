/*
 * Appends the directory given as the first argument to the machine-wide PATH, unless an entry
 * already matches it, and reports the outcome as exit code 0, -1, -2 or -3. The duplicate check
 * uses the expanded machine PATH. The new value is then written twice: once through the
 * environment API, then to the registry as an expandable string built from the raw value.
 */
using System;
using Microsoft.Win32;

namespace PathUpdate
{
    class PathUpdate
    {
        static int Main(string[] args)
        {
            // check args
            if (args.Length == 0)
            {
                Console.WriteLine("Missing parameter.");
                Console.WriteLine("Call PathUpdate <somepath>");
                return -1;
            }
            string toInstall = args[0];

            // check if already in path
            string path = System.Environment.GetEnvironmentVariable("PATH", System.EnvironmentVariableTarget.Machine);
            // Entries are trimmed and compared case-insensitively, so " C:\Tools " matches
            // "c:\tools", while "C:\Tools\" does not.
            if (Array.Exists(path.Split(';'), entry => string.Equals(entry.Trim(), toInstall.Trim(), StringComparison.OrdinalIgnoreCase)))
            {
                Console.WriteLine(toInstall + " is already in PATH");
                return -2;
            }

            // update path
            string newPath = path + ";" + toInstall;
            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"System\CurrentControlSet\Control\Session Manager\Environment");
            // Reading with DoNotExpandEnvironmentNames keeps references such as %SystemRoot%
            // unexpanded in the stored value.
            string storedPath = key.GetValue("PATH", null, RegistryValueOptions.DoNotExpandEnvironmentNames) + ";" + toInstall;
            try
            {
                System.Environment.SetEnvironmentVariable("PATH", newPath, System.EnvironmentVariableTarget.Machine);
                // announced above; store it again unexpanded
                Registry.SetValue(key.Name, "PATH", storedPath, RegistryValueKind.ExpandString);
                Console.WriteLine("PATH updated");
                return 0;
            }
            catch (System.Security.SecurityException exc)
            {
                Console.WriteLine("Security error: " + exc.Message);
                return -3;
            }
        }
    }
}
