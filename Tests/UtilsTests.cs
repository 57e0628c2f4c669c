/*
 * Pins down the LanteMex bit, dialogue-string and localization helpers with plain input-output
 * assertions. It also covers the Dialect type, which joins a Language to an optional region or
 * suffix. Several cases check fallbacks: unknown codes map to english or Region.none, null
 * dialogue text gives empty output, and an unrecognised dialect name falls back to english.
 */
using System.Collections;
using LanteMex;
using NUnit.Framework;

namespace Tests
{
    public class UtilsTests
    {
        [Test]
        public void BitStringsBothWays()
        {
            // Bits are written in index order, index 0 first.
            Assert.AreEqual("101", Utils.BitArrayToBitString(new BitArray(new[] { true, false, true })));
            // Any character other than '1' reads as a false bit, so "1x1" comes back as "101".
            Assert.AreEqual("101", Utils.BitArrayToBitString(Utils.BitStringToBitArray("1x1")));
            // An empty bit string still prints as a single "0".
            Assert.AreEqual("0", Utils.BitArrayToBitString(Utils.BitStringToBitArray("")));
        }

        [Test]
        public void DialogueStringsAndWordCounts()
        {
            // Lowercase <b> tags and named placeholders like {name} are removed while their
            // surrounding spaces stay, and numeric placeholders like {3} survive.
            Assert.AreEqual("Hi , {3} left", Utils.FilterDialogueString("<b>Hi</b> {name}, {3} left"));
            // Uppercase tags are kept, and an unclosed brace drops everything from it to the end.
            Assert.AreEqual("Go <B>now</B> ", Utils.FilterDialogueString("Go <B>now</B> {unclosed"));
            Assert.AreEqual(string.Empty, Utils.FilterDialogueString(null));
            // Counts "two", "words" and "{3}": tags and named placeholders vanish, the numeric
            // placeholder counts, and runs of spaces count once.
            Assert.AreEqual(3, Utils.GetFilteredDialogueStringWordCount("<i>two</i>  {x} words {3} "));
            Assert.AreEqual(0, Utils.GetFilteredDialogueStringWordCount(null));
            Assert.AreEqual(2, Utils.GetWordCount("  two  words "));
            Assert.IsFalse(Utils.DesignMode);
        }

        [Test]
        public void LanguageAndRegionCodes()
        {
            Assert.AreEqual("fr", Localization.GetLanguageCode(Language.french));
            // Code lookup ignores case, and an unknown code falls back to english.
            Assert.AreEqual(Language.french, Localization.GetLanguageFromCode("FR"));
            Assert.AreEqual(Language.english, Localization.GetLanguageFromCode("xx"));
            Assert.IsTrue(Localization.IsValidLanguageCode("zhs"));
            Assert.IsFalse(Localization.IsValidLanguageCode("xx"));
            Assert.AreEqual("se", Localization.GetRegionCode(Region.sweden));
            Assert.AreEqual(Region.traditional_chinese, Localization.GetRegionFromCode("cht"));
            Assert.AreEqual(Region.none, Localization.GetRegionFromCode(""));
            Assert.AreEqual("de", Localization.GetDefaultRegionForLanguage(Language.german));
            // English defaults to the "us" region rather than a code matching its language code.
            Assert.AreEqual("us", Localization.GetDefaultRegionForLanguage(Language.english));
            Assert.IsTrue(Localization.IsEuropean(Language.polish));
            Assert.IsFalse(Localization.IsEuropean(Language.japanese));
            Assert.IsTrue(Localization.DoesLanguageUseSpacesBeforePuncuation(Language.french));
            Assert.IsFalse(Localization.DoesLanguageUseSpacesBeforePuncuation(Language.german));
            Assert.AreEqual("Traditional Chinese", Localization.GetDisplayName(Language.tchinese));
        }

        [Test]
        public void DialectsFromLanguagesAndStrings()
        {
            Assert.AreEqual("french_ca", new Dialect(Language.french, "ca").ToString());
            Assert.AreEqual("german", new Dialect(Language.german).ToString());

            // Text before the first underscore names the language, and the rest, leading
            // underscore included, becomes Suffix.
            Dialect parsed = new Dialect("german_x_y");
            Assert.AreEqual(Language.german, parsed.Language);
            Assert.AreEqual("_x_y", parsed.Suffix);

            // Unlike code lookup, the capitalised name is not recognised, so the dialect falls
            // back to english.
            Assert.AreEqual("english", new Dialect("French").ToString());
            Assert.AreEqual(Localization.DefaultLanguage, new Dialect().Language);
        }
    }
}
