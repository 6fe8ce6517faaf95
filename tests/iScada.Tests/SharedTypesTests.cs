using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using iScadaBasic;
using Xunit;
namespace iScada.Tests
{
    public class SharedTypesTests
    {
        static Variable Var(string dev, string name, string varway, string addr, string stype, string desc)
        {
            return new Variable { Device = dev, Name = name, Varway = varway, Addr = addr, sType = stype, Description = desc };
        }

        // Saved as the editor's SaveVar does, read back as both LoadVars do.
        [Fact]
        public void DevFileRoundTripsEveryDeviceKind()
        {
            Variable vir = Var("VirtualDev1", "VirtualDev1_Var1", "SIN变化", "", "", "温度");
            vir.Minvalue = 1.5f; vir.Maxvalue = 500; vir.Step = 2.5f; vir.MTime = 250;
            Variable rtu = Var("ModbusRtuDev1", "R1", "7", "40", "03HoldingRegister", "压力");
            rtu.Valuetype = TypeCode.Single; rtu.mbUse = true;
            Variable tcp = Var("ModbusTcpDev1", "T1", "247", "3", "01Coil Status", "");
            tcp.Valuetype = TypeCode.Int16;
            Variable evt = Var("事件设备", "E1", "R1>10", "#打开画面#画面1#", "#设置变量值#T1#0#", "报警");
            vir.Value = 3.5f; vir.nCounter = 42; evt.nCounter = 99;
            var list = new List<DeviceManage>();
            foreach (var v in new[] { vir, rtu, tcp, evt })
            {
                var dm = new DeviceManage { DeviceName = v.Device };
                dm.AllVarList.Add(v);
                list.Add(dm);
            }
            list[1].DeviceAddr = "COM3"; list[1].BaudRate = 19200; list[1].Databit = 7; list[1].RefreshTime = 500;
            list[2].DeviceAddr = "127.0.0.1"; list[2].Rename = "1502";

            string path = Path.GetTempFileName();
            var serializer = new XmlSerializer(typeof(List<DeviceManage>));
            using (var w = new StreamWriter(path)) serializer.Serialize(w, list);
            string xml = File.ReadAllText(path);
            Assert.DoesNotContain("<Value>", xml);
            Assert.DoesNotContain("nCounter", xml);
            List<DeviceManage> back;
            using (var fs = new FileStream(path, FileMode.Open)) back = (List<DeviceManage>)serializer.Deserialize(fs);
            File.Delete(path);

            Assert.Equal(new[] { "VirtualDev1", "ModbusRtuDev1", "ModbusTcpDev1", "事件设备" }, back.Select(d => d.DeviceName));
            Assert.True(back.All(d => d.AllVarList.Count == 1));
            var r = back[1];
            // Stop bits and parity left as a new device has them still open a port (8N1 here).
            Assert.Equal(new object[] { "COM3", 19200, 7, StopBits.One, Parity.None, 500 },
                new object[] { r.DeviceAddr, r.BaudRate, r.Databit, (StopBits)r.Stopbit, (Parity)r.Paritybit, r.RefreshTime });
            Assert.Equal(new[] { "127.0.0.1", "1502" }, new[] { back[2].DeviceAddr, back[2].Rename });
            var v0 = back[0].AllVarList[0];
            Assert.Equal(new object[] { "VirtualDev1_Var1", 1.5f, 500f, 2.5f, 250u, "SIN变化", "温度", null, 0 },
                new object[] { v0.Name, v0.Minvalue, v0.Maxvalue, v0.Step, v0.MTime, v0.Varway, v0.Description, v0.Value, v0.nCounter });
            foreach (var pair in new[] { Tuple.Create(rtu, back[1]), Tuple.Create(tcp, back[2]) })
            {
                var v = pair.Item2.AllVarList[0];
                var o = pair.Item1;
                Assert.Equal(new object[] { o.Name, o.Varway, o.Addr, o.sType, o.Valuetype, o.mbUse, o.Description },
                    new object[] { v.Name, v.Varway, v.Addr, v.sType, v.Valuetype, v.mbUse, v.Description });
            }
            var e = back[3].AllVarList[0];
            Assert.Equal(new object[] { "E1", "R1>10", "#打开画面#画面1#", "#设置变量值#T1#0#", "报警", 0 },
                new object[] { e.Name, e.Varway, e.Addr, e.sType, e.Description, e.nCounter });
        }

        static string Run(string mode, float min, float max, float step, int steps)
        {
            var v = new Variable { Varway = mode, Minvalue = min, Maxvalue = max, Step = step };
            v.Start(600000);
            var seq = new List<string> { ((float)v.Value).ToString("0.##") };
            for (int i = 0; i < steps; i++)
            {
                v.NextValue();
                seq.Add(((float)v.Value).ToString("0.##"));
            }
            v.Stop();
            return string.Join(" ", seq);
        }

        [Theory]
        [InlineData("循环变化", 0, 3, 1, "0 1 2 3 0 1")]
        [InlineData("循环变化", 5, 2, -1, "5 4 3 2 5 4")]
        [InlineData("", 0, 1, 0.5f, "0 0.5 1 0 0.5 1")]
        [InlineData("正向一周", 1, 3.5f, 1, "1 2 3 3.5 3.5 3.5")]
        [InlineData("BOOL变化", 1, 500, 1, "0 1 0 1 0 1")]
        [InlineData("X^2变化", 0, 4, 1, "0 0.25 1 2.25 4 0")]
        [InlineData("SIN变化", 0, 4, 1, "2 3.9 3.18 0.82 0.1 2")]
        public void ChangeModesStepWithinBounds(string mode, float min, float max, float step, string expected)
        {
            Assert.Equal(expected, Run(mode, min, max, step, 5));
        }

        [Fact]
        public void RandomStaysBetweenTheValues()
        {
            var values = Run("随机变化", 10, 20, 1, 50).Split(' ').Select(float.Parse).ToList();
            Assert.All(values, x => Assert.InRange(x, 10f, 20f));
            Assert.True(values.Distinct().Count() > 1);
        }

        // Start makes Value change by itself every period; Stop halts it.
        [Fact]
        public void StartChangesValueByItselfUntilStop()
        {
            var v = new Variable { Varway = "循环变化", Minvalue = 0, Maxvalue = 100000, Step = 1 };
            v.Start(10);
            Assert.Equal(0f, v.Value);
            Thread.Sleep(200);
            v.Stop();
            float stopped = (float)v.Value;
            Assert.True(stopped >= 3, "value " + stopped);
            Thread.Sleep(50);
            Assert.Equal(stopped, v.Value);
        }
    }
}
