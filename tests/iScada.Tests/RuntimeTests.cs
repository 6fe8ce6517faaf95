/*
 * Opens generated projects through iScadaRun.mainForm's Open menu handler, answers its file dialog
 * and message boxes from a timer, and pumps the message queue while the screens and virtual
 * devices run. Project writes XML-serialized screens, two device files and a Demo.iScada index
 * into a temp folder. Open then loads them, and the tests inspect the runtime's private screen
 * list, the static device-form list and the virtual timer through reflection. The helpers are
 * internal static, so SharedTypesTests reuses Call and other test classes can too. Close must run
 * after each case, because the static device-form list would otherwise carry devices into the next
 * test.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using iScadaBasic;
using VisualGraph;
using Xunit;

// The WinForms tests share one Mono message queue; they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace iScada.Tests
{
    /// <summary>
    /// Runs projects through iScadaRun.mainForm as the program does: its Open menu handler, the file dialog,
    /// its own timers and handlers.
    /// </summary>
    public class RuntimeTests
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        internal static object Call(object o, string name, params object[] args)
        {
            // Passing a Type calls a static method with a null target; any other object is used as
            // the instance.
            Type t = o as Type ?? o.GetType();
            return t.GetMethod(name, Any).Invoke(o is Type ? null : o, args);
        }

        internal static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, Any).GetValue(o);
        }

        /// <summary>Pumps the message queue for ms milliseconds, or until done says stop.</summary>
        internal static void Pump(int ms, Func<bool> done = null)
        {
            var sw = Stopwatch.StartNew();
            // DoEvents lets the runtime's WinForms timers and handlers run on this thread. Pumping
            // stops at ms or as soon as done returns true, and done is checked before each pass.
            while (sw.ElapsedMilliseconds < ms && (done == null || !done()))
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(5);
            }
        }

        /// <summary>
        /// Answers the modal dialogs that open while the action runs: a file dialog gets the file name (or is
        /// cancelled when it is null), a message box is closed and its caption and text recorded.
        /// </summary>
        internal static List<string> AnswerDialogs(string file, System.Action action)
        {
            var seen = new List<string>();
            // A WinForms timer is used because its ticks still run inside the modal loop that
            // action starts on this same thread.
            var timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                foreach (Form d in Application.OpenForms.Cast<Form>().Where(x => x.Modal).ToList())
                {
                    var buttons = All(d).OfType<Button>().ToList();
                    var name = All(d).OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                    // A modal form with an editable drop-down combo and at least two buttons is
                    // taken to be the file dialog.
                    if (name != null && buttons.Count > 1)
                    {
                        name.Text = file ?? "";
                        // The & is removed so a mnemonic label such as "&Open" still matches. A
                        // null file clicks Cancel.
                        buttons.First(b => b.Text.Replace("&", "") == (file == null ? "Cancel" : "Open")).PerformClick();
                    }
                    else
                    {
                        // Any other modal form is recorded as its type name followed by all its
                        // string fields joined with |, which is how a message box's caption and
                        // text end up in the result.
                        seen.Add(d.GetType().Name + ":" + string.Join("|", d.GetType().GetFields(Any)
                            .Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(d))));
                        d.Close();
                    }
                }
            };
            timer.Start();
            // The finally stops the timer even when action throws, so it cannot keep answering
            // dialogs in a later test.
            try { action(); } finally { timer.Stop(); timer.Dispose(); }
            return seen;
        }

        internal static IEnumerable<Control> All(Control c)
        {
            // Depth-first: each child is yielded before its own descendants.
            foreach (Control k in c.Controls)
            {
                yield return k;
                foreach (Control g in All(k)) yield return g;
            }
        }

        internal static void Save(string file, object o)
        {
            using (var w = new StreamWriter(file))
                new XmlSerializer(o.GetType()).Serialize(w, o);
        }

        internal static Variable Virtual(string name, float min, float max, uint ms)
        {
            // Step 1 every ms milliseconds in the wrapping mode; SharedTypesTests shows that mode
            // running 0 1 2 3 0 1 for bounds 0 to 3.
            return new Variable { Name = name, Minvalue = min, Maxvalue = max, Step = 1, MTime = ms, Varway = "循环变化" };
        }

        internal static void SaveDev(string dir, string name, params Variable[] vars)
        {
            var dm = new DeviceManage { DeviceName = name };
            dm.AllVarList.AddRange(vars);
            // A .dev file holds a list of devices, even when it contains only one.
            Save(Path.Combine(dir, name + ".dev"), new List<DeviceManage> { dm });
        }

        internal static DrawDoc Screen(string dir, string name, bool main, params BaseDrawObject[] shapes)
        {
            var doc = new DrawDoc { Name = name, IsMainform = main, Width = 400, Height = 300 };
            doc.DrawObjectList.AddRange(shapes);
            // The screen file takes the bare screen name with no extension, as the project index
            // refers to it.
            Save(Path.Combine(dir, name), doc);
            return doc;
        }

        /// <summary>A project folder with Form1 (main unless told), Form2, VirtualDev1 and the event device.</summary>
        static string Project(bool withMain, BaseDrawObject[] form1, Variable[] virtuals, params Variable[] rules)
        {
            string dir = Path.Combine(Path.GetTempPath(), "iScadaRun" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Screen(dir, "Form1", withMain, form1);
            Screen(dir, "Form2", false);
            SaveDev(dir, "VirtualDev1", virtuals);
            SaveDev(dir, "事件设备", rules);
            // The index names both screens under 画面编辑, VirtualDev1 under 虚拟驱动 inside 设备驱动, and
            // 事件设备 under 事件设置.
            File.WriteAllText(Path.Combine(dir, "Demo.iScada"),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><Demo><画面编辑><Form1/><Form2/></画面编辑><设备驱动><虚拟驱动><VirtualDev1/></虚拟驱动></设备驱动>" +
                "<事件设置><事件设备/></事件设置></Demo>");
            return Path.Combine(dir, "Demo.iScada");
        }

        static iScadaRun.mainForm Open(string file, out List<string> dialogs)
        {
            var f = new iScadaRun.mainForm();
            // The form is passed as the sender; any dialog the click opens is answered while the
            // handler runs.
            dialogs = AnswerDialogs(file, () => Call(f, "menuItem1_Click", f, EventArgs.Empty));
            return f;
        }

        static Form Screen(iScadaRun.mainForm f, string name)
        {
            return Field<IList<iScadaRun.FormEdit>>(f, "editFormList").First(s => s.Text == name);
        }

        static Variable Var(string name)
        {
            var forms = (IEnumerable<iScadaRun.virtualForm>)typeof(iScadaRun.mainForm).GetField("DeviceFormList", Any).GetValue(null);
            // Searches every device of every device form in the static list and returns the last
            // variable with that name.
            return forms.SelectMany(d => d.DeviceList).SelectMany(d => d.AllVarList).Last(v => v.Name == name);
        }

        internal static void Close(iScadaRun.mainForm f)
        {
            foreach (Form s in Field<IList<iScadaRun.FormEdit>>(f, "editFormList")) s.Dispose();
            ((System.Collections.IList)typeof(iScadaRun.mainForm).GetField("DeviceFormList", Any).GetValue(null)).Clear();
            var timer = Field<Timer>(f, "virTimer");
            if (timer != null) timer.Stop();
            f.Dispose();
        }

        [Fact]
        public void VirtualVariableAnimatesBoundShapesOfTheMainScreen()
        {
            // Width is bound to an expression, so it should track twice the variable's value.
            var rect = new DrawRectangle { Width = 20, Height = 20, bHaveAction = true, xName = "VirtualDev1_Var1", widthName = "VirtualDev1_Var1 * 2" };
            var text = new DrawText { X = 100, Width = 50, Height = 20, bHaveAction = true, textName = "VirtualDev1_Var1" };
            List<string> dialogs;
            string file = Project(true, new BaseDrawObject[] { rect, text }, new[] { Virtual("VirtualDev1_Var1", 10, 500, 50) });
            var f = Open(file, out dialogs);
            try
            {
                var shown = Screen(f, "Form1");
                Assert.True(shown.Visible);
                Assert.False(Screen(f, "Form2").Visible);
                var doc = ((iScadaRun.FormEdit)shown).drawArea.Document;
                Assert.All(doc.DrawObjectList, o => Assert.True(o.Run && o.Lock));
                // X starts at the minimum of 10 and must pass 11, meaning at least two 50 ms steps
                // have run.
                Pump(3000, () => doc.DrawObjectList[0].X > 11);
                var r = doc.DrawObjectList[0];
                Assert.InRange(r.X, 12, 500);
                // 20 to 1000 is twice the variable's 10 to 500 range.
                Assert.InRange(r.Width, 20, 1000);
                Assert.NotEqual("文本", ((DrawText)doc.DrawObjectList[1]).Text);
                Assert.Empty(dialogs);

                // opened again, the project replaces itself: the first screens and timer are gone
                var timer = Field<Timer>(f, "virTimer");
                Assert.Empty(AnswerDialogs(file, () => Call(f, "menuItem1_Click", f, EventArgs.Empty)));
                Assert.True(shown.IsDisposed);
                Assert.False(timer.Enabled);
                // Only the new project's two screens remain in the list.
                Assert.Equal(2, Field<IList<iScadaRun.FormEdit>>(f, "editFormList").Count);
            }
            finally { Close(f); }
        }

        [Fact]
        public void ClickEventsOpenAScreenAndSetAVariable()
        {
            var open = new DrawButton { X = 0, Width = 40, Height = 40, eventContent1 = "#打开画面#Form2#" };
            var set = new DrawButton { X = 50, Width = 40, Height = 40, eventContent1 = "#设置变量值#VirtualDev1_Var2#5#" };
            var bad = new DrawButton { X = 100, Width = 40, Height = 40, eventContent1 = "#设置变量值#VirtualDev1_Var2#6#x" };
            List<string> dialogs;
            // An MTime of 100000 keeps the virtual timer from changing Var2 on its own during the
            // test.
            var f = Open(Project(true, new BaseDrawObject[] { open, set, bad }, new[] { Virtual("VirtualDev1_Var2", 1, 9, 100000) }), out dialogs);
            try
            {
                var area = ((iScadaRun.FormEdit)Screen(f, "Form1")).drawArea;
                // X positions 20, 60 and 110 fall inside open (0–40), set (50–90) and bad
                // (100–140); y = 20 is within their height of 40.
                Action<int> click = x => Call(area, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x, 20, 0));
                // a malformed event right after a good one: the good one writes its own value
                click(60);
                click(110);
                Pump(2000, () => "5".Equals(Var("VirtualDev1_Var2").Value));
                Assert.Equal("5", Var("VirtualDev1_Var2").Value);
                // The extra 300 ms gives any late write from the malformed event time to land; the
                // value must still be "5".
                Pump(300);
                Assert.Equal("5", Var("VirtualDev1_Var2").Value);
                Assert.False(Screen(f, "Form2").Visible);
                click(20);
                Assert.True(Screen(f, "Form2").Visible);
            }
            finally { Close(f); }
        }

        [Fact]
        public void EventRuleFiresOnceWhenTrueAndEndsWhenFalse()
        {
            var rule = new Variable
            {
                Name = "事件设备_Var1", Varway = "VirtualDev1_Var1 > 3",
                Addr = "#打开画面#Form2#", sType = "#设置变量值#VirtualDev1_Var3#7#"
            };
            List<string> dialogs;
            // Var1 counts 1 to 5 every 250 ms, so the rule's condition (> 3) turns true after
            // about three steps. Var3's long interval keeps it from moving before the rule writes
            // 7.
            var f = Open(Project(true, new BaseDrawObject[0],
                new[] { Virtual("VirtualDev1_Var1", 1, 5, 250), Virtual("VirtualDev1_Var3", 1, 2, 100000) }, rule), out dialogs);
            try
            {
                Pump(4000, () => Screen(f, "Form2").Visible);
                Assert.True(Screen(f, "Form2").Visible);
                // Once the rule has fired, its nCounter reads 99.
                Assert.Equal(99, Var("事件设备_Var1").nCounter);
                Pump(4000, () => "7".Equals(Var("VirtualDev1_Var3").Value));
                Assert.Equal("7", Var("VirtualDev1_Var3").Value);
            }
            finally { Close(f); }
        }

        [Fact]
        public void OpenPathsWithoutAProject()
        {
            string other = Path.Combine(Path.GetTempPath(), "iScadaRun" + Guid.NewGuid().ToString("N") + ".iscada");
            // A file with a bare <x/> root, which the runtime rejects with the 没有发现工程文件 message.
            File.WriteAllText(other, "<x/>");
            List<string> dialogs;
            var f = Open(other, out dialogs);
            Assert.Contains(dialogs, d => d.Contains("没有发现工程文件"));
            Close(f);

            f = Open(Project(false, new BaseDrawObject[0], new Variable[0]), out dialogs);
            Assert.Contains(dialogs, d => d.Contains("您没有设置启动画面的主启动画面!"));
            // With no main screen flagged, the message appears and every screen stays hidden.
            Assert.All(Field<IList<iScadaRun.FormEdit>>(f, "editFormList"), s => Assert.False(s.Visible));
            Close(f);

            // A null file cancels the dialog, and the handler leaves the form disposed.
            f = Open(null, out dialogs);
            Assert.True(f.IsDisposed);
        }
    }
}
