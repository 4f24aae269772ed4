/*
 * Checks the SQL LIKE matcher and the two edit-distance counters against small inputs worked by
 * hand. The LIKE cases cover the percent and underscore wildcards, bracketed lists and ranges with
 * caret negation, and matching that ignores case. The distance cases compare plain edits with
 * edits that also count a swap of neighbours.
 */
using CydaTec.Core.Extensions;
using Xunit;

namespace CydaTec.Core.Tests
{
    public class AlgorithmTests
    {
        [Fact]
        public void SqlLike_MatchesWildcardsAndCharacterLists()
        {
            Assert.True("Hello".SqlLike("h%O"));
            Assert.True("Hello".SqlLike("he%"));
            Assert.True("Hello".SqlLike("_ello"));
            Assert.True("hello".SqlLike("[a-h]ello"));
            Assert.True("bat".SqlLike("[abc]at"));
            Assert.True("xello".SqlLike("[^a-h]ello"));
            Assert.False("hello".SqlLike("[^a-h]ello"));
            Assert.False("zello".SqlLike("[a-h]ello"));
            Assert.False("Hello".SqlLike("h%x"));
            // A pattern has to cover the whole input, so an extra or a missing character at either
            // end makes the match fail.
            Assert.False("Hello!".SqlLike("hello"));
            Assert.False("Hell".SqlLike("hello"));
            Assert.False("abcc".SqlLike("abc"));
            // Against "aaab" the percent may take only the first "a" so that "aab" is left to
            // match; a percent that kept every leading "a" would fail here.
            Assert.True("aaab".SqlLike("%aab"));
            Assert.True("xabc".SqlLike("%[ab]bc"));
            Assert.True("abc".SqlLike("a%_c"));
        }

        [Fact]
        public void SqlLikeIgnoreDiacritics_IgnoresAccents()
        {
            Assert.True("Olá".SqlLikeIgnoreDiacritics("ola"));
            Assert.True("ola".SqlLikeIgnoreDiacritics("Ol[á]"));
            // Plain SqlLike treats "á" and "a" as different characters.
            Assert.False("Olá".SqlLike("ola"));
        }

        [Fact]
        public void Levenshtein_CountsEdits()
        {
            Assert.Equal(3, Levenshtein.Compute("kitten", "sitting"));
            // Without the third argument case counts, so all three letters differ; passing true
            // makes the same pair equal.
            Assert.Equal(3, Levenshtein.Compute("ABC", "abc"));
            Assert.Equal(0, Levenshtein.Compute("ABC", "abc", true));
            // Plain Levenshtein needs two substitutions to turn "ab" into "ba", while the Damerau
            // variant counts one transposition.
            Assert.Equal(2, Levenshtein.Compute("ab", "ba"));
            Assert.Equal(1, Levenshtein.DamerauLevenshteinDistance("ab", "ba"));
            Assert.Equal(3, Levenshtein.DamerauLevenshteinDistance("kitten", "sitting"));
            Assert.Equal(0, Levenshtein.DamerauLevenshteinDistance("AbC", "aBc", true));
        }
    }
}
