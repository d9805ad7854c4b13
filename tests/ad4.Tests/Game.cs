using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ad4.Tests
{
    /// <summary>
    /// Runs the game's own Main in an AppDomain of its own, so that every test starts from the
    /// program's static initial state, in a working folder that holds a fresh copy of objects/.
    /// Input is given as the form's events give it: by setting the pointer, click and key flags.
    /// </summary>
    public sealed class Game : MarshalByRefObject, IDisposable
    {
        const BindingFlags Any = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly string BaseDir = Path.GetDirectoryName(new Uri(typeof(Game).Assembly.CodeBase).LocalPath);

        AppDomain domain;
        Game inner;
        Thread thread;
        string error;
        public string Error { get { return inner != null ? inner.Error : error; } }
        public string Folder;

        public override object InitializeLifetimeService() { return null; }

        /// <summary>A game in a new domain, working in a new folder (or in the one given, to restart there).</summary>
        public static Game Create(string folder = null)
        {
            if (folder == null) {
                folder = Path.Combine(Path.GetTempPath(), "ad4-" + Guid.NewGuid().ToString("N"));
                CopyDir(Path.Combine(BaseDir, "objects"), Path.Combine(folder, "objects"));
            }
            Directory.SetCurrentDirectory(folder);
            AppDomain d = AppDomain.CreateDomain("ad4-" + Guid.NewGuid().ToString("N"), null, new AppDomainSetup { ApplicationBase = BaseDir });
            Game g = (Game)d.CreateInstanceAndUnwrap(typeof(Game).Assembly.FullName, typeof(Game).FullName);
            return new Game { domain = d, inner = g, Folder = folder };
        }

        static void CopyDir(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
            foreach (string d in Directory.GetDirectories(from)) if (Path.GetFileName(d) != "dat") CopyDir(d, Path.Combine(to, Path.GetFileName(d)));
        }

        public string Path2(string relative) { return Path.Combine(Folder, relative); }

        // ---- what runs inside the game's domain ----
        static FieldInfo F(string name) { return typeof(Program).GetField(name, Any); }
        public object Get(string field) { return inner != null ? inner.Get(field) : F(field).GetValue(null); }
        public void Set(string field, object value) { if (inner != null) inner.Set(field, value); else F(field).SetValue(null, value); }
        public object GetAt(string field, int i) { return inner != null ? inner.GetAt(field, i) : ((Array)Get(field)).GetValue(i); }
        public void SetAt(string field, int i, object value) { if (inner != null) inner.SetAt(field, i, value); else ((Array)Get(field)).SetValue(value, i); }
        public object Call(string method, params object[] args)
        {
            if (inner != null) return inner.Call(method, args);
            return typeof(Program).GetMethod(method, Any, null, args.Select(a => a.GetType()).ToArray(), null).Invoke(null, args);
        }
        public int State { get { return (int)Get("int_state"); } }

        /// <summary>Starts Main and answers the window-size question (Yes: 1280x720).</summary>
        public void Start(DialogResult answer = DialogResult.Yes)
        {
            if (inner != null) { inner.Start(answer); return; }
            MethodInfo main = typeof(Program).GetMethod("Main", Any);
            thread = new Thread(() => {
                try { main.Invoke(null, null); }
                catch (Exception e) { error = (e.InnerException ?? e).ToString(); }
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(Answer("ウィンドウサイズ選択", answer), "no window-size question");
        }

        /// <summary>Closes an open message box with the given answer.</summary>
        public bool Answer(string caption, DialogResult result)
        {
            if (inner != null) return inner.Answer(caption, result);
            DateTime end = DateTime.UtcNow.AddSeconds(30);
            while (DateTime.UtcNow < end) {
                Form f = null;
                try { f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Text == caption && x.IsHandleCreated && x.Visible); }
                catch (InvalidOperationException) { }
                if (f != null) { f.Invoke((MethodInvoker)(() => f.DialogResult = result)); return true; }
                Thread.Sleep(10);
            }
            return false;
        }

        /// <summary>Waits until the condition holds on the game's state; fails the test after the timeout.</summary>
        public void WaitState(Func<int, bool> until, int seconds = 60)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(seconds);
            int s = State;
            while (!until(s)) {
                Assert.True(Running || until(State), "Main ended at state " + State + ": " + (inner != null ? inner.Error : Error));
                Assert.True(DateTime.UtcNow < end, "timed out at state " + s + " sub " + Get("int_sub_state"));
                Thread.Sleep(10);
                s = State;
            }
        }
        public void WaitState(int state, int seconds = 60) { WaitState(s => s == state, seconds); }

        public bool Running { get { return inner != null ? inner.Running : thread != null && thread.IsAlive; } }
        public bool Join(int seconds) { return inner != null ? inner.Join(seconds) : thread.Join(seconds * 1000); }

        /// <summary>Moves the pointer to a point of the 1280x720 design area and clicks there with the left (0) or right (1) button.</summary>
        public void Click(int x, int y, int button = 0)
        {
            Point(x, y);
            Press("flg_click", "flg_clickkeep", button);
        }

        public void Point(int x, int y)
        {
            Set("int_mouse_posx", x);
            Set("int_mouse_posy", y);
            Thread.Sleep(100);
        }

        /// <summary>Presses and releases a key (Keys value), as KeyDown and KeyUp do.</summary>
        public void Key(Keys key) { Press("flg_keys", "flg_keyskeep", (int)key); }

        /// <summary>Rolls the wheel: 0 up, 1 down.</summary>
        public void Wheel(int dir) { SetAt("flg_wheel", dir, true); Thread.Sleep(150); }

        void Press(string down, string keep, int i)
        {
            SetAt(down, i, true);
            Thread.Sleep(150);
            SetAt(down, i, false);
            SetAt(keep, i, false);
            Thread.Sleep(50);
        }

        /// <summary>Starts the game and brings it to the title menu (state 123), clicking through the first-run notice.</summary>
        public void ToTitle()
        {
            Start();
            WaitState(110);
            Click(640, 360);
            WaitState(123);
        }

        /// <summary>Where the system pointer stands on the game's form, in client coordinates.</summary>
        public System.Drawing.Point PointerOnForm()
        {
            if (inner != null) return inner.PointerOnForm();
            Form form = (Form)Get("MainForm");
            return (System.Drawing.Point)form.Invoke((Func<System.Drawing.Point>)(() => form.PointToClient(Cursor.Position)));
        }

        /// <summary>Closes the game's window as its close box would.</summary>
        public void CloseWindow()
        {
            if (inner != null) { inner.CloseWindow(); return; }
            Form form = (Form)Get("MainForm");
            form.BeginInvoke((MethodInvoker)form.Close);
        }

        public void Dispose()
        {
            if (inner != null) {
                if (inner.Running) { inner.Set("flg_dead", true); inner.Join(10); }
                try { inner.CloseDisplay(); } catch { }
                AppDomain.Unload(domain);
            }
        }

        /// <summary>Mono keeps an X connection for each domain; closes it once Main has ended.</summary>
        public void CloseDisplay()
        {
            if (Running) return;
            object drv = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI").GetField("driver", Any).GetValue(null);
            if (drv != null) drv.GetType().GetMethod("ShutdownDriver", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(drv, new object[] { IntPtr.Zero });
        }

        /// <summary>The text of the line on screen (DrawPagePass at int_draw_line).</summary>
        public string Line()
        {
            if (inner != null) return inner.Line();
            TimeSheet[] page = (TimeSheet[])Get("DrawPagePass");
            int i = (int)Get("int_draw_line");
            return page != null && i < page.Length && page[i] != null ? page[i].str_txt : null;
        }

        /// <summary>Whether the BGM in the given slot is playing.</summary>
        public bool BgmPlaying(int slot)
        {
            if (inner != null) return inner.BgmPlaying(slot);
            object dx = Get("DX");
            object a = ((Array)dx.GetType().GetField("bgm").GetValue(dx)).GetValue(slot);
            return a != null && (bool)a.GetType().GetProperty("Playing").GetValue(a);
        }

        /// <summary>The volume of the BGM in the given slot.</summary>
        public int BgmVolume(int slot)
        {
            if (inner != null) return inner.BgmVolume(slot);
            object dx = Get("DX");
            object a = ((Array)dx.GetType().GetField("bgm").GetValue(dx)).GetValue(slot);
            return (int)a.GetType().GetProperty("Volume").GetValue(a);
        }

        /// <summary>Reads through a private static: "DrawPagePass.0.str_txt" steps by array index or field name.</summary>
        public object Read(string path)
        {
            if (inner != null) return inner.Read(path);
            string[] p = path.Split('.');
            object o = Get(p[0]);
            for (int k = 1; k < p.Length; k++)
                o = o is Array ? ((Array)o).GetValue(int.Parse(p[k])) : o.GetType().GetField(p[k], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);
            return o;
        }
    }
}
