using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests
{
    public class ObteRiaTests : ProgramTest
    {
        [Fact]
        public void Link_StartsInfoBox_ThenReachesTheOpenOne()
        {
            List<string> first = new List<string>(), second = new List<string>();
            Mono(Bin + "/ObteRia.exe", "obteria:///http%3A%2F%2Fexample.com%2Fa%3Fq%3D1", Tmp, first);
            Assert.True(Until(() => Printed(first, "http://example.com/a?q=1") && InfoBoxOpen()));
            Process p = Mono(Bin + "/ObteRia.exe", "obteria:///http%3A%2F%2Fexample.com%2Fb", Tmp, second);
            // The InfoBox that the first run started prints into the first run's output.
            Assert.True(Until(() => Printed(first, "http://example.com/b")));
            Assert.True(Until(() => p.HasExited));
            // The second run's own output lacks the URL, because only InfoBox prints it.
            Assert.False(Printed(second, "http://example.com/b"));
        }

        [Fact]
        public void NoArgument_ShowsMessage_StartsNothing()
        {
            Process p = Mono(Bin + "/ObteRia.exe", "", Tmp, new List<string>());
            Assert.True(AnswerMessageBox());
            Assert.True(Until(() => p.HasExited));
            Assert.Empty(Directory.GetFiles(Tmp));
        }
    }
}
