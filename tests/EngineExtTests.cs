/*
 * Tests the Engine extension methods that read bundle variables as strings, bools and ints. Values
 * are put into the fake engine's StringVariables dictionary, and the lookups go through
 * App.Current.Engine. A failed lookup returns false, and a missing string variable also gives an
 * empty string and writes a Standard-level log message.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Xunit;

namespace FineReader.Setup.UI.Tests
{
    public class EngineExtTests
    {
        [Fact]
        public void StringVariablesComeFromEngineAndMissingOnesAreLogged()
        {
            Harness.Start();
            // A 200-character value checks that long strings come back whole.
            string longValue = new string('x', 200);
            Harness.Engine.StringVariables["Long"] = longValue;
            Engine engine = App.Current.Engine;

            Assert.True(engine.TryGetStringVariable("Long", out string value));
            Assert.Equal(longValue, value);
            Assert.False(engine.TryGetStringVariable("Missing", out value));
            Assert.Equal("", value);
            Assert.Contains("Standard: Variable 'Missing' wasn't found in Engine variables.", Harness.Engine.Messages);
        }

        [Fact]
        public void BoolAndIntVariablesFollowTheirRules()
        {
            Harness.Start();
            foreach (var pair in new[] { ("T", "TRUE"), ("F", "false"), ("One", "1"), ("Yes", "yes"), ("Number", "42"), ("Text", "abc") })
            {
                Harness.Engine.StringVariables[pair.Item1] = pair.Item2;
            }
            Engine engine = App.Current.Engine;

            // Bool parsing accepts TRUE in any case and 1 as true.
            Assert.True(engine.TryGetBoolVariable("T", out bool flag) && flag);
            Assert.True(engine.TryGetBoolVariable("F", out flag) && !flag);
            Assert.True(engine.TryGetBoolVariable("One", out flag) && flag);
            // "yes" still counts as a successful read, but its value is false.
            Assert.True(engine.TryGetBoolVariable("Yes", out flag) && !flag);
            Assert.False(engine.TryGetBoolVariable("Missing", out flag));
            Assert.True(engine.TryGetIntVariable("Number", out int number));
            Assert.Equal(42, number);
            // Non-numeric text fails the int lookup instead of throwing.
            Assert.False(engine.TryGetIntVariable("Text", out number));
        }
    }
}
