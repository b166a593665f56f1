namespace CodeBits
{
    using Dorvodor.Rp1210Api;
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// An INI file read through <see cref="IRp1210FileSupport"/>: ini[section][key]. Sections and
    /// keys are matched without regard to case. A missing file gives no sections; looking up a
    /// section or key that is not there throws <see cref="KeyNotFoundException"/>. Values set are
    /// kept in memory only.
    /// </summary>
    public class IniFile
    {
        private readonly Dictionary<string, IDictionary<string, string>> sections =
            new Dictionary<string, IDictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        public IniFile(string path, IRp1210FileSupport fileSupport)
        {
            if (!fileSupport.FileExists(path))
            {
                return;
            }

            using (var reader = new StreamReader(fileSupport.OpenRead(path)))
            {
                IDictionary<string, string> section = null;
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length == 0 || line[0] == ';' || line[0] == '#')
                    {
                        continue;
                    }

                    if (line[0] == '[' && line[line.Length - 1] == ']')
                    {
                        var name = line.Substring(1, line.Length - 2).Trim();
                        if (!sections.TryGetValue(name, out section))
                        {
                            section = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                            sections.Add(name, section);
                        }

                        continue;
                    }

                    var equals = line.IndexOf('=');
                    if (section == null || equals <= 0)
                    {
                        continue;
                    }

                    section[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
                }
            }
        }

        public IDictionary<string, string> this[string section]
        {
            get
            {
                return sections[section];
            }
        }
    }
}
