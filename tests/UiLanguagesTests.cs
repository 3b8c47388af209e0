/*
 * Tests how setting Model.ProductLanguage switches the resource culture and the UI thread culture.
 * A value the setup does not know is refused: the previous culture stays and an
 * invalid-command-line error is logged.
 */
using System.Globalization;
using Xunit;

namespace FineReader.Setup.UI.Tests
{
    public class UiLanguagesTests
    {
        [Fact]
        public void KnownLanguageSwitchesCultures()
        {
            Model model = Harness.Start();

            model.ProductLanguage = 1031;

            Assert.Equal("de-DE", Resource.Culture.Name);
            Assert.Equal("de-DE", CultureInfo.CurrentUICulture.Name);
            // After a successful switch, UseLanguageFromModel reports false.
            Assert.False(UiLanguages.UseLanguageFromModel(model));
        }

        [Fact]
        public void UnknownLanguageIsRefused()
        {
            Model model = Harness.Start();
            // A known language is set first so the failed switch afterwards can be shown to keep
            // it.
            model.ProductLanguage = 1033;

            model.ProductLanguage = 2057;

            Assert.False(UiLanguages.UseLanguageFromModel(model));
            Assert.Equal("en-US", Resource.Culture.Name);
            Assert.Contains("Error: FineReader.Setup.UI.Model: *** ERROR: Invalid command line. /Language=2057", Harness.Engine.Messages);
        }
    }
}
