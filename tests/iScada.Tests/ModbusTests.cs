/*
 * Runs the runtime form's Modbus TCP and RTU polling against a Python slave script that serves the
 * register table written to a fresh temp folder, and checks the decoded variable values and the
 * exception codes reported. xUnit builds a new instance for each test, so the constructor's
 * eleven-variable device and Dispose's cleanup wrap every case. The runtime's private handlers,
 * fields and static device-form list are reached by reflection. The fixed order of variables in
 * the constructor is the order that Values() and the expected arrays follow.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using iScadaBasic;
using iScadaRun;
using Xunit;

namespace iScada.Tests
{
    // The runtime's Modbus paths (ConnectUserDriver/TcpTimer_Tick, ConnectRTUDriver/RtuTimer_Tick)
    // against the slave stand-ins in stubs/modbus, on a free port / a fresh socat pty pair. The RTU
    // cases need mono started with LD_PRELOAD=<test output>/libptyioctl.so (built with the tests).
    public class ModbusTests : IDisposable
    {
        // co1=1, di0=1; hr: Int32@0 = 0x00020001, Int16@2 = 0xFFFE, Single@3 = 1f, Double@5 = 2.5
        // (last word highest); ir: Int32@0 = 3, Int16@2 = 7, Single@3 = 3f, Double@5 = 2.5
        const string Table = "{\"co\":{\"0\":[0,1]},\"di\":{\"0\":[1,0]},"
            + "\"hr\":{\"0\":[1,2,65534,0,16256,0,0,0,16388]},\"ir\":{\"0\":[3,0,7,0,16448,0,0,0,16388]}}";
        /// <summary>
        /// Includes Static as well as Instance, so the same flags find mainForm's static
        /// DeviceFormList and its instance timers and handlers.
        /// </summary>
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        /// <summary>
        /// A new GUID per instance keeps each test's table, pty links and missing-port path apart;
        /// Dispose deletes the folder recursively.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "mb" + Guid.NewGuid().ToString("N"));
        readonly List<Process> procs = new List<Process>();
        /// <summary>
        /// Every case that reaches the runtime drives this one form; its timer ticks are called
        /// directly instead of waiting for them.
        /// </summary>
        readonly mainForm form = new mainForm();
        readonly virtualForm dev = new virtualForm();
        readonly DeviceManage dm = new DeviceManage();
        readonly List<Variable> vars = new List<Variable>();

        /// <summary>
        /// Var appends in order, so vars[0..1] are the coil (01 at address 1) and the discrete
        /// input (02 at 0). They are followed by Int32@0, Int16@2, Single@3 and Double@5 for 03 and
        /// then for 04, matching the offsets described above Table.
        /// </summary>
        public ModbusTests()
        {
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "table.json"), Table);
            // The device must be in dev's list before Attach publishes dev to the runtime, or the
            // runtime finds no variables to poll.
            dev.DeviceList.Add(dm);
            foreach (string fc in new[] { "01", "02" })
                Var(fc, TypeCode.Int32, fc == "01" ? "1" : "0");
            foreach (string fc in new[] { "03HoldingRegister", "04InputRegister" })
            {
                Var(fc, TypeCode.Int32, "0");
                Var(fc, TypeCode.Int16, "2");
                Var(fc, TypeCode.Single, "3");
                Var(fc, TypeCode.Double, "5");
            }
        }

        [Fact]
        public void TcpDecodesEachFunctionAndTypeAndPassesExceptionReplies()
        {
            // The port is taken from a listener that has already stopped, so the slave script can
            // bind it next.
            int port = FreePort();
            Slave("tcp " + port);
            // Polls until a plain TCP connect succeeds, so the first tick does not race the
            // slave's startup.
            WaitUntil(() => { try { new TcpClient("127.0.0.1", port).Close(); return true; } catch (SocketException) { return false; } });
            // Address 100 lies past every block in Table, so this read draws an exception reply.
            // Its code is the single 2 in codes, and it leaves bad's value at 0.
            Variable bad = Var("03", TypeCode.Int16, "100");
            List<byte> codes = ConnectTcp(port);
            Tick("TcpTimer_Tick");
            WaitUntil(() => codes.Count > 0);
            // the exception reply comes last and reads as 0; Double is not decoded by the runtime's handler
            Assert.Equal(new List<byte> { 2 }, codes);
            // 131073 is words 1 and 2 with the later word high (1 + 2*65536), and -2 is 65534 read
            // as a signed Int16. The 99s are the sentinel that Var sets, still in place on the two
            // Double variables.
            Assert.Equal(new object[] { (byte)1, (byte)1, 131073, (short)-2, 1f, 99, 3, (short)7, 3f, 99, 0 }, Values());
        }

        [Fact]
        public void TcpSlaveNotRunningReportsNotConnected()
        {
            // Nothing listens on the fresh port, so each of the eleven variables raises one 253
            // and is set to 0, replacing the 99 sentinel.
            List<byte> codes = ConnectTcp(FreePort());
            Tick("TcpTimer_Tick");
            Assert.Equal(Enumerable.Repeat((byte)253, vars.Count), codes);
            Assert.All(vars, v => Assert.Equal(0, v.Value));
        }

        [Fact]
        public void RtuDecodesEachFunctionAndTypeAndZeroesFailures()
        {
            string a = Path.Combine(dir, "ttyA"), b = Path.Combine(dir, "ttyB");
            // socat links two raw ptys, so the runtime opens ttyA while the slave serves ttyB.
            // WaitUntil gives the links up to about 10 s to appear.
            Start("socat", "pty,raw,echo=0,link=" + a + " pty,raw,echo=0,link=" + b);
            WaitUntil(() => File.Exists(a) && File.Exists(b));
            Process slave = Slave("rtu " + b);
            MasterRTU probe = new MasterRTU();
            probe.Open(a, 9600, 8, Parity.None, StopBits.One);
            ushort[] r = new ushort[1];
            // A separate master retries a one-register function-3 read until the slave answers,
            // then closes so the runtime can open the same port.
            WaitUntil(() => probe.SendFc3(1, 0, 1, ref r));
            probe.Close();
            // Address 100 is outside the input-register block, so this twelfth variable must end
            // at 0 instead of the 99 sentinel.
            Var("04", TypeCode.Single, "100");
            dm.DeviceAddr = a;
            Attach("ModbusRtuDev1");
            Assert.True(form.ConnectRTUDriver());
            Tick("RtuTimer_Tick");
            // Unlike the TCP case, the bits come back as short, the hr Int16 as unsigned 65534,
            // and both Doubles decode to 2.5.
            Assert.Equal(new object[] { (short)1, (short)1, 131073, 65534, 1f, 2.5, 3, 7, 3f, 2.5, 0 }, Values());

            // a slave that does not answer reads as 0
            slave.Kill();
            slave.WaitForExit();
            // Only vars[0], the coil, stays in the device list, so the next tick makes a single
            // request to the dead slave.
            dm.AllVarList.RemoveRange(1, vars.Count - 1);
            Tick("RtuTimer_Tick");
            Assert.Equal(0, vars[0].Value);
        }

        [Fact]
        public void RtuPortThatCannotOpenIsReported()
        {
            dm.DeviceAddr = Path.Combine(dir, "none");
            Attach("ModbusRtuDev1");
            bool shown = false;
            // The message box runs a modal loop on this thread. This WinForms timer still ticks
            // inside that loop, finds the box by its type name and closes it, so ConnectRTUDriver
            // can return.
            using (System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer())
            {
                closer.Interval = 50;
                closer.Tick += delegate
                {
                    foreach (Form f in Application.OpenForms)
                        if (f.GetType().Name == "MessageBoxForm") { shown = true; f.Close(); break; }
                };
                closer.Start();
                Assert.False(form.ConnectRTUDriver());
            }
            Assert.True(shown);
        }

        public void Dispose()
        {
            // CloseDriver runs first, while the timers and the device form it may use still exist.
            Call("CloseDriver");
            // DeviceFormList is static and outlives this form, so leaving dev in it would hand the
            // next test a disposed device.
            lock (DeviceForms) DeviceForms.Remove(dev);
            foreach (string t in new[] { "TcpTimer", "RtuTimer", "RegTimer" })
                ((IDisposable)typeof(mainForm).GetField(t, Any).GetValue(form))?.Dispose();
            foreach (Process p in procs)
            {
                // This kills the slave and socat processes if they are still running; the RTU
                // test's slave has already been killed and waited on.
                if (!p.HasExited) p.Kill();
                p.WaitForExit();
            }
            dev.Dispose();
            form.Dispose();
            Directory.Delete(dir, true);
        }

        static List<virtualForm> DeviceForms
        {
            // Reads the static field with a null target; callers lock the returned list itself
            // while changing it.
            get { return (List<virtualForm>)typeof(mainForm).GetField("DeviceFormList", Any).GetValue(null); }
        }

        Variable Var(string fc, TypeCode type, string addr)
        {
            // Value starts at 99 so that an untouched variable stands out from a decoded 0. The
            // count suffix keeps each name unique.
            Variable v = new Variable { Name = "ModbusDev_Var" + vars.Count, Varway = "1", sType = fc, Valuetype = type, Addr = addr, Value = 99 };
            vars.Add(v);
            dm.AllVarList.Add(v);
            return v;
        }

        List<object> Values()
        {
            return vars.ConvertAll(v => v.Value);
        }

        void Attach(string name)
        {
            // The Text set here is the device name that the runtime reads; the tests use
            // ModbusTcpDev1 and ModbusRtuDev1.
            dev.Text = name;
            lock (DeviceForms) DeviceForms.Add(dev);
        }

        // Connects the ModbusTcp device to 127.0.0.1:port and records the codes its master reports.
        List<byte> ConnectTcp(int port)
        {
            // The host goes in DeviceAddr and the port number, as text, in Rename.
            dm.DeviceAddr = "127.0.0.1";
            dm.Rename = port.ToString();
            Attach("ModbusTcpDev1");
            Assert.True(form.ConnectUserDriver());
            List<byte> codes = new List<byte>();
            ((List<UserDLL>)typeof(mainForm).GetField("DLLList", Any).GetValue(form))[0].Tcp.OnException +=
                (v, f, e) => { lock (codes) codes.Add(e); };
            return codes;
        }

        void Tick(string timer)
        {
            // The timer handlers take (sender, EventArgs), so null and EventArgs.Empty fill those
            // two parameters.
            Call(timer, null, EventArgs.Empty);
        }

        void Call(string method, params object[] args)
        {
            typeof(mainForm).GetMethod(method, Any).Invoke(form, args);
        }

        Process Slave(string args)
        {
            string stubs = AppDomain.CurrentDomain.BaseDirectory;
            // Climbs from the test output folder until a parent holds stubs/modbus. TrimEnd is
            // needed so GetDirectoryName returns the parent instead of only dropping a trailing
            // slash. If no parent has it, the path eventually becomes null and Path.Combine
            // throws.
            while (!Directory.Exists(Path.Combine(stubs, "stubs", "modbus")))
                stubs = Path.GetDirectoryName(stubs.TrimEnd('/'));
            return Start("/usr/bin/python3", Path.Combine(stubs, "stubs", "modbus", "modbus_slave.py") + " " + args + " " + Path.Combine(dir, "table.json"));
        }

        Process Start(string file, string args)
        {
            // stderr is redirected and drained by an empty handler, so a chatty child cannot fill
            // the pipe and block. Every process is recorded for Dispose to stop.
            Process p = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardError = true });
            p.ErrorDataReceived += delegate { };
            p.BeginErrorReadLine();
            procs.Add(p);
            return p;
        }

        static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        static void WaitUntil(Func<bool> done)
        {
            // Polls up to 100 times, 100 ms apart (about 10 s), and returns without failing; the
            // caller's next step or assertion reports the timeout.
            for (int i = 0; i < 100 && !done(); i++)
                Thread.Sleep(100);
        }
    }
}
