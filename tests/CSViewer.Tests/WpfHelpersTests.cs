/*
 * Checks TruncateLines. Null gives an empty string, lines of 151 and 200 characters become 147
 * characters plus "...", and only the first three lines are kept, rejoined with
 * Environment.NewLine.
 */
using System;
using Xunit;

namespace CSViewer.Tests {
    public class WpfHelpersTests {
        [Fact]
        public void TruncateLinesCutsSingleLineText() {
            Assert.Equal("one line", WpfHelpers.TruncateLines("one line"));
            Assert.Equal(new string('x', 147) + "...", WpfHelpers.TruncateLines(new string('x', 200)));
            Assert.Equal(string.Empty, WpfHelpers.TruncateLines(null));
        }

        [Fact]
        public void TruncateLinesKeepsFirstThreeLinesEachCut() {
            // \v, \n and \r each break a line here, so "a", the long line and "c" are kept while
            // "d" and "e" are dropped.
            var text = "a\v" + new string('y', 151) + "\nc\rd\ne";
            var expected = string.Join(Environment.NewLine, "a", new string('y', 147) + "...", "c");
            Assert.Equal(expected, WpfHelpers.TruncateLines(text));
        }
    }
}
