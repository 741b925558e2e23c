using ClonerMetro.Common;
using Xunit;

// The program keeps its state in statics (GetParameter, AppSetting, PrinterData), so no two tests
// of this assembly may run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ClonerMetro.Tests
{
    /// <summary>
    /// Program.Main starts only when GetParameter.ParseParams accepts the command line.
    /// </summary>
    public class GetParameterTests
    {
        private static bool Parse(params string[] args)
        {
            GetParameter.Address = null;
            GetParameter.PrinterName = null;
            GetParameter.PrinterModel = null;
            GetParameter.StartByCommandLine = false;
            return GetParameter.ParseParams(args);
        }

        [Fact]
        public void AddressWithPortAndModelStartByCommandLine()
        {
            Assert.True(Parse("-a", "127.0.0.1:8092", "-m", "Kaiji"));
            Assert.True(GetParameter.StartByCommandLine);
            Assert.Equal("127.0.0.1:8092", GetParameter.Address);
            Assert.Equal("Kaiji", GetParameter.PrinterModel);

            Assert.True(Parse("-m", "Kaiji", "-a", "[::1]:8092"));
            Assert.Equal("[::1]:8092", GetParameter.Address);

            Assert.True(Parse("-a", "printer01.example.com"));
        }

        [Fact]
        public void BadCommandLinesAreRefused()
        {
            // A model alone names no printer.
            Assert.False(Parse("-m", "Kaiji"));
            // A port out of range, a value where a flag belongs, an unknown flag.
            Assert.False(Parse("-a", "127.0.0.1:70000"));
            Assert.False(Parse("a", "127.0.0.1"));
            Assert.False(Parse("-a", "127.0.0.1", "-x", "1"));
            // A flag without its value.
            Assert.False(Parse("-a", "127.0.0.1", "-m"));
            Assert.False(GetParameter.StartByCommandLine);
        }
    }
}
