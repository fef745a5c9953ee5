/*
 * Builds a Word element in the saved layout and checks that Word2.FromXML reads back its alphabet,
 * characters, romaji, translations, images and extra info, and how it reacts when the images or
 * the extra info are missing.
 */
using System;
using System.Xml.Linq;
using JKTG.Games.Vocabulary;
using Xunit;

namespace VocMgr.Tests
{
  public class Word2Tests
  {
    /// <summary>
    /// A Word element laid out the way MainWindow.Save writes it.
    /// </summary>
    private static XElement WordElement( bool withImages, bool withExtraInfo )
    {
      // One translation sets both optional values and the other sets neither, so the test sees set
      // attributes come back and missing ones read as null.
      WordTranslation full = new WordTranslation() { Translation = "cat", ReplaceValue = "the cat", ExtendValue = "cats" };
      WordTranslation plain = new WordTranslation() { Translation = "kitty" };
      XElement word = new XElement( "Word",
        new XElement( "Characters", new XAttribute( "alphabet", "Hiragana" ), new XElement( "C", "NE" ), new XElement( "C", "KO" ) ),
        new XElement( "Romaji", "neko" ),
        new XElement( "Translations", full.ToXML(), plain.ToXML() ) );
      if( withImages )
      { word.Add( new XElement( "CorrectImages", new XElement( "Image", "cat1.png" ), new XElement( "Image", "cat2.jpg" ) ) ); }
      if( withExtraInfo )
      { word.Add( new XElement( "ExtraInfo", "a pet" ) ); }
      return word;
    }

    [Fact]
    public void ReadsEveryFieldOfASavedWord()
    {
      // Going through ToString and Parse means FromXML reads XML parsed from text, not the tree
      // built in memory.
      Word2 word = Word2.FromXML( XElement.Parse( WordElement( true, true ).ToString() ) );

      Assert.Equal( "neko", word.Romaji );
      Assert.Equal( "Hiragana", word.Alphabet );
      // The two C elements come back in document order, joined by a semicolon, with their case
      // kept.
      Assert.Equal( "NE;KO", word.GetSplitRomajiWithSep() );
      Assert.Equal( 2, word.Translations.Count );
      Assert.Equal( "cat", word.Translations[0].Translation );
      Assert.Equal( "the cat", word.Translations[0].ReplaceValue );
      Assert.Equal( "cats", word.Translations[0].ExtendValue );
      Assert.Equal( "kitty", word.Translations[1].Translation );
      Assert.Null( word.Translations[1].ReplaceValue );
      Assert.Null( word.Translations[1].ExtendValue );
      Assert.Equal( new[] { "cat1.png", "cat2.jpg" }, word.ImageFiles );
      Assert.Equal( "a pet", word.ExtraInfo );
      Assert.Equal( "neko (cat)", word.DisplayValue );
    }

    [Fact]
    public void WordWithoutImagesThrowsAndWithoutExtraInfoLeavesItNull()
    {
      // Without CorrectImages the read throws, while a missing ExtraInfo only leaves that field
      // null.
      Assert.ThrowsAny<Exception>( () => Word2.FromXML( WordElement( false, true ) ) );
      Assert.Null( Word2.FromXML( WordElement( true, false ) ).ExtraInfo );
    }
  }
}
