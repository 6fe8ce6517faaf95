/*
 * Steps a Variable through each of its change modes by calling its private NextValue through
 * RuntimeTests.Call, and checks the printed sequence against its bounds and step.
 */
using System.Collections.Generic;
using System.Linq;
using iScadaBasic;
using Xunit;
using static iScada.Tests.RuntimeTests;
namespace iScada.Tests
{
    public class SharedTypesTests
    {
        static string Run(string mode, float min, float max, float step, int steps)
        {
            var v = new Variable { Varway = mode, Minvalue = min, Maxvalue = max, Step = step };
            // The 600000 ms period keeps the Variable's own timer from stepping during the test,
            // so only the explicit NextValue calls change it.
            v.Start(600000);
            var seq = new List<string> { ((float)v.Value).ToString("0.##") };
            for (int i = 0; i < steps; i++)
            {
                Call(v, "NextValue");
                seq.Add(((float)v.Value).ToString("0.##"));
            }
            v.Stop();
            return string.Join(" ", seq);
        }

        [Theory]
        [InlineData("循环变化", 0, 3, 1, "0 1 2 3 0 1")]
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
            // More than one distinct value in 51 samples shows the value really changes.
            Assert.True(values.Distinct().Count() > 1);
        }
    }
}
