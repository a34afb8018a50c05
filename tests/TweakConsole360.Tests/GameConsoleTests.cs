/*
 * Tests that drive one running ConsoleGame through a shared Player, handed to the class by xUnit
 * as a class fixture, so console state carries from test to test: whether it is open, what it
 * printed, its registered functions and any typed input. That is why most tests first call Show
 * and why some clear their input before returning. Each test feeds keys, pad buttons or stdin to
 * the console, then checks its effects in one of three places: the printed lines and name list,
 * which are read from private fields, the tweak variables, or pixels drawn into a render target.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework;
using TweakConsole;
using Xunit;

namespace TweakConsole360.Tests
{
    public class GameConsoleTests : IClassFixture<Player>
    {
        static TweakInt16 Int16Var = new TweakInt16("Int16_Var", 1);
        static TweakInt32 Int32Var = new TweakInt32("Int32_Var", 1);
        static TweakInt64 Int64Var = new TweakInt64("Int64_Var", 1);
        static TweakUInt16 UInt16Var = new TweakUInt16("UInt16_Var", 1);
        static TweakUInt32 UInt32Var = new TweakUInt32("UInt32_Var", 1);
        static TweakUInt64 UInt64Var = new TweakUInt64("UInt64_Var", 1);
        static TweakFloat FloatVar = new TweakFloat("Float_Var", 1);
        static TweakDouble DoubleVar = new TweakDouble("Double_Var", 1);
        static TweakBoolean BooleanVar = new TweakBoolean("Boolean_Var", false);
        /// <summary>
        /// Two names with a shared prefix: "Lives = 4" must leave Lives_Left at 3, and typing "Li"
        /// starts both names.
        /// </summary>
        static TweakInt32 Lives = new TweakInt32("Lives", 3);
        static TweakInt32 LivesLeft = new TweakInt32("Lives_Left", 3);

        /// <summary>
        /// One Player for the whole class; xUnit creates it once and passes it to each test
        /// instance.
        /// </summary>
        readonly Player player;

        //registers the variables above before the first test types their names
        static GameConsoleTests()
        {
        }

        public GameConsoleTests(Player player)
        {
            this.player = player;
        }

        [Fact]
        public void TildeOpensAndClosesOncePerPress()
        {
            // The first two frames both see the key held, and the console stays open through both,
            // so it toggles once for each press and not once for each frame.
            player.Show(false);
            player.Key(Player.Tilde, true);
            player.Frame();
            Assert.True(player.Console.IsVisible);
            player.Frame();
            Assert.True(player.Console.IsVisible);
            player.Key(Player.Tilde, false);
            player.Frame();
            player.Press(Player.Tilde);
            Assert.False(player.Console.IsVisible);
        }

        [Fact]
        public void BackOnAPadOpensAndClosesTheConsole()
        {
            player.Show(false);
            foreach (bool visible in new[] { true, false })
            {
                // Starting closed, the first press opens the console and the second closes it.
                player.PressButton(Player.ButtonBack);
                Assert.Equal(visible, player.Console.IsVisible);
            }
        }

        [Fact]
        public void TypedTextRunsAsACommandOnEnter()
        {
            player.Show(false);
            // Text typed while closed must not reach the input: Return after opening adds no line.
            player.Type("Echo(closed)");
            player.Show(true);
            int count = player.Lines.Count;
            player.Press(Player.Return);
            Assert.Equal(count, player.Lines.Count);

            player.Type("Echo(Hi:x");
            // Backspace removes the "x", so the command becomes "Echo(Hi: there_)", which
            // exercises shifted ':' and '_'.
            player.Press(Player.Backspace);
            player.Enter(" there_)");
            Assert.Equal(new[] { "User::Echo(Hi: there_)", "System::Hi: there_" }, player.Lines.Skip(count));
        }

        [Fact]
        public void AssignmentSetsEachTypeOfVariable()
        {
            player.Show(true);
            // The mixed cases show that names are matched without regard to case.
            player.Enter("int16_var = 16");
            player.Enter("INT32_VAR = 32");
            player.Enter("Int64_Var = 64");
            player.Enter("UInt16_Var = 160");
            player.Enter("UInt32_Var = 320");
            player.Enter("UInt64_Var = 640");
            player.Enter("Float_Var = 2.5");
            player.Enter("Double_Var = 0.25");
            player.Enter("Boolean_Var = true");
            // A value that does not parse leaves Int32_Var at 32, as the Names entry "Int32_Var =
            // 32" shows.
            player.Enter("Int32_Var = x");
            player.Enter("Lives = 4");

            Assert.Equal(16, (short)Int16Var);
            Assert.Equal(32, (int)Int32Var);
            Assert.Equal(64, Int64Var.Value);
            Assert.Equal(160, UInt16Var.Value);
            Assert.Equal(320u, UInt32Var.Value);
            Assert.Equal(640ul, UInt64Var.Value);
            Assert.Equal(2.5f, FloatVar.Value);
            Assert.Equal(0.25, DoubleVar.Value);
            Assert.True(BooleanVar);
            Assert.Contains("Int32_Var = 32", player.Names);
            Assert.Contains("Lives_Left = 3", player.Names);
        }

        [Fact]
        public void CallCallsTheGamesFunctionWithTheTextInBrackets()
        {
            string got = null;
            GameConsole.AddFunction("Greet", parameters => got = parameters);
            player.Show(true);
            // The malformed "Greet)(" runs first; the assertion only needs the well-formed call
            // after it to pass "some text", the text inside the brackets.
            player.Enter("Greet)(");
            player.Enter("Greet(some text)");
            Assert.Equal("some text", got);
            // Echo is never added by these tests, yet it prints its argument with a System::
            // prefix.
            player.Enter("Echo(hi)");
            Assert.Equal("System::hi", player.Lines.Last());
        }

        [Fact]
        public void AOnAPadRunsTheGuidesInputAsACommand()
        {
            player.Show(true);
            //a cancelled input runs nothing
            Console.SetIn(new StringReader(""));
            player.PressButton(Player.ButtonA);
            // The Guide's callback runs on a pool thread, so the test polls up to 100 × 50 ms,
            // five seconds, until the Guide closes.
            for (int i = 0; i < 100 && Microsoft.Xna.Framework.GamerServices.Guide.IsVisible; i++)
                Thread.Sleep(50);

            Console.SetIn(new StringReader("Echo(from the guide)\n"));
            player.PressButton(Player.ButtonA);
            // The same five-second wait, this time for the echoed line to appear.
            for (int i = 0; i < 100 && !player.Lines.Contains("System::from the guide"); i++)
                Thread.Sleep(50);
            Assert.Equal(new[] { "User::Echo(from the guide)", "System::from the guide" }, player.Lines.TakeLast(2));
        }

        [Fact]
        public void WriteLineFromTheGamePrintsASystemLine()
        {
            GameConsole.WriteLine("from the game");
            // An object is printed as its text, so 42 gives "System::42".
            GameConsole.WriteLine((object)42);
            Assert.Equal(new[] { "System::from the game", "System::42" }, player.Lines.TakeLast(2));
        }

        [Fact]
        public void ClosedConsoleDrawsNothingAndOpenOneDrawsItsPanel()
        {
            player.Show(false);
            // Picture draws only the console over a plain Scene fill, so a closed console leaves
            // every pixel Scene.
            Assert.All(player.Picture().Distinct(), pixel => Assert.Equal(Player.Scene, pixel));
            player.Show(true);
            Assert.NotEqual(Player.Scene, Player.At(player.Picture(), 0.41f, 0.5f));
        }

        /// <summary>
        /// Counts pixels with red above 200 in a band under the input box; at 800×600 that is
        /// roughly rows 501 to 522 and columns 344 to 560, stepping one pixel at a time.
        /// </summary>
        static int BrightPixelsUnderTheInputBox(Color[] picture)
        {
            int count = 0;
            for (float y = 0.835f; y < 0.87f; y += 1f / Player.Height)
                for (float x = 0.43f; x < 0.7f; x += 1f / Player.Width)
                    if (Player.At(picture, x, y).R > 200)
                        count++;
            return count;
        }

        [Fact]
        public void SuggestionsAreDrawnForInputThatStartsAName()
        {
            player.Show(true);
            // "Li" starts Lives and Lives_Left, so suggestion text appears; "Qz" starts no name
            // and draws none.
            player.Type("Li");
            Assert.NotEqual(0, BrightPixelsUnderTheInputBox(player.Picture()));
            player.Press(Player.Backspace);
            player.Press(Player.Backspace);
            player.Type("Qz");
            Assert.Equal(0, BrightPixelsUnderTheInputBox(player.Picture()));
            // These backspaces clear the input, so the next test does not find "Qz" already typed.
            player.Press(Player.Backspace);
            player.Press(Player.Backspace);
        }

        [Fact]
        public void ConsoleXMovesThePanel()
        {
            player.Show(true);
            Color[] before = player.Picture();
            player.Enter("Console_X = 0.05");
            Color[] after = player.Picture();
            // The panel is moved back to 0.4 before any assertion, so a failure cannot leave it
            // moved for later tests.
            player.Enter("Console_X = 0.4");
            Assert.Equal(Player.Scene, Player.At(before, 0.06f, 0.5f));
            Assert.NotEqual(Player.Scene, Player.At(before, 0.8f, 0.5f));
            Assert.NotEqual(Player.Scene, Player.At(after, 0.06f, 0.5f));
            Assert.Equal(Player.Scene, Player.At(after, 0.8f, 0.5f));
        }
    }
}
