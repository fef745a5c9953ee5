/*
 * Pins down what Utils.SplitIntoRomajiCharacters returns: the syllable split of a phrase, the
 * lowering of upper-case input, and the results for input that matches no syllable and for empty
 * input.
 */
using System.Collections.Generic;
using Xunit;

namespace VocMgr.Tests
{
  public class UtilsTests
  {
    [Fact]
    public void AutoSplitTakesLongestSyllableFirstAndKeepsTheSpace()
    {
      // The expected list starts with "chi" rather than a shorter piece, and the space between the
      // two words is an entry of its own.
      Assert.Equal( new List<string> { "chi", "i", "sa", "i", " ", "de", "su" }, Utils.SplitIntoRomajiCharacters( "chiisai desu" ) );
    }

    [Fact]
    public void AutoSplitLowersUpperCaseInput()
    {
      Assert.Equal( new List<string> { "ne", "ko" }, Utils.SplitIntoRomajiCharacters( "NeKO" ) );
    }

    [Fact]
    public void AutoSplitGivesNullForNoSyllableAndEmptyListForEmptyWord()
    {
      // Because the trailing "q" matches no syllable, the whole result is null, not a partial
      // list.
      Assert.Null( Utils.SplitIntoRomajiCharacters( "nekoq" ) );
      Assert.Empty( Utils.SplitIntoRomajiCharacters( "" ) );
    }
  }
}
