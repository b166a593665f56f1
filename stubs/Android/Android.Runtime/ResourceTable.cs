// Stand-in machinery: maps the apps' Resource.* constants (found by reflection) to names and finds the
// resource files copied beside the app (<base dir>/<assembly name>/Resources, Assets, AndroidManifest.xml).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Android.Runtime
{
    public static class ResourceTable
    {
        static readonly Dictionary<Assembly, Dictionary<string, Dictionary<int, string>>> byAssembly = new Dictionary<Assembly, Dictionary<string, Dictionary<int, string>>>();
        static readonly Dictionary<string, int> generatedIds = new Dictionary<string, int>();
        static int nextGenerated = 0x7f7f0000;
        static readonly Dictionary<string, XDocument> xmlCache = new Dictionary<string, XDocument>();

        static Dictionary<string, Dictionary<int, string>> Table(Assembly asm)
        {
            lock (byAssembly)
            {
                if (byAssembly.TryGetValue(asm, out var t)) return t;
                t = new Dictionary<string, Dictionary<int, string>>(StringComparer.OrdinalIgnoreCase);
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                foreach (var res in types.Where(x => x.Name == "Resource" && x.DeclaringType == null))
                    foreach (var kind in res.GetNestedTypes())
                    {
                        if (!t.TryGetValue(kind.Name, out var map)) t[kind.Name] = map = new Dictionary<int, string>();
                        foreach (var f in kind.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                        {
                            var v = (int)f.GetValue(null);
                            if (!map.ContainsKey(v)) map[v] = f.Name;
                        }
                    }
                byAssembly[asm] = t;
                return t;
            }
        }

        /// <summary>Assemblies searched for Resource classes: the app's first, then every loaded one.</summary>
        public static IEnumerable<Assembly> Assemblies(Assembly preferred = null)
        {
            var list = new List<Assembly>();
            if (preferred != null) list.Add(preferred);
            if (ActivityThread.AppAssembly != null && !list.Contains(ActivityThread.AppAssembly)) list.Add(ActivityThread.AppAssembly);
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
                if (!a.IsDynamic && !list.Contains(a) && a.GetReferencedAssemblies().Any(r => r.Name == "Mono.Android")) list.Add(a);
            list.Add(typeof(ResourceTable).Assembly);
            return list;
        }

        public static string GetName(string kind, int id, Assembly preferred = null)
        {
            foreach (var a in Assemblies(preferred))
                if (Table(a).TryGetValue(kind, out var map) && map.TryGetValue(id, out var name)) return name;
            lock (generatedIds) foreach (var kv in generatedIds) if (kv.Value == id && kv.Key.StartsWith(kind + "/")) return kv.Key.Substring(kind.Length + 1);
            return null;
        }

        /// <summary>Id of a resource name, e.g. ("Id", "btnOk"); unknown names get a fresh id.</summary>
        public static int GetId(string kind, string name, Assembly preferred = null, bool create = true)
        {
            foreach (var a in Assemblies(preferred))
                if (Table(a).TryGetValue(kind, out var map))
                {
                    foreach (var kv in map) if (kv.Value == name) return kv.Key;
                    var field = name.Replace('.', '_');
                    foreach (var kv in map) if (kv.Value == field) return kv.Key;
                    foreach (var kv in map) if (string.Equals(kv.Value, field, StringComparison.OrdinalIgnoreCase)) return kv.Key;
                }
            if (!create) { lock (generatedIds) return generatedIds.TryGetValue(kind + "/" + name, out var known) ? known : 0; }
            lock (generatedIds)
            {
                // An unknown name gets a new id and keeps it on later calls, unlike Android's
                // getIdentifier, which gives 0 for a name it does not know.
                if (!generatedIds.TryGetValue(kind + "/" + name, out var id)) generatedIds[kind + "/" + name] = id = nextGenerated++;
                return id;
            }
        }

        /// <summary>Folders holding apps' files (<base>/<assembly>/), the preferred assembly's first.</summary>
        public static IEnumerable<string> Roots(Assembly preferred = null)
        {
            var baseDir = AppContext.BaseDirectory;
            var seen = new HashSet<string>();
            foreach (var a in Assemblies(preferred))
            {
                var d = Path.Combine(baseDir, a.GetName().Name);
                if (Directory.Exists(d) && seen.Add(d)) yield return d;
            }
            if (Directory.Exists(baseDir))
                foreach (var d in Directory.GetDirectories(baseDir))
                    if ((Directory.Exists(Path.Combine(d, "Resources")) || Directory.Exists(Path.Combine(d, "Assets"))) && seen.Add(d)) yield return d;
        }

        /// <summary>Finds Resources/<folder>*/<name>.* (e.g. ("layout", "main")), case-insensitively.</summary>
        public static string FindFile(string folder, string name, Assembly preferred = null)
        {
            foreach (var root in Roots(preferred))
            {
                var res = Path.Combine(root, "Resources");
                if (!Directory.Exists(res)) continue;
                // Folders are tried shortest name first, so layout wins over layout-land; the
                // device's configuration is never matched, unlike Android, which picks the folder
                // whose qualifiers best fit it.
                foreach (var dir in Directory.GetDirectories(res).OrderBy(d => d.Length))
                {
                    var dn = Path.GetFileName(dir);
                    if (!dn.Equals(folder, StringComparison.OrdinalIgnoreCase) && !dn.StartsWith(folder + "-", StringComparison.OrdinalIgnoreCase)) continue;
                    foreach (var f in Directory.GetFiles(dir))
                        if (Path.GetFileNameWithoutExtension(f).Equals(name, StringComparison.OrdinalIgnoreCase)) return f;
                }
            }
            return null;
        }

        public static string FindAsset(string path, Assembly preferred = null)
        {
            foreach (var root in Roots(preferred))
            {
                var f = Path.Combine(root, "Assets", path);
                if (File.Exists(f) || Directory.Exists(f)) return f;
            }
            return null;
        }

        public static XDocument LoadXml(string file)
        {
            lock (xmlCache)
            {
                if (!xmlCache.TryGetValue(file, out var doc)) xmlCache[file] = doc = XDocument.Load(file);
                return doc;
            }
        }

        /// <summary>Finds a value element (string, string-array, color, dimen, integer, bool …) in Resources/values*/*.xml.</summary>
        public static XElement FindValue(string[] tags, string name, Assembly preferred = null)
        {
            foreach (var root in Roots(preferred))
            {
                var res = Path.Combine(root, "Resources");
                if (!Directory.Exists(res)) continue;
                // Same shortest-first order: the plain values folder wins over values-fr or
                // values-night whatever the locale or night mode, unlike Android, which picks by
                // configuration.
                foreach (var dir in Directory.GetDirectories(res, "values*").OrderBy(d => d.Length))
                    foreach (var f in Directory.GetFiles(dir, "*.xml"))
                    {
                        var el = LoadXml(f).Root?.Elements().FirstOrDefault(e => (tags.Contains(e.Name.LocalName) || (e.Name.LocalName == "item" && tags.Contains((string)e.Attribute("type")))) && (string)e.Attribute("name") == name);
                        if (el != null) return el;
                    }
            }
            return null;
        }

        /// <summary>Resolves "@string/x", "@color/x" etc. to its text; other values come back as they are.</summary>
        public static string Resolve(string value, Assembly preferred = null)
        {
            if (value == null || !value.StartsWith("@") || !value.Contains("/")) return value;
            var kind = value.Substring(1, value.IndexOf('/') - 1);
            if (kind.Contains(":")) kind = kind.Substring(kind.IndexOf(':') + 1);
            var name = value.Substring(value.IndexOf('/') + 1);
            var tags = kind == "array" ? new[] { "string-array", "array", "integer-array" } : new[] { kind };
            var el = FindValue(tags, name, preferred);
            if (el == null) return value;
            return Resolve(Unescape(el.Value), preferred);
        }

        public static string Unescape(string s)
        {
            if (s == null) return null;
            s = s.Trim();
            if (s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"') s = s.Substring(1, s.Length - 2);
            return s.Replace("\\n", "\n").Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\t", "\t");
        }
    }
}
