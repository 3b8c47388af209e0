/*
 * Maps the setup's supported interface languages between three keys: a numeric code read from the
 * registry InterfaceLanguage value, the LCID of a .NET culture, and a resource id for the
 * language's display name. The static table drives a combo box for choosing a language. It also
 * drives the lookup of the starting language, which tries the per-user registry value, then the
 * per-machine value, then the OS UI language, then en-US. Finally, it applies the chosen language
 * to the current thread's cultures and to Resource.Culture. The model's ProductLanguage holds an
 * LCID, not the registry code.
 */
using System;
using System.Linq;
using System.Globalization;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System.Windows.Controls;
using System.Windows;
using Microsoft.Win32;

namespace FineReader.Setup.UI
{
    static class UiLanguages
    {
        /// <summary>
        /// One supported language: FObjLangCode is matched against the registry value, LangCode is
        /// the culture's LCID used by the model and the combo, and ResourceId names the display
        /// string.
        /// </summary>
        public class Language
        {
            public int FObjLangCode;
            public string FObjLangName;
            public string ResourceId;
            public CultureInfo CultureInfo;
            /// <summary>
            /// Computed from CultureInfo on each read, so it always agrees with the culture held by
            /// the entry.
            /// </summary>
            public int LangCode { get { return CultureInfo.LCID; } }
        }

        /// <summary>
        /// Table order is the combo order. Both FObjLangCode and LCID are unique here, and the
        /// SingleOrDefault lookups rely on that, since a duplicate would make them throw
        /// InvalidOperationException. Codes missing from the list, such as 10 to 13, match nothing
        /// and lead to the default language.
        /// </summary>
        private static readonly Language[] Languages =
        {
            new Language
            {
                FObjLangCode = 0,
                FObjLangName = "English",
                ResourceId = "Common_Language_EN",
                CultureInfo = new CultureInfo("en-US"),
            },
            new Language
            {
                FObjLangCode = 1,
                FObjLangName = "Russian",
                ResourceId = "Common_Language_RU",
                CultureInfo = new CultureInfo("ru-RU"),
            },
            new Language
            {
                FObjLangCode = 2,
                FObjLangName = "German",
                ResourceId = "Common_Language_DE",
                CultureInfo = new CultureInfo("de-DE"),
            },
            new Language
            {
                FObjLangCode = 3,
                FObjLangName = "French",
                ResourceId = "Common_Language_FR",
                CultureInfo = new CultureInfo("fr-FR"),
            },
            new Language
            {
                FObjLangCode = 4,
                FObjLangName = "Ukrainian",
                ResourceId = "Common_Language_UA",
                CultureInfo = new CultureInfo("uk-UA"),
            },
            new Language
            {
                FObjLangCode = 5,
                FObjLangName = "Spanish",
                ResourceId = "Common_Language_ES",
                CultureInfo = new CultureInfo("es-ES"),
            },
            new Language
            {
                FObjLangCode = 6,
                FObjLangName = "Italian",
                ResourceId = "Common_Language_IT",
                CultureInfo = new CultureInfo("it-IT"),
            },
            new Language
            {
                FObjLangCode = 7,
                FObjLangName = "Dutch",
                ResourceId = "Common_Language_NL",
                CultureInfo = new CultureInfo("nl-NL"),
            },
            new Language
            {
                FObjLangCode = 8,
                FObjLangName = "Danish",
                ResourceId = "Common_Language_DK",
                CultureInfo = new CultureInfo("da-DK"),
            },
            new Language
            {
                FObjLangCode = 9,
                FObjLangName = "Swedish",
                ResourceId = "Common_Language_SE",
                CultureInfo = new CultureInfo("sv-SE"),
            },
            new Language
            {
                FObjLangCode = 14,
                FObjLangName = "Slovak",
                ResourceId = "Common_Language_SK",
                CultureInfo = new CultureInfo("sk-SK"),
            },
            new Language
            {
                FObjLangCode = 15,
                FObjLangName = "Polish",
                ResourceId = "Common_Language_PL",
                CultureInfo = new CultureInfo("pl-PL"),
            },
            new Language
            {
                FObjLangCode = 16,
                FObjLangName = "Czech",
                ResourceId = "Common_Language_CS",
                CultureInfo = new CultureInfo("cs-CZ"),
            },
            new Language
            {
                FObjLangCode = 17,
                FObjLangName = "Hungarian",
                ResourceId = "Common_Language_HU",
                CultureInfo = new CultureInfo("hu-HU"),
            },
            new Language
            {
                FObjLangCode = 22,
                FObjLangName = "Greek",
                ResourceId = "Common_Language_GR",
                CultureInfo = new CultureInfo("el-GR"),
            },
            new Language
            {
                FObjLangCode = 23,
                FObjLangName = "Bulgarian",
                ResourceId = "Common_Language_BU",
                CultureInfo = new CultureInfo("bg-BG"),
            },
            new Language
            {
                FObjLangCode = 24,
                FObjLangName = "Turkish",
                ResourceId = "Common_Language_TR",
                CultureInfo = new CultureInfo("tr-TR"),
            },
            new Language
            {
                FObjLangCode = 26,
                FObjLangName = "Japanese",
                ResourceId = "Common_Language_JP",
                CultureInfo = new CultureInfo("ja-JP"),
            },
            new Language
            {
                FObjLangCode = 27,
                FObjLangName = "PortugueseBrazilian",
                ResourceId = "Common_Language_BR",
                CultureInfo = new CultureInfo("pt-BR"),
            },
            new Language
            {
                FObjLangCode = 62,
                FObjLangName = "Vietnamese",
                ResourceId = "Common_Language_VN",
                CultureInfo = new CultureInfo("vi-VN"),
            },
            new Language
            {
                FObjLangCode = 63,
                FObjLangName = "Korean",
                ResourceId = "Common_Language_KO",
                CultureInfo = new CultureInfo("ko-KR"),
            },
            new Language
            {
                FObjLangCode = 64,
                FObjLangName = "ChineseSimplified",
                ResourceId = "Common_Language_ZHS",
                CultureInfo = new CultureInfo("zh-CN"),
            },
            new Language
            {
                FObjLangCode = 65,
                FObjLangName = "ChineseTaiwan",
                ResourceId = "Common_Language_ZHT",
                CultureInfo = new CultureInfo("zh-TW"),
            }
        };
        public const int DefaultTransformLanguage = 1033; // English (United States)
        /// <summary>
        /// Read once during type initialization; it is an LCID and is only a candidate until
        /// validateProductLanguage checks it against the table.
        /// </summary>
        private static readonly int DefaultProductLanguage = NativeMethods.GetUserDefaultUILanguage();

        /// returns language USING locale in Desktop config.
        public static Language GetByLocale(int locale)
        {
            // Returns null when no entry has this LCID; callers check for null before using the
            // result.
            return Languages.SingleOrDefault(x => x.LangCode == locale);
        }

        public static Language GetByFObjLangCode(int code)
        {
            // Returns null for a code with no entry, such as 10.
            return Languages.SingleOrDefault(x => x.FObjLangCode == code);
        }

        public static void PrepareComboBox(
            ComboBox combo,
            int selectedLanguage)
        {
            // The items are rebuilt on every call, so calling again after a culture change
            // refreshes the labels.
            combo.Items.Clear();

            foreach (Language lang in Languages)
            {
                // GetString without a culture argument uses the thread's current UI culture, so
                // labels appear in whichever language was last applied.
                combo.Items.Add(new ComboBoxItem
                {
                    Content = Resource.ResourceManager.GetString(lang.ResourceId),
                    HorizontalAlignment = HorizontalAlignment.Stretch,
                    Tag = lang
                });
            }

            // The selection is matched by LCID; with no match, this method leaves the freshly
            // cleared combo without a selection.
            ComboBoxItem selectedItem = combo.Items.Cast<ComboBoxItem>()
                .SingleOrDefault(x => ((Language)x.Tag).LangCode == selectedLanguage);
            if (selectedItem != null)
            {
                combo.SelectedItem = selectedItem;
            }
        }
        /// applies language USING locale in Desktop config.
        public static bool UseLanguageFromModel(Model model)
        {
            // Leaves both thread cultures and Resource.Culture untouched when ProductLanguage has
            // no entry, and returns false.
            Language language = GetByLocale(model.ProductLanguage);
            if (language == null)
            {
                model.Log(LogLevel.Error, "*** ERROR: " + Constants.InvalidCommandLineErrorLog + " /Language=" +
                    model.ProductLanguage.ToString());
                return false;
            }

            // Setting both cultures on the current thread affects number and date formatting as
            // well as resource lookup.
            System.Threading.Thread.CurrentThread.CurrentCulture = language.CultureInfo;
            System.Threading.Thread.CurrentThread.CurrentUICulture = language.CultureInfo;

            // Returns true on the first call, when Resource.Culture is still null, or on a real
            // switch. Switching en-US to de-DE gives true; applying de-DE again gives false.
            bool changed = (Resource.Culture == null) || (!Resource.Culture.Equals(System.Threading.Thread.CurrentThread.CurrentCulture));
            // From here on, lookups through Resource use this culture regardless of the thread
            // they run on.
            Resource.Culture = System.Threading.Thread.CurrentThread.CurrentCulture;

            return changed;
        }

        /// applies language USING locale in Desktop.
        public static bool UseLanguageFromSelectedCombo(ComboBox combo, Model model)
        {
            // With no selection the model is not touched and the result is false.
            if (combo.SelectedItem == null)
                return false;
            Language language = (Language)((ComboBoxItem)combo.SelectedItem).Tag;

            // The comparison is by LCID; only when the language is unchanged does this method
            // reapply the cultures itself.
            bool changed = (model.ProductLanguage != language.LangCode);
            model.ProductLanguage = language.LangCode;

            // We don't want to trigger config apply twice
            if (!changed)
            {
                // We still need to reset UI language to original if selected language is the same
                if (!UseLanguageFromModel(model))
                    return false;
            }
            // Reached on both paths, so the method returns true even when the language changed but
            // was not applied here.
            model.Log(LogLevel.Verbose, "UI Language changed to $" + model.ProductLanguage.ToString());

            return true;
        }

        /// returns LangCode
        public static int GetLanguageCodeFromRegistry(Model model)
        {
            // The per-user key is read first and takes precedence; either key can be null when it
            // is absent, and the code checks for that.
            RegistryKey keyFrCurrent = RegistryWrap.OpenRegistryKey(
                RegistryWrap.KeyLocation.CurrentUser, Constants.Registry.KeyFineReader, false);
            RegistryKey keyFrMachineNew = RegistryWrap.OpenRegistryKey(
                RegistryWrap.KeyLocation.LocalMachine, Constants.Registry.KeyFineReader, false);

            object value = null;
            if (keyFrCurrent != null)
                value = keyFrCurrent.GetValue(Constants.Registry.ValueInterfaceLanguage);

            // The machine-wide value is consulted only when the current user has no value.
            if ((keyFrMachineNew != null) && (value == null))
                value = keyFrMachineNew.GetValue(Constants.Registry.ValueInterfaceLanguage);
            // Both keys are closed before the value is parsed; the null-conditional skips keys
            // that were not opened.
            keyFrCurrent?.Close();
            keyFrMachineNew?.Close();

            if (value != null)
            {
                try
                {
                    // A value of "2" finds the German entry and returns the LCID of de-DE. A
                    // non-number makes Parse throw, and an unknown code gives a null entry whose
                    // LangCode access throws; the empty catch swallows both and falls through to
                    // the default.
                    return GetByFObjLangCode(Int32.Parse(value.ToString())).LangCode;
                }
                catch
                { }
            }

            // Otherwise, use default UI language
            int productLanguage = validateProductLanguage(DefaultProductLanguage);
            // The log shows both the validated language and the raw OS language, which differ when
            // the OS language had no entry.
            model.Log(LogLevel.Verbose, string.Format("Language detected: {0}. Default language: {1}",
                productLanguage, DefaultProductLanguage));

            return productLanguage;
        }
        /// <summary>
        /// An OS UI language of en-GB (LCID 2057) has no entry and yields 1033; ru-RU has an entry
        /// and returns its own LCID.
        /// </summary>
        static int validateProductLanguage(int defaultProductLanguage)
        {
            Language language = GetByLocale(defaultProductLanguage);
            if (language != null)
            {
                return language.LangCode;
            }
            else
            {   // if there is no translation, use English (United States)
                return DefaultTransformLanguage;
            }
        }
        /// <summary>
        /// The codes are returned in table order, including the gaps in numbering.
        /// </summary>
        public static int[] GetFObjLangCodes()
        {
            return Languages.Select(lang => lang.FObjLangCode).ToArray();
        }
    }
}
