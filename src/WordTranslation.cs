using System.Xml.Linq;

namespace JKTG.Games.Vocabulary
{
  public class WordTranslation
  {
    public string Translation { get; set; }
    public string ReplaceValue { get; set; }
    public string ExtendValue { get; set; }

    /// <summary>
    /// A Translation element whose text is the translation. The replace and extend values are
    /// written as attributes only when they are set.
    /// </summary>
    public XElement ToXML()
    {
      XElement r = new XElement( "Translation", this.Translation );
      if( this.ReplaceValue != null )
      { r.Add( new XAttribute( "replace", this.ReplaceValue ) ); }
      if( this.ExtendValue != null )
      { r.Add( new XAttribute( "extend", this.ExtendValue ) ); }
      return r;
    }

    /// <summary>
    /// Reads an element written by ToXML; an absent attribute leaves its value null.
    /// </summary>
    public static WordTranslation FromXML( XElement translationNode )
    {
      WordTranslation r = new WordTranslation();
      r.Translation = translationNode.Value;
      r.ReplaceValue = (string)translationNode.Attribute( "replace" );
      r.ExtendValue = (string)translationNode.Attribute( "extend" );
      return r;
    }
  }
}
