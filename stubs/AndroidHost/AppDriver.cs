// Stand-in for the device and its user: starts an Android app of this repo on the Mono.Android stand-in and drives
// its screens (show, show <id>, tap/type/check/select/menu/alert/link/pull/back/wait). Used by the start command and
// by the apps' tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace AndroidHost
{
    public class AppDriver
    {
        AppDriver(Assembly app) { App = app; }

        public Assembly App { get; }
        public Activity Current => ActivityThread.Current;
        public Dialog Dialog => ActivityThread.CurrentDialog;
        public IReadOnlyList<string> Toasts => ActivityThread.Toasts;
        public IReadOnlyList<Intent> SentIntents => ActivityThread.SentIntents;
        public bool IsClosed => ActivityThread.Current == null;
        /// <summary>What the app printed through the host (toasts, dialogs, intents to other apps).</summary>
        public IReadOnlyList<string> Output => ActivityThread.Output;

        /// <summary>Starts the app of a part folder (e.g. "006_Zalrorex") or an assembly name; storage goes under storageRoot.</summary>
        public static AppDriver Start(string partOrAssembly, string storageRoot = null, Android.Net.Uri data = null)
        {
            var asm = LoadApp(partOrAssembly);
            return Start(asm, storageRoot, data);
        }

        /// <summary>Starts the app; with data, as a VIEW link to it opens it (the activity whose intent filter names the link's host).</summary>
        public static AppDriver Start(Assembly app, string storageRoot = null, Android.Net.Uri data = null)
        {
            ActivityThread.Reset();
            SystemServices.Clear();
            PopupMenu.Showing?.Dismiss();
            PopupWindow.Showing?.Dismiss();
            if (storageRoot != null) Android.OS.Environment.StorageRoot = storageRoot;
            // the app's private folder (the Personal folder, $HOME/Documents here) lies under the device storage
            var home = Path.Combine(Android.OS.Environment.StorageRoot, "home");
            Directory.CreateDirectory(Path.Combine(home, "Documents"));
            Directory.CreateDirectory(Path.Combine(home, ".local", "share")); // LocalApplicationData
            System.Environment.SetEnvironmentVariable("HOME", home);
            ActivityThread.UiThread = System.Threading.Thread.CurrentThread;
            System.Threading.SynchronizationContext.SetSynchronizationContext(new UiSynchronizationContext());
            ActivityThread.AppAssembly = app;
            LoadReferences(app, new HashSet<string>());
            var d = new AppDriver(app);
            var types = AppTypes(app);
            var appType = types.FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && t.GetCustomAttribute<ApplicationAttribute>() != null)
                ?? types.FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && !t.IsAbstract && t.Assembly == app);
            var application = appType != null ? (Application)Java.Lang.Object.CreateInstance(appType) : new Application();
            ActivityThread.Application = application;
            if (appType != null) application.OnCreate();
            var main = types.FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                ?? throw new InvalidOperationException("No [Activity(MainLauncher = true)] in " + app.GetName().Name);
            var link = data == null ? null : types.FirstOrDefault(t => t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(Intent.ActionView) && f.DataHost == data.Host));
            ActivityThread.Launch(link != null ? new Intent(Intent.ActionView, data) { ComponentType = link }
                : new Intent(Intent.ActionMain) { ComponentType = main }.AddCategory(Intent.CategoryLauncher), null);
            d.Pump();
            return d;
        }

        static List<Type> AppTypes(Assembly app)
        {
            var list = new List<Type>();
            foreach (var a in new[] { app }.Concat(ResourceTable.Assemblies(app).Where(x => x != app && x != typeof(Activity).Assembly)))
            {
                try { list.AddRange(a.GetTypes()); } catch (ReflectionTypeLoadException e) { list.AddRange(e.Types.Where(t => t != null)); }
            }
            return list;
        }

        static void LoadReferences(Assembly a, HashSet<string> seen)
        {
            foreach (var r in a.GetReferencedAssemblies())
            {
                if (!seen.Add(r.Name) || r.Name.StartsWith("System") || r.Name.StartsWith("Microsoft")) continue;
                try { LoadReferences(Assembly.Load(r), seen); } catch (Exception) { }
            }
        }

        /// <summary>Finds the app assembly for a part folder: the csproj's AssemblyName (or file name), else the folder name without its number.</summary>
        public static Assembly LoadApp(string arg)
        {
            var names = new List<string>();
            var dir = FindPartFolder(arg);
            if (dir != null)
                foreach (var proj in Directory.GetFiles(dir, "*.csproj"))
                {
                    var text = File.ReadAllText(proj);
                    var m = System.Text.RegularExpressions.Regex.Match(text, "<AssemblyName>([^<]+)</AssemblyName>");
                    names.Add(m.Success ? m.Groups[1].Value : Path.GetFileNameWithoutExtension(proj));
                }
            var bare = Path.GetFileName(arg.TrimEnd('/', '\\'));
            names.Add(System.Text.RegularExpressions.Regex.Replace(bare, @"^\d+_", ""));
            names.Add(bare);
            foreach (var n in names.Distinct())
            {
                try { return Assembly.Load(new AssemblyName(n)); } catch (Exception) { }
                var file = Path.Combine(AppContext.BaseDirectory, n + ".dll");
                if (File.Exists(file)) return Assembly.LoadFrom(file);
                var hit = Directory.GetFiles(AppContext.BaseDirectory, "*.dll").FirstOrDefault(f => Path.GetFileNameWithoutExtension(f).Equals(n, StringComparison.OrdinalIgnoreCase));
                if (hit != null) return Assembly.LoadFrom(hit);
            }
            throw new FileNotFoundException("No app assembly for '" + arg + "' (tried " + string.Join(", ", names.Distinct()) + "); is its project referenced by stubs/AndroidHost?");
        }

        static string FindPartFolder(string arg)
        {
            if (Directory.Exists(arg)) return arg;
            for (var d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, arg))) return Path.Combine(d.FullName, arg);
            for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, arg))) return Path.Combine(d.FullName, arg);
            return null;
        }

        // ---- running the UI queue ----

        /// <summary>Runs what the UI queue holds and waits for background tasks (AsyncTask) to come back.</summary>
        public void Pump(int timeoutMillis = 20000) => ActivityThread.Pump(timeoutMillis);
        /// <summary>Lets time pass (delayed posts fall due) while running the UI queue.</summary>
        public void Wait(int millis) { ActivityThread.Wait(millis); Pump(); }
        /// <summary>Runs the UI queue until the condition holds (or the timeout passes); returns whether it holds.</summary>
        public bool WaitFor(Func<bool> condition, int timeoutMillis = 10000)
        {
            var end = DateTime.UtcNow.AddMilliseconds(timeoutMillis);
            while (!condition())
            {
                if (DateTime.UtcNow > end) return false;
                if (!ActivityThread.RunDue()) System.Threading.Thread.Sleep(5);
            }
            return true;
        }

        // ---- finding views ----

        public int IdOf(string name)
        {
            if (name.StartsWith("android:")) name = name.Substring(8);
            int id = ResourceTable.GetId("Id", name, App, false);
            var exact = typeof(Android.Resource.Id).GetField(name);
            if (exact != null && NameOf(id) != name) id = (int)exact.GetValue(null);
            if (id == 0)
            {
                var f = typeof(Android.Resource.Id).GetFields().FirstOrDefault(x => x.Name.Equals(name.Replace("_", ""), StringComparison.OrdinalIgnoreCase));
                if (f != null) id = (int)f.GetValue(null);
            }
            return id;
        }

        public string NameOf(int id) => id == -1 || id == 0 ? null : ResourceTable.GetName("Id", id, App);

        /// <summary>The view with this id name on the shown dialog, popup or the current screen (null when there is none);
        /// a name that is no id finds a shown view by its shown text, else by its type name; "name#n" is the n-th (from 0) of them.</summary>
        public View Find(string idName) => Find(idName, new[] { Dialog?.ContentRoot, PopupWindow.Showing?.ContentView, Current?.ContentRoot }.SelectMany(AllViews));

        /// <summary>A view and the shown views in it as show prints them, with each text's colour and each picture's size.</summary>
        string Looks(View v) => string.Concat(AllViews(v).Where(x => x.IsShown).Select(x => (NameOf(x.Id) ?? "-") + " " + x.GetType().Name + (Describe(x) is string text ? " " + text : "")
            + (x is TextView tv ? " color #" + (tv.CurrentTextColor & 0xFFFFFF).ToString("x6") : "") + (x is ImageView iv && iv.ImageBitmap != null ? " picture " + iv.ImageBitmap.Width + "x" + iv.ImageBitmap.Height : "") + "\n"));

        // what a user's command reaches: the shown dialog, else the shown popup, else the current screen less what its front views cover
        View Reachable(string idName) => Find(idName, Seen(Dialog != null ? Dialog.ContentRoot : PopupWindow.Showing != null ? PopupWindow.Showing.ContentView : Current?.ContentRoot));

        View Find(string idName, IEnumerable<View> views)
        {
            int n = 0, hash = idName.LastIndexOf('#');
            if (hash > 0 && int.TryParse(idName.Substring(hash + 1), out n)) idName = idName.Substring(0, hash);
            int id = IdOf(idName);
            var all = views.ToList();
            Func<View, bool> match = id != 0 ? v => v.Id == id : v => v.IsShown && (v as TextView)?.Text == idName;
            return all.Where(match).Skip(n).FirstOrDefault()
                ?? (id != 0 ? null : all.Where(v => v.IsShown && v.GetType().Name == idName).Skip(n).FirstOrDefault());
        }

        // the views the user sees: in a (plain) FrameLayout, a child that fills it and shows something covers the ones before it;
        // of those children, the one holding the screen (fragment) put up last is in front, else the last one; of a pager's pages, the current one
        static IEnumerable<View> Seen(View v)
        {
            if (v == null) yield break;
            yield return v;
            if (!(v is ViewGroup g)) yield break;
            var children = g.Children.ToList();
            int front = g.GetType() != typeof(FrameLayout) ? -1 : Enumerable.Range(0, children.Count)
                .Where(i => children[i].LayoutParameters?.Width == ViewGroup.LayoutParams.MatchParent && children[i].LayoutParameters.Height == ViewGroup.LayoutParams.MatchParent && Shows(children[i]))
                .OrderBy(i => WhenPutUp(children[i])).ThenBy(i => i).DefaultIfEmpty(-1).Last();
            foreach (var c in children.Skip(Math.Max(front, 0)).Where(c => !(g is Android.Support.V4.View.ViewPager p) || p.ShowsPage(c))) foreach (var x in Seen(c)) yield return x;
        }

        static long WhenPutUp(View v) => Math.Max(ActivityThread.ShownOrder.TryGetValue(v, out var n) ? (long)n : 0,
            v is ViewGroup g ? g.Children.Where(c => c.Visibility == ViewStates.Visible).Select(WhenPutUp).DefaultIfEmpty(0).Max() : 0);

        static bool Shows(View v) => v.Visibility == ViewStates.Visible && (!(v is ViewGroup g) || g is AdapterView || g.Children.Any(Shows));

        public T Find<T>(string idName) where T : View => (T)(Find(idName) ?? throw new InvalidOperationException("no view '" + idName + "' on the screen"));

        View Usable(string idName, bool mustBeEnabled = true)
        {
            var v = Reachable(idName) ?? throw new InvalidOperationException(Find(idName) != null ? "'" + idName + "' is covered" : "no view '" + idName + "' on the screen");
            if (!v.IsShown) throw new InvalidOperationException("'" + idName + "' is hidden");
            if (mustBeEnabled && !v.Enabled) throw new InvalidOperationException("'" + idName + "' is disabled");
            return v;
        }

        // ---- commands ----

        /// <summary>A tap: a view (see Find), or on the shown dialog a button ("positive", "negative", "neutral" or its text).
        /// The view's click, else its touch handling; with neither, the view holding it takes the tap (a list's row).
        /// With no dialog shown, the touch passes the activity's DispatchTouchEvent first, as on a device.</summary>
        public void Tap(string idName)
        {
            if (Dialog is AlertDialog ad && TapDialogButton(ad, idName)) { Pump(); return; }
            if (Dialog == null) Current?.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, 0, 0));
            for (var v = Usable(idName); ; v = v.Parent as View)
            {
                if (v == null) { Console.Error.WriteLine("W/Host: '" + idName + "' has no click handler"); break; }
                if (v.Parent is AdapterView av && !(v is AdapterView) && av.GetPositionForView(v) is int pos && pos >= 0) { av.ClickRow(pos); break; }
                if (TapView(v)) break;
            }
            Pump();
        }

        static bool TapView(View v)
        {
            if (v.PerformClick() || v is CompoundButton) return true;
            bool down = v.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, 0, 0));
            return v.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, 0, 0)) | down;
        }

        bool TapDialogButton(AlertDialog d, string name)
        {
            int[] which = { DialogInterface.ButtonPositive, DialogInterface.ButtonNegative, DialogInterface.ButtonNeutral };
            string[] names = { "positive", "negative", "neutral" };
            for (int i = 0; i < 3; i++)
                if (d.Spec.ButtonText[i] != null && (name.Equals(names[i], StringComparison.OrdinalIgnoreCase) || name.Equals(d.Spec.ButtonText[i], StringComparison.OrdinalIgnoreCase)))
                {
                    d.Click(which[i]);
                    return true;
                }
            return false;
        }

        /// <summary>Types text into a text field (replacing what it held), or the first text field a view holds; a time
        /// picker takes "HH:mm".</summary>
        public void Type(string idName, string text)
        {
            var v = Usable(idName);
            if (v is TimePicker tp)
            {
                var t = TimeSpan.Parse(text);
                tp.Hour = t.Hours; tp.Minute = t.Minutes;
                Pump();
                return;
            }
            if (!(v is TextView tv) && !((tv = AllViews(v).OfType<EditText>().FirstOrDefault()) != null)) throw new InvalidOperationException("'" + idName + "' is a " + v.GetType().Name + ", not a text field");
            tv.RequestFocus();
            tv.TypeText(text);
            Pump();
        }

        /// <summary>Toggles a check box / switch / radio button (as a tap on it does).</summary>
        public void Check(string idName)
        {
            var v = Usable(idName);
            if (v is CompoundButton cb) cb.PerformClick();
            else if (v is CheckedTextView ct) { ct.Toggle(); ct.PerformClick(); }
            else throw new InvalidOperationException("'" + idName + "' is a " + v.GetType().Name + ", not a checkable view");
            Pump();
        }

        /// <summary>Picks row <paramref name="position"/> of a list/spinner ("dialog" = the shown dialog's list), a tab, a
        /// pager's page (a swipe), a slider's or number picker's value, a map's marker n (a tap on it), or taps the n-th row of another container (a recycler view's row).</summary>
        public void Select(string idName, int position)
        {
            if (idName == "dialog")
            {
                if (!(Dialog is AlertDialog d)) throw new InvalidOperationException("no list dialog is shown");
                d.ClickItem(position);
                Pump();
                return;
            }
            var v = Usable(idName);
            void Has(int count) { if (position < 0 || position >= count) throw new InvalidOperationException("'" + idName + "' has " + count + " rows; no row " + position); }
            switch (v)
            {
                case AdapterView av: Has(av.Count); av.ClickRow(position); break;
                case TabHost th: Has(th.TabWidget.ChildCount); th.CurrentTab = position; break;
                case Google.Android.Material.Tabs.TabLayout tl: Has(tl.TabCount); tl.GetTabAt(position).Select(); break;
                case Android.Support.Design.Widget.TabLayout st: Has(st.TabCount); st.GetTabAt(position).Select(); break;
                case Android.Support.V4.View.ViewPager vp: Has(vp.Adapter?.Count ?? 0); vp.CurrentItem = position; break;
                case SeekBar sb: Has(sb.Max + 1); sb.SlideTo(position); break;
                case NumberPicker np:
                    if (position < np.MinValue || position > np.MaxValue) throw new InvalidOperationException("'" + idName + "' takes " + np.MinValue + ".." + np.MaxValue + "; not " + position);
                    np.SpinTo(position);
                    break;
                case Android.Gms.Maps.MapView map: Has(map.Map.Markers.Count); map.Map.ClickMarker(map.Map.Markers[position]); break;
                case ViewGroup g: Has(g.ChildCount); TapView(g.GetChildAt(position)); break;
                default: throw new InvalidOperationException("'" + idName + "' is a " + v.GetType().Name + ", not a list");
            }
            Pump();
        }

        /// <summary>Picks a menu item by id name ("home" = the toolbar's Up arrow): the shown popup menu, the options menu, then menus
        /// that views on the screen carry (navigation drawer, toolbar); refused while a dialog is shown.</summary>
        public void Menu(string idName)
        {
            var act = Current ?? throw new InvalidOperationException("no activity");
            // a shown dialog covers the screen's menus and toolbar, as it covers its views
            if (Dialog != null) throw new InvalidOperationException("menu '" + idName + "' is covered by the dialog");
            // the toolbar's Up arrow: its item id is Android.Resource.Id.Home
            if (idName == "home" || idName == "android:home") { act.SelectMenuItem(new MenuItemImpl(new MenuImpl(act), 0, Android.Resource.Id.Home, 0, null)); Pump(); return; }
            int id = IdOf(idName);
            Func<MenuItemImpl, bool> named = i => (i.ItemId == id && id != 0) || string.Equals(i.Title, idName, StringComparison.OrdinalIgnoreCase);
            var popup = PopupMenu.Showing?.HostMenu.AllItems().FirstOrDefault(named);
            if (popup != null) { PopupMenu.Showing.SelectHostMenuItem(popup); Pump(); return; }
            var item = act.OptionsMenu.AllItems().FirstOrDefault(named);
            if (item != null)
            {
                if (!item.IsVisible || !item.IsEnabled) throw new InvalidOperationException("menu item '" + idName + "' is " + (item.IsVisible ? "disabled" : "hidden"));
                act.SelectMenuItem(item);
                Pump();
                return;
            }
            foreach (var host in AllViews(act.ContentRoot).OfType<IMenuHost>())
            {
                var mi = host.HostMenu?.AllItems().FirstOrDefault(named);
                if (mi != null) { host.SelectHostMenuItem(mi); Pump(); return; }
            }
            throw new InvalidOperationException("no menu item '" + idName + "'");
        }

        /// <summary>What a web page's alert() shows: passed to the screen's WebView chrome client when there is one.</summary>
        public void Alert(string text)
        {
            var page = AlertHandler == null ? AllViews(Current?.ContentRoot).OfType<Android.Webkit.WebView>().FirstOrDefault() : null;
            if (page != null) { page.Alert(text); Pump(); return; }
            var handler = AlertHandler ?? throw new InvalidOperationException("no WebView page on the screen takes alert()");
            handler(this, text);
            Pump();
        }

        /// <summary>Pulls a swipe-refresh view down (its Refresh is raised).</summary>
        public void Pull(string idName)
        {
            if (!(Usable(idName) is AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout srl)) throw new InvalidOperationException("'" + idName + "' is not a swipe-refresh view");
            srl.PerformRefresh();
            Pump();
        }

        /// <summary>A tap on a link of a shown WebView page: the first shown page whose HTML holds href="url" goes there.</summary>
        public void Link(string url)
        {
            var page = AllViews(Current?.ContentRoot).OfType<Android.Webkit.WebView>().FirstOrDefault(w => w.IsShown && w.Data?.Contains("href=\"" + url + "\"") == true)
                ?? throw new InvalidOperationException("no shown WebView page links to '" + url + "'");
            page.Navigate(url);
            Pump();
        }

        /// <summary>Set by a WebView stand-in (or a test) to say what alert(text) does on the current page.</summary>
        public static Action<AppDriver, string> AlertHandler;

        /// <summary>The back key: closes the shown dialog, else goes back in the current activity.</summary>
        public void Back()
        {
            var d = Dialog;
            if (d != null) d.OnBackPressed();
            else Current?.OnBackPressed();
            Pump();
        }

        // ---- the screen ----

        static IEnumerable<View> AllViews(View v)
        {
            if (v == null) yield break;
            yield return v;
            if (v is ViewGroup g) foreach (var c in g.Children.ToList()) foreach (var x in AllViews(c)) yield return x;
        }

        /// <summary>A password field (input type variation password) shows a dot a character, as a device does.</summary>
        static string ShownText(EditText et) =>
            (et.InputType & (Android.Text.InputTypes)0xff0) == Android.Text.InputTypes.TextVariationPassword ? new string('\u2022', et.Text?.Length ?? 0) : et.Text;

        /// <summary>A field the app marks invalid with an error background (a red border on a device) shows its name.</summary>
        static string ErrorBorder(EditText et) =>
            et.Background?.ResourceName is string name && name.Contains("error") ? " [" + name + "]" : "";

        /// <summary>The screen as text: the activity, its views (id, type, text, state), menu, shown dialog.</summary>
        public string Show()
        {
            var sb = new StringBuilder();
            var act = Current;
            if (act == null) return "(no activity: the app is closed)\n";
            sb.Append("== ").Append(act.GetType().FullName);
            if (!string.IsNullOrEmpty(act.Title)) sb.Append(" \"").Append(act.Title).Append('"');
            sb.Append(" ==\n");
            if (act.ContentRoot != null) foreach (var c in act.ContentRoot.Children.ToList()) Dump(sb, c, 0);
            void Items(string label, IEnumerable<MenuItemImpl> items)
            {
                var shown = items?.Where(i => i.IsVisible).ToList();
                if (shown?.Count > 0) sb.Append(label).Append(string.Join(", ", shown.Select(i => (NameOf(i.ItemId) ?? "-") + " \"" + i.Title + "\""))).Append('\n');
            }
            Items("menu: ", act.OptionsMenu.AllItems());
            Items("popup menu: ", PopupMenu.Showing?.HostMenu.AllItems());
            if (PopupWindow.Showing?.ContentView != null) { sb.Append("-- popup --\n"); Dump(sb, PopupWindow.Showing.ContentView, 1); }
            var d = Dialog;
            if (d != null)
            {
                sb.Append("-- dialog: ").Append(d.Describe()).Append(" --\n");
                Dump(sb, d.ContentRoot, 1);
            }
            return sb.ToString();
        }

        void Dump(StringBuilder sb, View v, int depth)
        {
            if (v == null || v.Visibility == ViewStates.Gone) return;
            var name = NameOf(v.Id);
            var text = Describe(v);
            bool show = name != null || text != null || v is AdapterView || IsRecycler(v) || v is Android.Gms.Maps.MapView;
            if (show)
            {
                sb.Append(new string(' ', depth * 2)).Append(name ?? "-").Append(' ').Append(v.GetType().Name);
                if (text != null) sb.Append(' ').Append(text);
                if (v.Visibility == ViewStates.Invisible) sb.Append(" [invisible]");
                if (!v.Enabled) sb.Append(" [disabled]");
                sb.Append('\n');
                depth++;
            }
            if (v is AdapterView av)
            {
                // a list view's header views come before its rows, its footer views after them
                var all = av is ListView ? av.Children.ToList() : new List<View>();
                int headers = (av as ListView)?.HeaderViewsCount ?? 0, rows = Enumerable.Range(0, av.Count).Count(i => av.RowAt(i) != null);
                foreach (var h in all.Take(headers)) Dump(sb, h, depth);
                for (int i = 0; i < av.Count; i++)
                {
                    var row = av.RowAt(i);
                    var texts = AllViews(row).Select(Describe).Where(t => t != null).ToList();
                    sb.Append(new string(' ', depth * 2)).Append('[').Append(i).Append("] ").Append(string.Join(" ", texts));
                    if (av is AbsListView lv && lv.IsItemChecked(i)) sb.Append(" [checked]");
                    if (av is Spinner && av.SelectedItemPosition == i) sb.Append(" [selected]");
                    sb.Append('\n');
                }
                foreach (var f in all.Skip(headers + rows)) Dump(sb, f, depth);
                return;
            }
            if (v is Android.Gms.Maps.MapView map)
            {
                // a map's markers as rows: where each stands, its icon and its snippet
                var markers = map.Map.Markers;
                for (int i = 0; i < markers.Count; i++)
                    sb.Append(new string(' ', depth * 2)).Append('[').Append(i).Append("] ").Append(FormattableString.Invariant($"{markers[i].Position.Latitude},{markers[i].Position.Longitude}"))
                        .Append(" (").Append(markers[i].Icon?.Name).Append(')').Append(markers[i].Snippet == null ? "" : " \"" + markers[i].Snippet + "\"").Append('\n');
                return;
            }
            if (IsRecycler(v))
            {
                var rows = ((ViewGroup)v).Children.ToList();
                for (int i = 0; i < rows.Count; i++) { sb.Append(new string(' ', depth * 2)).Append('[').Append(i).Append("]\n"); Dump(sb, rows[i], depth + 1); }
                return;
            }
            if (v is ViewGroup g) foreach (var c in g.Children.ToList()) Dump(sb, c, depth);
        }

        static bool IsRecycler(View v)
        {
            for (var t = v.GetType(); t != null; t = t.BaseType) if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(RecyclerViewBase<,,,,>)) return true;
            return false;
        }

        static string Describe(View v)
        {
            switch (v)
            {
                case CompoundButton cb: return "\"" + cb.Text + "\"" + (cb.Checked ? " [x]" : " [ ]");
                case CheckedTextView ct: return "\"" + ct.Text + "\"" + (ct.Checked ? " [x]" : "");
                case EditText et: return "\"" + ShownText(et) + "\"" + (string.IsNullOrEmpty(et.Hint) ? "" : " (hint: " + et.Hint + ")") + (et.Error != null ? " (error: " + et.Error + ")" : "") + ErrorBorder(et);
                case TextView tv: return string.IsNullOrEmpty(tv.Text) ? (string.IsNullOrEmpty(tv.Hint) ? null : "(hint: " + tv.Hint + ")") : "\"" + tv.Text + "\"";
                case ProgressBar pb: return pb.Progress + "/" + pb.Max;
                case NumberPicker np: return np.Value + (np.GetDisplayedValues()?.ElementAtOrDefault(np.Value - np.MinValue) is string shown ? " \"" + shown + "\"" : "") + " (" + np.MinValue + ".." + np.MaxValue + ")";
                case ImageView iv: return iv.ImageResourceName != null ? "(" + iv.ImageResourceName + ")" : null;
                case Android.Webkit.WebView web: return (web.Data != null ? "\"" + PageText(web.Data) + "\"" : "(" + web.Url + ")") + (web.JavaScriptCalls.Count > 0 ? " last call: " + web.JavaScriptCalls[web.JavaScriptCalls.Count - 1] : "");
                default: return (v as IHostDescribable)?.HostDescription;
            }
        }

        // the text a page shows: its markup, styles and scripts left out, white space as one space
        static string PageText(string html) => System.Text.RegularExpressions.Regex.Replace(
            System.Text.RegularExpressions.Regex.Replace(html, "(?s)<(style|script)\\b.*?</\\1>|<[^>]*>", " "), "\\s+", " ").Trim();

        // ---- the console ----

        /// <summary>Runs one typed command line; returns what to print.</summary>
        public string Execute(string line)
        {
            var parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return "";
            try
            {
                switch (parts[0].ToLowerInvariant())
                {
                    case "show": return parts.Length > 1 ? Looks(Find<View>(parts[1])) : Show();
                    case "tap": Need(parts, 2); Tap(string.Join(" ", parts.Skip(1))); break;
                    case "type": Need(parts, 2); Type(parts[1], parts.Length > 2 ? parts[2] : ""); break;
                    case "check": Need(parts, 2); Check(parts[1]); break;
                    case "select": Need(parts, 3); Select(parts[1], int.Parse(parts[2])); break;
                    case "menu": Need(parts, 2); Menu(string.Join(" ", parts.Skip(1))); break;
                    case "alert": Alert(line.Trim().Substring(5).Trim()); break;
                    case "link": Need(parts, 2); Link(parts[1]); break;
                    case "pull": Need(parts, 2); Pull(parts[1]); break;
                    case "back": Back(); break;
                    case "wait": Wait(parts.Length > 1 ? int.Parse(parts[1]) : 1000); break;
                    default: return "unknown command '" + parts[0] + "' (show [<id>], tap <id|text>[#n], type <id>[#n] <text|HH:mm>, check <id>, select <id> <position|value>, menu <id|home>, alert <text>, link <url>, pull <id>, back, wait <ms>, quit)\n";
                }
            }
            catch (InvalidOperationException e) when (ByHost(e)) { return e.Message + "\n"; }
            catch (FormatException e) when (ByHost(e)) { return e.Message + "\n"; }
            return null;
        }

        // the host's own refusals (a bad command, no such view) come from its code; an exception out of the app's code is the
        // app's failure and goes on to the caller
        static bool ByHost(Exception e) => new System.Diagnostics.StackTrace(e).GetFrames().Select(f => f.GetMethod()?.DeclaringType?.Assembly)
            .FirstOrDefault(a => a != null && !a.GetName().Name.StartsWith("System")) == typeof(AppDriver).Assembly;

        static void Need(string[] parts, int n)
        {
            if (parts.Length < n) throw new InvalidOperationException("'" + parts[0] + "' needs " + (n - 1) + " argument(s)");
        }
    }

    /// <summary>A stand-in view that says what it shows in the screen dump.</summary>
    public interface IHostDescribable
    {
        string HostDescription { get; }
    }
}
