/*
 * Edits a license list as free text: the fields at the top compose an entry that is appended to
 * the txtVocLicenses box, and the menu handlers load that text from a file or write it back. The
 * Path property holds the current file and keeps the window title in step with it, so Save writes
 * there directly and falls back to Save As while no file is set.
 */
namespace VocMgr
{
  using System.IO;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Shapes;
  using Microsoft.Win32;

  /// <summary>
  /// Interaction logic for LicenseWindow.xaml
  /// </summary>
  public partial class LicenseWindow : Window
  {
    private const string TITLE = "License Manager";
    /// <summary>
    /// Backing field for Path; it stays null until an open or a Save As succeeds, and while it is
    /// null Save goes to Save As.
    /// </summary>
    private string m_Path;

    public LicenseWindow()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Resets the entry fields after an add; cboLicense is left as it was, so several entries can
    /// share one license.
    /// </summary>
    private void btnClear_Click( object sender, RoutedEventArgs e )
    {
      this.txtAsset.Clear();
      this.cboAuthor.Text = string.Empty;
      this.txtNotes.Clear();
      this.txtURL.Clear();
    }

    private void Window_Loaded( object sender, RoutedEventArgs e )
    {
      this.Title = TITLE;
    }

    /// <summary>
    /// The Licenses folder under the working directory is offered as the starting folder only when
    /// it exists.
    /// </summary>
    private void Open_Click( object sender, RoutedEventArgs e )
    {
      var dlgOpen = new OpenFileDialog();
      dlgOpen.Filter = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*";
      var path = Directory.GetCurrentDirectory() + "/Licenses/";
      if( Directory.Exists( path ) )
        dlgOpen.InitialDirectory = path;

      var result = dlgOpen.ShowDialog();
      if( result == true )
      {
        try
        {
          this.txtVocLicenses.Text = File.ReadAllText( dlgOpen.FileName );
          // Path is set only after the read succeeds, so a failed open keeps the previous path.
          this.Path = dlgOpen.FileName;
        }
        catch( System.Exception ex )
        {
          MessageBox.Show( string.Format( "Failed to open file. Error: {0}", ex ), "Failed to open file", MessageBoxButton.OK, MessageBoxImage.Hand );
        }
      }
    }

    private string Path
    {
      get { return this.m_Path; }
      set
      {
        this.m_Path = value;
        // For example, opening C:\x\a.xml gives the title "License Manager - C:\x\a.xml".
        this.Title = string.Format( "{0} - {1}", TITLE, value );
      }
    }

    private void Save_Click( object sender, RoutedEventArgs e )
    {
      if( string.IsNullOrEmpty( this.Path ) == true )
      {
        // SaveAs_Click does not read its null arguments; it asks for a file name and sets Path
        // only if the write succeeds.
        this.SaveAs_Click( null, null );
        return;
      }
      try
      {
        File.WriteAllText( this.Path, this.txtVocLicenses.Text );
        MessageBox.Show( "Save succesful.", "Success", MessageBoxButton.OK, MessageBoxImage.Asterisk );
      }
      catch( System.Exception ex )
      {
        MessageBox.Show( string.Format( "Save failed!. Error: {0}", ex ), "Error", MessageBoxButton.OK, MessageBoxImage.Hand );
      }
    }


    private void SaveAs_Click( object sender, RoutedEventArgs e )
    {
      var dlgSave = new SaveFileDialog();
      dlgSave.Filter = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*";
      // Unlike Open_Click, this does not check that the folder exists; any exception from the
      // assignment is swallowed so the dialog still opens.
      try { dlgSave.InitialDirectory = Directory.GetCurrentDirectory() + "/Licenses/"; }
      catch { }
      var result = dlgSave.ShowDialog();
      if( result == true )
      {
        try
        {
          File.WriteAllText( dlgSave.FileName, this.txtVocLicenses.Text );
          MessageBox.Show( "Save succesful.", "Success", MessageBoxButton.OK, MessageBoxImage.Asterisk );
          this.Path = dlgSave.FileName;
        }
        catch( System.Exception ex )
        {
          MessageBox.Show( string.Format( "Save failed!. Error: {0}", ex ), "Error", MessageBoxButton.OK, MessageBoxImage.Hand );
        }
      }
    }


    private void Close_Click( object sender, RoutedEventArgs e )
    {
      this.Close();
    }

    private void btnAdd_Click( object sender, RoutedEventArgs e )
    {
      // An entry begins with a newline and puts asset, author, license and URL on their own lines;
      // with the trailing newline below, a blank line separates entries.
      this.txtVocLicenses.AppendText( string.Format( "{0}{1}{0}{2}{0}{3}{0}{4}", System.Environment.NewLine, this.txtAsset.Text,
                                                                            this.cboAuthor.Text, this.cboLicense.Text, this.txtURL.Text ) );
      // Notes add a fifth line only when they are non-empty.
      if( this.txtNotes.Text != string.Empty )
        this.txtVocLicenses.AppendText( string.Format( "{0}{1}", System.Environment.NewLine, this.txtNotes.Text ) );

      this.txtVocLicenses.AppendText( System.Environment.NewLine );
      this.btnClear_Click( null, null );
    }
  }
}
