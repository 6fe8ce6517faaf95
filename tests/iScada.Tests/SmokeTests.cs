using Xunit;
namespace iScada.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void Builds() { Assert.NotNull(typeof(iScadaBasic.OPCInfo)); }
    }
}
