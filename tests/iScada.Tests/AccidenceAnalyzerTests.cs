using System;
using System.Collections.Generic;
using iScadaBasic;
using Xunit;

namespace iScada.Tests
{
    public class AccidenceAnalyzerTests
    {
        static readonly Dictionary<string, object> Vars = new Dictionary<string, object>
        {
            { "VirtualDev1_Var1", (short)4 }, { "事件设备_Var1", 2.5f }, { "B", true },
            { "D", 1.5 }, { "Y", (byte)3 }, { "M", 2m }, { "S", "12.5" }, { "I", 10 }
        };

        static bool Resolve(ref Operand opd)
        {
            object v;
            bool found = Vars.TryGetValue(opd.Value.ToString(), out v);
            opd.Type = OperandType.VALUE;
            opd.Value = found ? v : 0;
            return found;
        }

        static object Call(string funcName, object[] param, ref bool isOk)
        {
            isOk = funcName.ToUpper() == "MAX2";
            return isOk ? (object)Math.Max(Convert.ToDouble(param[0]), Convert.ToDouble(param[1])) : 0;
        }

        static object Eval(string text, out bool isOk)
        {
            var a = new AccidenceAnalyzer();
            a.OnAccidenceAnalysis += Resolve;
            a.OnCallBack += Call;
            isOk = false;
            Assert.True(a.Parse(text), text);
            return a.Evaluate(ref isOk);
        }

        static object Eval(string text)
        {
            bool isOk;
            object v = Eval(text, out isOk);
            Assert.True(isOk, text);
            return v;
        }

        [Fact]
        public void OperatorsAndPrecedence()
        {
            Assert.Equal(-9m, Eval("-(1 + 2) * 3"));
            Assert.Equal(0.5m, Eval("3 / 6"));
            Assert.Equal(2m, Eval("10 - 4 - 4"));
            Assert.Equal(true, Eval("1 + 1 >= 2 & 3 <> 4"));
            Assert.Equal(true, Eval("1 > 2 | 2 = 2"));
            Assert.Equal(false, Eval("!(2 < 3) | 2 <= 1"));
        }

        [Fact]
        public void IdentifiersThroughEventWithMixedTypes()
        {
            Assert.Equal(6.5m, Eval("VirtualDev1_Var1 + 事件设备_Var1"));
            Assert.Equal(true, Eval("B & D * Y = 4.5"));
            Assert.Equal(true, Eval("B = (M < S)"));
            Assert.Equal(20m, Eval("I * M"));
            Assert.Equal(true, Eval("B"));
        }

        [Fact]
        public void FunctionThroughOnCallBack()
        {
            Assert.Equal(4.5m, Eval("max2(D, 事件设备_Var1 + 2)"));
        }

        [Fact]
        public void ErrorPaths()
        {
            var a = new AccidenceAnalyzer();
            foreach (string bad in new[] { "1 +", "(1", "1 2", "a $ b", "1.2.3" })
                Assert.False(a.Parse(bad), bad);
            bool isOk;
            Assert.Null(Eval("SIN(1)", out isOk));
            Assert.False(isOk);
            Eval("I / (Y - 3)", out isOk);
            Assert.False(isOk);
            Assert.Equal(1m, Eval("Unknown + 1", out isOk));
            Assert.True(isOk);
        }
    }
}
