/*
 * Holds one vocabulary word: its romaji, that romaji split into character units, an alphabet name,
 * translations, image file names and optional extra text. A word is built either from all its
 * parts through the public constructor, or read from an XML element by FromXML, which fills the
 * lists that the private constructor starts empty.
 */
using System;
using System.Collections.Generic;
using JKTG.Games.Vocabulary;
using System.Xml.Linq;

namespace VocMgr
{
  public class Word2
  {
    public string Romaji;
    public string ExtraInfo;
    public string DisplayValue
    {
      get
      {
        // Needs at least one translation; only the first is shown, e.g. "neko (cat)".
        return String.Format( "{0} ({1})", Romaji, Translations[0].Translation );
      }
    }
    public List<string> RomajiSplitted = new List<string>();
    public string Alphabet;
    public List<WordTranslation> Translations = new List<WordTranslation>();
    public List<string> ImageFiles = new List<string>();

    private Word2() { }

    public Word2( string romaji, List<string> romajiSplitted, string alphabet, List<WordTranslation> translations, List<string> images, string extraInfo )
    {
      this.Romaji = romaji;
      // The lists are stored as the references passed in, not copied.
      this.RomajiSplitted = romajiSplitted;
      this.Alphabet = alphabet;
      this.Translations = translations;
      this.ImageFiles = images;
      this.ExtraInfo = extraInfo;
    }

    /// <summary>
    /// Joins the split units with ';', e.g. ["ka", "ta"] gives "ka;ta"; an empty list gives an
    /// empty string.
    /// </summary>
    public string GetSplitRomajiWithSep()
    {
      string s = String.Empty;
      foreach( string str in this.RomajiSplitted )
      {
        if( s == String.Empty ) { s = str; }
        else
        { s = String.Format( "{0}{1}{2}", s, ';', str ); }
      }
      return s;
    }

    public static Word2 FromXML( XElement wordNode )
    {
      Word2 r = new Word2();
      // The Romaji, Characters (with its alphabet attribute), Translations and CorrectImages
      // elements must be present; only ExtraInfo may be missing, and then it stays null.
      r.Romaji = wordNode.Element( "Romaji" ).Value;
      r.Alphabet = wordNode.Element( "Characters" ).Attribute( "alphabet" ).Value;
      foreach( XElement chr in wordNode.Element( "Characters" ).Elements( "C" ) )
      {
        r.RomajiSplitted.Add( chr.Value );
      }
      foreach( XElement translationNode in wordNode.Element( "Translations" ).Elements( "Translation" ) )
      {
        r.Translations.Add( WordTranslation.FromXML( translationNode ) );
      }
      foreach( XElement imageNode in wordNode.Element( "CorrectImages" ).Elements( "Image" ) )
      {
        r.ImageFiles.Add( imageNode.Value );
      }
      if( wordNode.Element( "ExtraInfo" ) != null )
      { r.ExtraInfo = wordNode.Element( "ExtraInfo" ).Value; }

      return r;
    }
  }
}
