/*
 * Covers the string helpers: integer splitting, shortening, gzip compression, search and replace
 * with a chosen comparison, cleaning, natural sort keys, conversions, coalescing, trimming, casing
 * and adding a prefix or suffix. Each test sets edge cases such as null, blank or short input
 * beside the ordinary result.
 */
using System;
using System.Globalization;
using System.Linq;
using CydaTec.Core.Extensions;
using Xunit;

namespace CydaTec.Core.Tests
{
    public class StringExtensionsTests
    {
        [Fact]
        public void SplitIntoIntegers_SplitsOnTheChosenSeparatorsAndSkipsNonNumbers()
        {
            // With no mode given the split uses comma and semicolon. "x" and the empty piece
            // between ",," are skipped, and duplicates are kept.
            Assert.Equal(new[] { 1, 2, 3, 2 }, "1, 2;x;3,,2".SplitIntoIntegers());
            Assert.Equal(new[] { 1, 2, 3 }, ("1 2" + Environment.NewLine + "3").SplitIntoIntegers(SplitMode.Space | SplitMode.NewLine));
            // The distinct variant keeps the order of first appearance, so "3;3,1" gives 3 then 1.
            Assert.Equal(new[] { 3, 1 }, "3;3,1".SplitIntoDistinctIntegers());
            Assert.Empty(" ".SplitIntoIntegers());
            Assert.Empty("x;y".SplitIntoDistinctIntegers());
            // The separators come in flag order, comma before semicolon.
            Assert.Equal(new[] { ",", ";" }, SplitMode.CommaOrSemicolon.GetSplitSeparators());
        }

        [Fact]
        public void Shortening_CutsAsNamed()
        {
            Assert.Equal("He", "Hello".Left(2));
            Assert.Equal("llo", "Hello".Right(3));
            // With a limit of 20, the first ten and the last five characters are kept around " ...
            // " (10 + 5 + 5 = 20). With a limit of 8, four leading characters are kept and no
            // tail. A string within the limit is returned as it is.
            Assert.Equal("abcdefghij ... z0123", "abcdefghijklmnopqrstuvwxyz0123".Abbreviate(20));
            Assert.Equal("short", "short".Abbreviate(20));
            Assert.Equal("abcd ... ", "abcdefghijklmnop".Abbreviate(8));
            Assert.Equal("abc", "abc".Left(5));
            Assert.Equal("abc", "abc".Right(5));
            // Ellipsis does not cut inside a word; the word that crosses the limit is kept whole.
            // Text with no space to break at is returned whole.
            Assert.Equal("Some long...", "Some long text".Ellipsis(6));
            Assert.Equal("Somelongtext", "Somelongtext".Ellipsis(6));
        }

        [Fact]
        public void Compression_RoundTripsThroughGzip()
        {
            var bytes = "héllo héllo héllo".CompressAsBytes();
            // 0x1f 0x8b is the gzip header. The accented text survives the round trip.
            Assert.Equal(new byte[] { 0x1f, 0x8b }, bytes.Take(2));
            Assert.Equal("héllo héllo héllo", bytes.DecompressFromBytes());
            Assert.Equal("héllo", "héllo".Compress().Decompress());
            // For empty input the byte form gives null and the string form gives an empty string.
            Assert.Null("".CompressAsBytes());
            Assert.Equal("", "".Compress());
        }

        [Fact]
        public void SearchAndReplace_UseTheChosenComparison()
        {
            // These are called through the class name so that these overloads run rather than
            // string instance methods of the same shape.
            Assert.True(StringExtensions.Contains("Hello", "ELL", StringComparison.OrdinalIgnoreCase));
            Assert.False(StringExtensions.Contains(null, "a", StringComparison.Ordinal));
            Assert.True("Hello".ContainsAnyOf(StringComparison.OrdinalIgnoreCase, "x", "LL"));
            Assert.False("Hello".ContainsAllOf(StringComparison.OrdinalIgnoreCase, "h", "z"));
            // Each listed character is replaced, and a run of them becomes one "|", so ", " and
            // ";;" each turn into a single bar.
            Assert.Equal("a|b|c", "a, b;;c".Replace(new[] { ',', ';', ' ' }, "|"));
            // Every match is replaced whatever its case, and the rest of the text is left as it
            // was.
            Assert.Equal("bye, bye!", StringExtensions.Replace("Hello, hello!", "HELLO", "bye", StringComparison.OrdinalIgnoreCase));
        }

        [Fact]
        public void Cleaning_RemovesTagsAccentsAndNewLines()
        {
            // Tags are removed and "&nbsp;" is dropped rather than turned into a space, so the two
            // words run together.
            Assert.Equal("Hithere", "<b>Hi</b>&nbsp;there".StripHtmlTags());
            Assert.Equal("Ola Cao", "Olá Ção".RemoveDiacritics());
            Assert.Equal("ab", "a\r\nb".RemoveNewLines());
            // The quote becomes \", the newline \n, and another control character \x with two hex
            // digits.
            Assert.Equal("a\\\"b\\n\\x01", "a\"b\n\u0001".EscapeString());
            Assert.Throws<ArgumentNullException>(() => ((string)null).EscapeString());
            // A string of only whitespace counts as empty.
            Assert.Null(" ".NullIfEmpty());
            Assert.Equal("x", "x".NullIfEmpty());
        }

        [Fact]
        public void Naturalize_SortsNumbersAsAPersonWould()
        {
            // The keys are compared ordinally, so Naturalize has to make text order agree with
            // numeric order. "1.25" sorting before "1.5" shows that the part after the point is
            // compared as a decimal fraction, not as the whole numbers 25 and 5.
            var sorted = new[] { "file10", "file2", "file1.5", "file1.25" }.OrderBy(s => s.Naturalize(), StringComparer.Ordinal);

            Assert.Equal(new[] { "file1.25", "file1.5", "file2", "file10" }, sorted);
            // A run of spaces gives the same key as a single space.
            Assert.Equal("a b".Naturalize(), "a   b".Naturalize());
        }

        [Fact]
        public void Conversions_TellWhetherTheyConverted()
        {
            Assert.True("42".TryConvertTo<int>(out var number));
            Assert.Equal(42, number);
            // When the conversion fails, the out value is the type's default.
            Assert.False("x".TryConvertTo<int>(out var failed));
            Assert.Equal(0, failed);
            // The explicit culture here writes decimals with a comma, so "1,5" parses as 1.5.
            Assert.True("1,5".TryConvertTo<double>(new CultureInfo("pt-PT"), out var fraction));
            Assert.Equal(1.5, fraction);
            // The converter overload returns false when the function throws, rather than passing
            // the exception on.
            Assert.True("7".TryConvertTo(s => int.Parse(s) * 2, out var doubled));
            Assert.Equal(14, doubled);
            Assert.False("x".TryConvertTo(s => int.Parse(s), out _));

            // Year, month and day are accepted with dashes and unpadded fields, or as eight
            // digits. A day followed by a month name fails and leaves DateTime.MinValue.
            Assert.True("2024-3-5".TryParseDate(out var date));
            Assert.Equal(new DateTime(2024, 3, 5), date);
            Assert.True("20240305".TryParseDate(out _));
            Assert.False("5 March".TryParseDate(out var none));
            Assert.Equal(DateTime.MinValue, none);
        }

        [Fact]
        public void StringCoalesce_GivesTheFirstNonEmpty()
        {
            Assert.Equal("a", StringExtensions.StringCoalesce(new[] { null, "", "a", "b" }));
            Assert.Null(StringExtensions.StringCoalesce(new[] { null, "" }));
            // In the instance form the receiver is tried first and then each argument in order.
            Assert.Equal("x", "".StringCoalesce(null, "x"));
            Assert.Equal("base", "base".StringCoalesce("x"));
        }

        [Fact]
        public void SplitAndTrim_AndLastPortion()
        {
            // Each piece is trimmed and empty pieces are dropped, so blank input gives an empty
            // result.
            Assert.Equal(new[] { "a", "b", "c" }, " a , b ,, c ".SplitAndTrim(new[] { ',' }));
            Assert.Empty(" ".SplitAndTrim(new[] { ',' }));
            // The piece after the last of any listed separator is returned. Without a separator
            // the whole string comes back, and a null list of separators throws.
            Assert.Equal("c", "a/b\\c".GetLastPortion(new[] { '/', '\\' }));
            Assert.Equal("abc", "abc".GetLastPortion(new[] { '/' }));
            Assert.Throws<ArgumentNullException>(() => "a".GetLastPortion(null));
        }

        [Fact]
        public void WordingAndSnakeCase()
        {
            Assert.Equal("Hello world", "HelloWorld".Wordify());
            Assert.Equal("hello_world", "HelloWorld".ToSnakeCase());
            // A run of capitals stays one word up to its last capital, which starts the next word;
            // a space becomes an underscore.
            Assert.Equal("http_server", "HTTPServer".ToSnakeCase());
            Assert.Equal("hello_world", "hello world".ToSnakeCase());
        }

        [Fact]
        public void PrefixAndSuffix_AreAddedOnce()
        {
            // The prefix or suffix is added only when it is missing, unless true forces it. Null
            // input gives an empty string.
            Assert.Equal("/path", "path".PrefixWith("/"));
            Assert.Equal("/path", "/path".PrefixWith("/"));
            Assert.Equal("//path", "/path".PrefixWith("/", true));
            Assert.Equal("path/", "path/".SuffixWith("/"));
            Assert.Equal("path//", "path/".SuffixWith("/", true));
            Assert.Equal("", ((string)null).PrefixWith("/"));
        }
    }
}
