using System;
using System.Collections.Generic;
using System.Linq;

namespace VocMgr
{
  public static class Utils
  {
    /// <summary>
    /// Splits a romaji word greedily, trying the longest syllable first (3, then 2, then 1
    /// letters). Returns null if any part matches no syllable; an empty word gives an empty list.
    /// Only lowercase is matched, so the input is lowered first.
    /// </summary>
    public static List<string> SplitIntoRomajiCharacters( string romajiWord )
    {
      romajiWord = romajiWord.ToLower();
      List<string> r = new List<string>();
      int charactersLeft = 0;

      int k = Math.Min( 3, romajiWord.Length );
      while( charactersLeft <= romajiWord.Length - 1 ) //Until all characters have been read
      {
        // Shrinks k so the substring never runs past the end of the word, e.g. 2 letters left
        // means at most a 2-letter try.
        while( ( charactersLeft + k > romajiWord.Length ) && k > 0 )
        { --k; }
        if( k < 0 ) //We have searched all ways, but haven't found one.
        { return null; }
        string s = romajiWord.Substring( charactersLeft, k );
        foreach( string str in AllRomaji[k - 1] )
        {
          //See if s is a match
          if( s == str )
          {//It is, add it to the list
            r.Add( s );
            charactersLeft += k;
            // Set to 4 so the decrement below leaves 3 and the next syllable again starts with the
            // longest try.
            k = 4; //I use 4 here, because -- is executed after the foreach.
            break;
          }
        }
        --k;
        // Reaching 0 means even a 1-letter try failed at this position, so the word cannot be
        // split.
        if( k == 0 ) //if we haven't found a break yet, this means the rest of the string doesn't match any rule.
        { return null; }
      }
      return r;
    }


    //First index specifies number of characters required in romaji character
    static readonly List<string>[] AllRomaji = new List<string>[3]{
            new List<string>{ "a", "i", "e", "u", "o", "n", " " }
          , new List<string>{ "wa", "ra", "ya", "ma", "ha", "na", "ta", "sa", "ka", "ri", "mi", "hi", "ni", "ki", "wo"
                                  , "ru", "yu", "mu", "fu", "nu", "su", "ku", "re", "me", "he", "ne", "te", "se", "ke", "ro", "yo"
                                  , "mo", "ho", "no", "to", "so", "ko", "gu", "bu", "pu", "ge", "de", "ze", "be", "bi", "gi"
                                  , "pi", "ga", "da", "za", "ba", "do", "bo", "po", "ji", "pa", "pe", "zo", "zu", "go", "ja", "ju", "jo" }
          , new List<string>{ "chi", "shi", "tsu", "kya", "sha", "cha", "nya", "hya", "mya", "rya", "gya", "bya", "pya"
                                  , "kyu", "shu", "chu", "nyu", "hyu", "myu", "ryu", "gyu", "byu", "pyu"
                                  , "kyo", "sho", "cho", "nyo", "hyo", "myo", "ryo", "gyo", "byo", "pyo" }
      };

  }
}
