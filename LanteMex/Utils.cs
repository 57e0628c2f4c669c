/*
 * Provides static helpers for tools: a design-time check, conversion between BitArray and strings
 * of '0' and '1', removal of markup from dialogue text with word counts of the result, a Dialect
 * type that pairs a Language with an optional name, and a Localization table that maps languages
 * and regions to codes and display names. Dialect falls back to Localization.DefaultLanguage when
 * it is built without a language or with one that cannot be parsed. Localization finds codes by
 * casting enum values to array indexes, so its arrays depend on enum order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;

namespace LanteMex
{
    public static class Utils
    {
        private static string ProcessName { get; set; }

        private static bool SuppressPopups { get; set; }

        public static bool DesignMode
        {
            get
            {
                // Checking the LicenseUsageMode is the stock method, but the VS license process randomly fails
                // occaisionally during DesignMode checks, so we need to check if we're running under the VS process (devenv)
                // as well for an edge case handler
                if (string.IsNullOrEmpty(ProcessName))
                    ProcessName = Process.GetCurrentProcess().ProcessName;

                return (LicenseManager.UsageMode == LicenseUsageMode.Designtime || ProcessName == "devenv");
            }
        }

        /// <summary>
        /// Writes bit 0 first, one character per bit; for example true, false, true gives "101",
        /// and an empty array gives an empty string.
        /// </summary>
        public static string BitArrayToBitString(BitArray bitArray)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < bitArray.Count; i++)
                sb.Append(bitArray.Get(i) ? "1" : "0");

            return sb.ToString();
        }

        /// <summary>
        /// Each character becomes the bit at the same index, and any character other than '1' gives
        /// false, so "1x1" gives true, false, true. Null or empty input yields a one-bit array
        /// holding false, so an empty array converted to a string and back returns with one bit.
        /// </summary>
        public static BitArray BitStringToBitArray(string text)
        {
            if (string.IsNullOrEmpty(text))
                return new BitArray(1);

            BitArray b = new BitArray(text.Length);
            char[] current = text.ToCharArray();

            for (int i = 0; i < text.Length; i++)
            {
                if (current[i] == '1')
                    b.Set(i, true);
            }

            return b;
        }

        /// <summary>
        /// Removes lowercase b, i and u tags, then strips each brace-enclosed section unless its
        /// inside parses as an integer. Null or empty input returns an empty string, so callers
        /// never receive null.
        /// </summary>
        public static string FilterDialogueString(string sourceString)
        {
            if (string.IsNullOrEmpty(sourceString))
                return string.Empty;

            string newString = sourceString;
            int num = 0;

            // Only these exact lowercase forms are removed; "<B>" or a tag with attributes stays.
            newString = newString.Replace("<b>", string.Empty);
            newString = newString.Replace("</b>", string.Empty);
            newString = newString.Replace("<i>", string.Empty);
            newString = newString.Replace("</i>", string.Empty);
            newString = newString.Replace("<u>", string.Empty);
            newString = newString.Replace("</u>", string.Empty);

            // Filter out {...} tags, keeping those that hold an integer
            int searchStart = 0;
            while (newString.IndexOf("{", searchStart) >= 0)
            {
                int start = newString.IndexOf("{", searchStart);
                // end is one past the first '}' at or after start, or the string length when no
                // '}' follows, so an unclosed "{abc" is removed through the end of the text.
                int end = newString.Substring(start).Contains("}") ? newString.Substring(start).IndexOf("}") + 1 + start : newString.Length;

                if (start >= end)
                    break;

                string toRemove = newString.Substring(start, end - start);

                // "{}" has length 2 and is always removed. int.TryParse accepts a sign and
                // surrounding spaces, so "{-3}" and "{ 7 }" are kept. Replace removes every
                // occurrence of the same text, not only this one. Example: "Hi {name}, {3} left"
                // gives "Hi , {3} left", and "{a{1}}" loses the span "{a{1}", which leaves "}".
                if (toRemove.Length <= 2 || !int.TryParse(toRemove.Substring(1, (toRemove.Length - 2)), out num))
                    newString = newString.Replace(toRemove, "");
                else
                    searchStart = end;
             }

            return newString;
        }

        public static int GetFilteredDialogueStringWordCount(string sourceString)
        {
            // The filter turns null into an empty string, which GetWordCount needs because it
            // cannot enumerate null.
            string fixedString = FilterDialogueString(sourceString);
            return GetWordCount(fixedString);
        }

        /// <summary>
        /// Counts maximal runs of non-whitespace characters: a word is counted when whitespace ends
        /// it, and the last word is counted after the loop. Example: "  two  words " gives 2, and
        /// an all-whitespace string gives 0. Passing null throws.
        /// </summary>
        public static int GetWordCount(string sourceString)
        {
            bool wordFound = false;
            int wordCount = 0;
            foreach (char c in sourceString)
            {
                if (char.IsWhiteSpace(c) == true)
                {
                    if (wordFound == true)
                    {
                        wordCount++;
                    }
                    wordFound = false;
                }
                else
                {
                    wordFound = true;
                }
            }
            if (wordFound == true)
            {
                wordCount++;
            }
            return wordCount;
        }
    }

    /// <summary>
    /// Pairs a Language with an optional dialect name, and ToString joins them with an underscore;
    /// french with Name "ca" gives "french_ca", and the string constructor parses that form back.
    /// </summary>
    public class Dialect
    {
        public Language Language { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Empty when Name is null or empty, so ToString then gives only the language name.
        /// </summary>
        public string Suffix
        {
            get
            {
                if (!string.IsNullOrEmpty(Name))
                    return "_" + Name;
                else
                    return string.Empty;
            }
        }

        public Dialect()
        {
            Language = Localization.DefaultLanguage;
            Name = string.Empty;
        }

        public Dialect(Language language)
        {
            Language = language;
            Name = string.Empty;
        }

        public Dialect(Language language, string name)
        {
            Language = language;
            Name = name;
        }

        /// <summary>
        /// Splits at the first underscore only when text follows it, so "german_x_y" gives german
        /// with Name "x_y". With "english_" the underscore stays in the parsed text, so the parse
        /// fails and the default language is used. languageString must not be null, because
        /// Contains runs before any check.
        /// </summary>
        public Dialect(string languageString)
        {
            if (languageString.Contains("_") && (languageString.Length > (languageString.IndexOf("_") + 1)))
            {
                Name = languageString.Substring(languageString.IndexOf("_") + 1);
                languageString = languageString.Remove(languageString.IndexOf("_"));
            }
            else
            {
                Name = string.Empty;
            }

            try
            {
                // Enum.Parse is case-sensitive here and also accepts numeric strings, so "French"
                // fails and falls back, while "1" gives whichever Language member has the value 1.
                Language = (Language)Enum.Parse(typeof(Language), languageString);
            }
            catch
            {
                Language = Localization.DefaultLanguage;
            }
        }

        public override string ToString()
        {
            return Language.ToString() + Suffix;
        }
    }



    //**************************************
    // Localization
    //**************************************
    public class Localization
    {
        private const Language s_defaultLanguage = Language.english;
        private const Region s_defaultRegion = Region.none;

        public static Language DefaultLanguage { get { return s_defaultLanguage; } }
        public static Region DefaultRegion { get { return s_defaultRegion; } }

        public static string GetLanguageCode(Language language)
        {
            // Indexes s_languageData by the enum's integer value, so a value beyond the table
            // throws IndexOutOfRangeException.
            return s_languageData[(int)(language)].m_languageCode;
        }

        public static bool IsEuropean(Language language)
        {
            return s_languageData[(int)(language)].m_european;
        }

        public static string GetRegionCode(Region region)
        {
            return s_regionCode[(int)(region)];
        }

        /// <summary>
        /// Returns the region's code string rather than the Region, going through the language's
        /// default region in s_languageData.
        /// </summary>
        public static string GetDefaultRegionForLanguage(Language language)
        {
            return GetRegionCode(s_languageData[(int)(language)].m_defaultRegion);
        }

        /// <summary>
        /// The comparison ignores case, so "FR" gives french. Unknown or empty codes also return
        /// DefaultLanguage, which looks the same as a real English match; IsValidLanguageCode tells
        /// the two apart.
        /// </summary>
        public static Language GetLanguageFromCode(string code)
        {
            if (string.IsNullOrEmpty(code))
                return DefaultLanguage;

            foreach (Language language in Enum.GetValues(typeof(Language)))
            {
                if (string.Compare(code, GetLanguageCode(language), true) == 0)
                    return language;
            }

            return DefaultLanguage;
        }

        public static bool IsValidLanguageCode(string code)
        {
            if (string.IsNullOrEmpty(code))
                return false;

            foreach (Language language in Enum.GetValues(typeof(Language)))
            {
                if (string.Compare(code, GetLanguageCode(language), true) == 0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Empty input returns Region.none before the loop, so a search never matches the
        /// empty-string entry in s_regionCode, and unknown codes also give Region.none.
        /// </summary>
        public static Region GetRegionFromCode(string code)
        {
            if (string.IsNullOrEmpty(code))
                return Region.none;

            foreach (Region region in Enum.GetValues(typeof(Region)))
            {
                if (string.Compare(code, GetRegionCode(region), true) == 0)
                    return region;
            } 

            return Region.none;
        }

        /// <summary>
        /// Only French returns true, and every other language returns false.
        /// </summary>
        public static bool DoesLanguageUseSpacesBeforePuncuation(Language language)
        {
            switch (language)
            {
                case Language.french: // French
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }

        /// <summary>
        /// Any value not listed, such as an out-of-range cast, returns an empty string.
        /// </summary>
        public static string GetDisplayName(Language language)
        {
            switch (language)
            {
                case Language.english: // English
                    {
                        return "English";
                    }
                case Language.french: // French
                    {
                        return "French";
                    }
                case Language.german: // German
                    {
                        return "German";
                    }
                case Language.spanish: // Spanish
                    {
                        return "Spanish";
                    }
                case Language.italian: // Italian
                    {
                        return "Italian";
                    }
                case Language.dutch: // Dutch
                    {
                        return "Dutch";
                    }
                case Language.portuguese: // Portuguese
                    {
                        return "Portuguese";
                    }
                case Language.russian: // Russian
                    {
                        return "Russian";
                    }
                case Language.japanese: // Japanese
                    {
                        return "Japanese";
                    }
                case Language.korean: // Korean
                    {
                        return "Korean";
                    }
                case Language.tchinese: // Traditional Chinese
                    {
                        return "Traditional Chinese";
                    }
                case Language.schinese: // Simplified Chinese
                    {
                        return "Simplified Chinese";
                    }
                case Language.finnish: // Finnish
                    {
                        return "Finnish";
                    }
                case Language.swedish: // Swedish
                    {
                        return "Swedish";
                    }
                case Language.danish: // Danish
                    {
                        return "Danish";
                    }
                case Language.norwegian: // Norwegian
                    {
                        return "Norwegian";
                    }
                case Language.polish: // Polish
                    {
                        return "Polish";
                    }
                default:
                    {
                        return string.Empty;
                    }
            }
        }

        /// <summary>
        /// Holds one row per language: its code, whether it counts as European, and the Region used
        /// as its default.
        /// </summary>
        private struct LanguageData
        {
            public string m_languageCode;
            public bool m_european;
            public Region m_defaultRegion;

            public LanguageData(string languageCode, bool european, Region defaultRegion)
            {
                m_languageCode = languageCode;
                m_european = european;
                m_defaultRegion = defaultRegion;
            }
        }

        /// <summary>
        /// Rows are read by (int)language, so they must stay in the same order as the Language
        /// enum; the trailing comments name the member each row belongs to.
        /// </summary>
        private static LanguageData[] s_languageData = new LanguageData[] {
                                                                             new LanguageData("en", true, Region.united_states), // english
                                                                             new LanguageData("fr", true, Region.france), // french
                                                                             new LanguageData("de", true, Region.germany), // german
                                                                             new LanguageData("es", true, Region.spain), // spanish
                                                                             new LanguageData("it", true, Region.italy), // italian
                                                                             new LanguageData("nl", true, Region.netherlands), // dutch
                                                                             new LanguageData("pt", true, Region.portugal), // portuguese
                                                                             new LanguageData("ru", true, Region.russia), // russian
                                                                             new LanguageData("ja", false, Region.japan), // japanese
                                                                             new LanguageData("ko", false, Region.korea), // korean
                                                                             new LanguageData("zht", false, Region.traditional_chinese), // tchinese
                                                                             new LanguageData("zhs", false, Region.china), // schinese
                                                                             new LanguageData("fi", true, Region.finland), // finnish
                                                                             new LanguageData("sw", true, Region.sweden), // swedish
                                                                             new LanguageData("da", true, Region.denmark), // danish
                                                                             new LanguageData("no", true, Region.norway), // norwegian
                                                                             new LanguageData("pl", true, Region.poland)  // polish
                                                                         };

        private static string[] s_regionCode = new string[] { // This array's order must match Region enum's order
                "", // Language independent:
                "us", "jp", // NTSC Regions
                "ca", "tw", "hk", // PAL-M Regions
                "gb", "ie", "be", "lu", "nl", "fr", "de", "at", "ch", "it", "pt", "dk", "fi", "no", "se", // PAL-B/G Regions
                "au", "nz", // PAL-I Regions
                "es", "ru", "ae", "za", "sg", "kr", "bg", "hr", "ro", "si", "cz", "hu", "pl", "sk", "tr", "sa", "bh", "kw", "lb", "om", "qa", "il", "mt", "is", "gr", "cy", "in", // Other Europe/Middle Eastern Regions
                "mx", "cl", "pe", "ar", "co", "br", // South America
                "my", "id", "th", "cn", "cht" // Asia
        };
    }
}
