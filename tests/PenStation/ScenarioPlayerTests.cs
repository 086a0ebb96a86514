/*
 * Tests ScenarioPlayer, which reads recorded pen lines of the forms D,serial,time,
 * M,serial,time,page,x,y and U,serial,time, and calls a callback for each kind. Play also takes a
 * stop check and a sleep callback, so the tests record the pauses instead of waiting.
 */
using System.Collections.Generic;
using System.IO;
using FenveRia;
using Xunit;

namespace Tests.PenStation
{
    public class ScenarioPlayerTests
    {
        // Lines as BTClientAPController records them, with a line of another form in between.
        private const string Recorded =
            "D,PEN-A,1000\r\n" +
            "M,PEN-A,1010,1.2.3,121,241\r\n" +
            "garbage line\r\n" +
            "M,PEN-A,1030,1.2.3,131,251\r\n" +
            "U,PEN-A,1050\r\n";

        [Fact]
        public void Play_feeds_down_move_up_in_order_with_the_recorded_pauses()
        {
            List<string> calls = new List<string>();
            List<int> sleeps = new List<int>();
            // The stop check is null here. The garbage line is skipped and not counted, so four of
            // the five lines play.
            int played = ScenarioPlayer.Play(new StringReader(Recorded),
                (s, t) => calls.Add("D " + s + " " + t),
                (s, t, p, x, y) => calls.Add("M " + s + " " + t + " " + p + " " + x + " " + y),
                (s, t) => calls.Add("U " + s + " " + t),
                null, sleeps.Add);

            Assert.Equal(4, played);
            Assert.Equal(new[] { "D PEN-A 1000", "M PEN-A 1010 1.2.3 121 241", "M PEN-A 1030 1.2.3 131 251", "U PEN-A 1050" }, calls);
            // The pauses are the time gaps between played lines: 1010−1000, 1030−1010 and
            // 1050−1030. The skipped line adds no pause.
            Assert.Equal(new[] { 10, 20, 20 }, sleeps);
        }

        [Fact]
        public void Play_stops_when_asked()
        {
            int downs = 0;
            // The stop check turns true once one pen-down has played, so Play returns after the
            // first line.
            int played = ScenarioPlayer.Play(new StringReader(Recorded),
                (s, t) => downs++, (s, t, p, x, y) => { }, (s, t) => { },
                () => downs > 0, ms => { });
            Assert.Equal(1, played);
        }

        [Theory]
        [InlineData("D,PEN-A")]
        [InlineData("D,PEN-A,1000,5")]
        [InlineData("D,,1000")]
        [InlineData("U,PEN-A,later")]
        [InlineData("M,PEN-A,1000,1.2.3,10")]
        [InlineData("M,PEN-A,1000,1.2.3,x,10")]
        [InlineData("X,PEN-A,1000")]
        public void TryParse_rejects_lines_of_another_form(string line)
        {
            char kind;
            string serial, page;
            long time, x, y;
            // The rejected lines have a wrong field count, an empty serial, a non-numeric time or
            // coordinate, or an unknown kind letter.
            Assert.False(ScenarioPlayer.TryParse(line, out kind, out serial, out time, out page, out x, out y));
        }
    }
}
