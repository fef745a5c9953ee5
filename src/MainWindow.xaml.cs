/*
 * Main editing window of a vocabulary manager. It loads a vocabulary XML file into a list of Word2
 * entries, lets the user build or edit one word at a time from text boxes and side lists, and
 * writes the whole list back out as XML. A word is composed in the input fields, then either
 * appended to the list or, in edit mode, swapped in at the position of the word held in EditWord.
 * After words are added or deleted, the word count and duplicate check are refreshed and IsSaved
 * is cleared; the setters of IsSaved and SavePath keep the save-status label and the window title
 * in step. MayDiscardWords guards New, Open and closing against losing unsaved words.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Microsoft.Win32;
using System.Xml;
using System.Xml.Linq;
using System.Windows;
using System.Reflection;
using JKTG.Games.Vocabulary;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Input;

namespace VocMgr
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Separator between syllables in the split-Romaji box. It is used both to join the
        /// auto-split result and to split the box back into characters when a word is built.
        /// </summary>
        public const char RomajiSplitSep = ';';
        private const string InitialTitle = "Vocabulary Manager - (Unsaved)";
        private bool m_IsSaved; // Represents if the current XML file has been saved. We should warn the user before discarding modifications.

        /// <summary>
        /// The setter also recolours the status label, so assign through this property rather than
        /// the field to keep the label in step.
        /// </summary>
        private bool IsSaved
        {
            get
            {
                return m_IsSaved;
            }
            set
            {
                m_IsSaved = value;
                if (value)
                {
                    this.lblSaveStatus.Content = "Saved";
                    this.lblSaveStatus.Foreground = Brushes.Green;
                }
                else
                {
                    this.lblSaveStatus.Content = "Unsaved";
                    this.lblSaveStatus.Foreground = Brushes.Red;
                }
            }
        }

        /// <summary>
        /// Assembly version of the running program, read when the window loads and shown in
        /// lblVocMgrVersion.
        /// </summary>
        private Version Version;
        /// <summary>
        /// Distinct Romaji strings that occur more than once in the word list. CheckDuplicates
        /// rebuilds it, and a double click on the duplicates label lists it.
        /// </summary>
        private List<string> DuplicateWords = new List<string>();

        /// <summary>
        /// Null means add mode; it is set and cleared only through ChangeMode.
        /// </summary>
        private Word2 EditWord; // If instead of adding we are editing, we need to know which word.

        private string m_SavePath;
        /// <summary>
        /// The setter also renames the window: null restores InitialTitle, and any path shows
        /// "Vocabulary Manager - " followed by that path.
        /// </summary>
        private string SavePath
        {
            get
            {
                return m_SavePath;
            }
            set
            {
                m_SavePath = value;
                if (value == null)
                {
                    this.Title = MainWindow.InitialTitle;
                }
                else
                {
                    this.Title = string.Format("Vocabulary Manager - {0}", value);
                }
            }
        }
        public MainWindow()
        {
            InitializeComponent(); // Very important
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The title is set directly rather than through SavePath, so m_SavePath stays null and
            // the first Save goes through the Save As dialog.
            this.Title = MainWindow.InitialTitle;
            this.txtNewWordRomaji.Focus();

            // The license window is created along with the main window and shown on load. The
            // Closed handler lets LicenseWindow_Click know it must build a fresh one later.
            this.LicenseWindow.Show();
            this.LicenseWindow.Closed += LicenseWindow_Closed;

            Version = Assembly.GetExecutingAssembly().GetName().Version;
            lblVocMgrVersion.Content = this.Version.ToString();

            // Assigning false here, rather than leaving the field's default, paints the status
            // label red from the start.
            IsSaved = false;
            this.Focus();
            CheckDuplicates();
        }

        /// <summary>
        /// One license window is tracked at a time; the flag starts true because Window_Loaded
        /// shows the first instance.
        /// </summary>
        LicenseWindow LicenseWindow = new LicenseWindow();
        bool LicenseWindowIsShown = true;

        /// <summary>
        /// Clears the flag and detaches itself, so the closed instance keeps no handler; each new
        /// instance gets its own subscription in LicenseWindow_Click.
        /// </summary>
        void LicenseWindow_Closed(object sender, EventArgs e)
        {
            LicenseWindowIsShown = false;
            this.LicenseWindow.Closed -= LicenseWindow_Closed;
        }

        /// <summary>
        /// Resets all editable fields on the form to their initial values, clears the lists and
        /// returns the form to add mode.
        /// </summary>
        private void ResetAllFields()
        {
            // txtFileVersion is not cleared here, so a new vocabulary keeps the previous file's
            // version number.
            this.lstNewWordImages.Items.Clear();
            this.lstWordsInVoc.Items.Clear();
            this.lstWordTranslations.Items.Clear();
            this.txtNewWordExtraInfo.Clear();
            this.txtNewWordRomaji.Clear();
            this.txtRomajiSplitted.Clear();
            // If the title was not empty, clearing it raises txtTitle_TextChanged, which sets
            // IsSaved to false.
            this.txtTitle.Clear();
            this.txtTransExtend.Clear();
            this.txtTransReplace.Clear();
            this.txtTransTranslation.Clear();
            // Ends edit mode so that EditWord no longer refers to a word just removed from the
            // list.
            ChangeMode(null);
        }
        /// <summary>
        /// Clears only the word-input fields. The title, the word list and the mode are left as
        /// they are, so an edit in progress still targets EditWord.
        /// </summary>
        private void ResetWordfields()
        {
            this.lstNewWordImages.Items.Clear();
            this.lstWordTranslations.Items.Clear();
            this.txtNewWordExtraInfo.Clear();
            this.txtNewWordRomaji.Clear();
            this.txtRomajiSplitted.Clear();
            this.txtTransExtend.Clear();
            this.txtTransReplace.Clear();
            this.txtTransTranslation.Clear();
        }

        /// <summary>
        /// A WPF window cannot be shown again once closed, so a new instance is created after the
        /// previous one closed; otherwise the open one is given focus.
        /// </summary>
        private void LicenseWindow_Click(object sender, RoutedEventArgs e)
        {
            if (!LicenseWindowIsShown)
            {
                LicenseWindowIsShown = true;
                this.LicenseWindow = new LicenseWindow();
                this.LicenseWindow.Closed += LicenseWindow_Closed;
                this.LicenseWindow.Show();
            }
            else
            {
                this.LicenseWindow.Focus();
            }
        }

        /// <summary>
        /// True when the loaded words may be discarded. Confirmation is asked only when there are
        /// words and they are unsaved.
        /// </summary>
        private bool MayDiscardWords()
        {
            // Short-circuit order: an empty list or a saved state returns true at once. The dialog
            // therefore appears only when there are unsaved words, and then only Yes allows
            // discarding.
            return this.lstWordsInVoc.Items.Count == 0 || IsSaved || MessageBox.Show("Are you sure? The current loaded vocabulary (if any) will be lost. You might want to save it (if not already)", "Confirmation", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes;
        }

        private void New_Click(object sender, RoutedEventArgs e)
        {

            if (MayDiscardWords())
            {
                // Clearing SavePath makes the next Save show the Save As dialog.
                SavePath = null;
                this.ResetAllFields();

                this.UpdateWordCnt();
                CheckDuplicates();
                // A new vocabulary counts as unsaved even while it is empty.
                IsSaved = false;
            }
        }
        private void Open_Click(object sender, RoutedEventArgs e)
        {
            if (MayDiscardWords())
            {
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Filter = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*";
                // Starts the dialog in Data/Vocabulary/XML under the working directory, but only
                // when that folder exists.
                string defpath = Directory.GetCurrentDirectory() + "/Data/Vocabulary/XML";
                if (Directory.Exists(defpath))
                {
                    dialog.InitialDirectory = defpath;
                }
                bool? result = dialog.ShowDialog();

                if (result == true)
                {
                    try
                    {
                        XmlReaderSettings settings = new XmlReaderSettings();
                        // DTDs are refused and no resolver is set, so the reader fetches no
                        // external entities or documents while parsing.
                        settings.DtdProcessing = DtdProcessing.Prohibit;
                        settings.XmlResolver = null;
                        XDocument doc;
                        using (XmlReader reader = XmlReader.Create(dialog.FileName, settings))
                        {
                            doc = XDocument.Load(reader, LoadOptions.PreserveWhitespace);
                        }
                        // The form is cleared only after the XML has parsed. A later failure in
                        // this block, such as a missing Info, Title, FileVersion or Words element
                        // causing a null reference, goes to the catch, which clears the form as
                        // well.
                        this.ResetAllFields();
                        this.txtTitle.Text = doc.Root.Element("Info").Element("Title").Value;
                        this.txtFileVersion.Text = doc.Root.Element("Info").Element("FileVersion").Value;
                        // Each Word element under Words becomes one Word2 via Word2.FromXML, kept
                        // in file order.
                        foreach (XElement wordnode in doc.Root.Element("Words").Elements("Word"))
                        {

                            this.lstWordsInVoc.Items.Add(Word2.FromXML(wordnode));
                        }
                        SavePath = dialog.FileName;
                        this.UpdateWordCnt();
                        CheckDuplicates();
                        // This must come after the title assignment above, because its TextChanged
                        // handler sets IsSaved to false.
                        IsSaved = true;
                    }
                    catch (Exception err)
                    {
                        // The message shows the exception's full ToString text, stack trace
                        // included.
                        MessageBox.Show(string.Format("Failed to open file. Error: {0}", err), "Failed to open file.", MessageBoxButton.OK, MessageBoxImage.Error);
                        this.ResetAllFields();
                        SavePath = null;
                    }

                }
            }
        }
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // With no path yet, saving falls through to Save As.
            if (SavePath != null)
            {
                try
                {
                    // Save reports validation problems itself and returns false. Only exceptions,
                    // such as a write error or a file version that will not parse, reach the
                    // message here.
                    this.Save(SavePath);
                }
                catch (Exception err)
                {
                    MessageBox.Show(string.Format("Save failed!. Error: {0}", err), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            else
            {
                this.SaveAs_Click(null, null);
            }
        }
        private void SaveAs_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*";
            try
            {
                // Any failure while setting the starting folder is ignored, so the dialog still
                // opens.
                dialog.InitialDirectory = Directory.GetCurrentDirectory() + "/Data/Vocabulary/XML/";
            }
            catch { }
            bool? result = dialog.ShowDialog();
            if (result == true)
            {
                try
                {
                    this.Save(dialog.FileName);
                    // The path is recorded only when Save did not throw, and recording it also
                    // updates the window title.
                    SavePath = dialog.FileName;
                }
                catch (Exception err)
                {
                    MessageBox.Show(string.Format("Save failed!. Error: {0}", err), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }


        /// <summary>
        /// Tries to detect duplicates, updates the UI.
        /// </summary>
        private void CheckDuplicates()
        {
            int duplicates = 0;
            List<Word2> wordsInVoc = new List<Word2>();
            // The items are copied into a List so the pair loops below can index them.
            foreach (Word2 item in this.lstWordsInVoc.Items)
            {
                wordsInVoc.Add(item);
            }

            this.DuplicateWords.Clear();

            for (int i = 0; i < wordsInVoc.Count; i++)
            {
                // Every ordered pair of different positions is compared by exact, case-sensitive
                // equality of Romaji, and the Contains check records each repeated value once.
                // Example: Romaji values KA, SU, KA, KA give DuplicateWords = [KA] and duplicates
                // = 1, shown as "Yes (1)".
                for (int j = 0; j < wordsInVoc.Count; j++)
                {
                    if (i != j && wordsInVoc[i].Romaji == wordsInVoc[j].Romaji && !DuplicateWords.Contains(wordsInVoc[i].Romaji))
                    {
                        DuplicateWords.Add(wordsInVoc[i].Romaji);
                        duplicates++;
                    }
                }
            }

            // duplicates always equals DuplicateWords.Count, since it is incremented with every
            // Add.
            if (duplicates > 0)
            {
                this.lblDuplicatesDetected.Content = string.Format("Yes ({0})", duplicates);
                this.lblDuplicatesDetected.Foreground = Brushes.Red;
            }
            else
            {
                this.lblDuplicatesDetected.Content = "No";
                this.lblDuplicatesDetected.Foreground = Brushes.Green;
            }
        }

        /// <summary>
        /// Performs sanity checks for a word
        /// </summary>
        /// <returns>True if valid</returns>
        private bool WordSanityChecks(bool autoAddTranslation)
        {
            // Both the whole Romaji and its split form must be non-empty.
            if (this.txtRomajiSplitted.Text == string.Empty || this.txtNewWordRomaji.Text == string.Empty)
            {
                MessageBox.Show("Please fill in the Romaji values.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            // When no translations are listed, text typed in the translation box is enough. It is
            // added here if autoAddTranslation is true; if it is false the method still returns
            // true and leaves the adding to the caller, as btnAddTransAndWord_Click does.
            if (lstWordTranslations.Items.Count == 0)
            {
                if (this.txtTransTranslation.Text != string.Empty)
                {
                    if (autoAddTranslation) btnAddTranslation_Click(null, null);
                }
                else
                {
                    MessageBox.Show("Please add at least one translation.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
            }
            return true;
        }

        private void UpdateWordCnt()
        {
            lblWordCnt.Content = this.lstWordsInVoc.Items.Count.ToString();
        }

        /// <summary>
        /// Returns false without writing when the title is empty or the list has no words.
        /// Otherwise it writes the file, marks the vocabulary saved and returns true. Exceptions
        /// are not caught here but by the click handlers.
        /// </summary>
        private bool Save(string path)
        {
            if (txtTitle.Text == string.Empty)
            {
                MessageBox.Show("Please fill in a title for the vocabulary.", "Missing title", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            if (lstWordsInVoc.Items.Count == 0)
            {
                MessageBox.Show("Please add at least one word to the vocabulary.", "No words", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            // The written layout is Root holding Info (Title, FileVersion) and Words. Each Word
            // holds Characters (an alphabet attribute and one C per split syllable), Romaji,
            // Translations, CorrectImages and an optional ExtraInfo.
            XDocument xdocument = new XDocument(new XDeclaration("1.0", "UTF-8", "yes"),
                new XElement("Root"));
            XElement Info = new XElement("Info");
            Info.Add(new XElement("Title", txtTitle.Text));
            // The file version is bumped on every save: a box holding "3" writes FileVersion 4 and
            // then shows 4. int.Parse throws on an empty or non-numeric value, and the Save click
            // handlers catch that.
            txtFileVersion.Text = (int.Parse(txtFileVersion.Text) + 1).ToString();
            Info.Add(new XElement("FileVersion", txtFileVersion.Text));
            xdocument.Root.Add(Info);

            XElement Words = new XElement("Words");
            foreach (Word2 item in this.lstWordsInVoc.Items)
            {
                XElement Word = new XElement("Word");
                XElement Characters = new XElement("Characters");
                Characters.Add(new XAttribute("alphabet", item.Alphabet));
                foreach (string romaji in item.RomajiSplitted)
                {
                    Characters.Add(new XElement("C", romaji));
                }
                Word.Add(Characters);

                Word.Add(new XElement("Romaji", item.Romaji));

                XElement Translations = new XElement("Translations");
                foreach (WordTranslation translation in item.Translations)
                {
                    Translations.Add(translation.ToXML());
                }
                Word.Add(Translations);

                XElement Images = new XElement("CorrectImages");
                foreach (string image in item.ImageFiles)
                {
                    Images.Add(new XElement("Image", image));
                }
                Word.Add(Images);

                // ExtraInfo is left out when it is null or empty.
                if (!string.IsNullOrEmpty(item.ExtraInfo))
                {
                    Word.Add(new XElement("ExtraInfo", item.ExtraInfo));
                }
                Words.Add(Word);
            }
            xdocument.Root.Add(Words);
            xdocument.Save(path);


            // IsSaved is set only after xdocument.Save returns, so a write that throws leaves the
            // vocabulary marked unsaved.
            IsSaved = true;
            MessageBox.Show("Save succesful.", "Success", MessageBoxButton.OK, MessageBoxImage.Information);
            return true;
        }

        /// <summary>
        /// Switches between add mode (null) and edit mode for the given word, relabelling the group
        /// box and buttons. btnAddNewWord_Click reads EditWord to decide between appending and
        /// replacing.
        /// </summary>
        private void ChangeMode(Word2 word)
        {
            if (word != null)
            {
                this.EditWord = word;
                gbAddEditWord.Header = string.Format("Editing existing word: {0}", word.DisplayValue);
                this.btnCancelEdit.IsEnabled = true;
                this.btnAddNewWord.Content = "Edit word";
                this.btnAddTransAndWord.Content = "Edit translation & word";
            }
            else
            {
                this.EditWord = null;
                gbAddEditWord.Header = "Add new word";
                this.btnCancelEdit.IsEnabled = false;
                this.btnAddNewWord.Content = "Add word";
                this.btnAddTransAndWord.Content = "Add translation & word";
            }
        }
        /// <summary>
        /// Takes all properties of the selected word and puts them inside the input fields
        /// </summary>
        /// <returns>ValidWord</returns>
        private bool SetDataFromSelWord()
        {
            // Returns false without touching the fields when nothing is selected.
            if (this.lstWordsInVoc.SelectedIndex != -1)
            {
                Word2 selWord = (Word2)this.lstWordsInVoc.SelectedItem;
                this.txtNewWordRomaji.Text = selWord.Romaji;
                this.txtRomajiSplitted.Text = selWord.GetSplitRomajiWithSep();
                // Only the exact string "Hiragana" selects the first alphabet entry; any other
                // value selects the second.
                if (selWord.Alphabet == "Hiragana")
                {
                    this.cboAlphabet.SelectedIndex = 0;
                }
                else
                {
                    this.cboAlphabet.SelectedIndex = 1;
                }
                this.lstWordTranslations.Items.Clear();
                foreach (WordTranslation trans in selWord.Translations)
                {
                    this.lstWordTranslations.Items.Add(trans);
                }
                this.lstNewWordImages.Items.Clear();
                foreach (string image in selWord.ImageFiles)
                {
                    this.lstNewWordImages.Items.Add(image);
                }
                this.txtNewWordExtraInfo.Text = selWord.ExtraInfo;
                return true;
            }
            return false;
        }
        private void lblDuplicatesDetected_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Lists each duplicated Romaji on its own line, or a note when there are none.
            StringBuilder str = new StringBuilder();
            if (DuplicateWords.Count > 0)
            {
                foreach (string duplicate in DuplicateWords)
                {
                    str.Append(duplicate);
                    str.Append(Environment.NewLine);
                }

            }
            else
            {
                str.Append("There are currently no duplicate words.");
            }
            MessageBox.Show(str.ToString(), "List of duplicates", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        private void btnAddNewWord_Click(object sender, RoutedEventArgs e)
        {
            if (WordSanityChecks(true))
            {
                // The listed translations and images are copied into new lists that become part of
                // the new Word2.
                List<WordTranslation> TrList = new List<WordTranslation>();
                foreach (WordTranslation tr in lstWordTranslations.Items)
                {
                    TrList.Add(tr);
                }

                List<string> ImageList = new List<string>();
                foreach (string str in lstNewWordImages.Items)
                {
                    ImageList.Add(str);
                }

                // "KA;WA;I" splits into three characters.
                Word2 word = new Word2(this.txtNewWordRomaji.Text, new List<string>(this.txtRomajiSplitted.Text.Split(RomajiSplitSep)), this.cboAlphabet.Text, TrList, ImageList, this.txtNewWordExtraInfo.Text);
                if (EditWord == null)
                {
                    this.lstWordsInVoc.Items.Add(word);
                }
                else
                {
                    // The word is replaced in place, so the edited word keeps its position.
                    // lst_KeyUp leaves edit mode before deleting EditWord, and ResetAllFields ends
                    // edit mode when it empties the list, so EditWord is expected to be found
                    // here.
                    int indexold = this.lstWordsInVoc.Items.IndexOf(EditWord);
                    this.lstWordsInVoc.Items.RemoveAt(indexold);
                    this.lstWordsInVoc.Items.Insert(indexold, word);

                }
                // Only the word fields are cleared; the title and the list stay. ChangeMode below
                // returns the form to add mode.
                this.txtNewWordRomaji.Clear();
                this.txtRomajiSplitted.Clear();
                this.lstNewWordImages.Items.Clear();
                this.lstWordTranslations.Items.Clear();
                this.txtNewWordExtraInfo.Clear();

                UpdateWordCnt();
                CheckDuplicates();
                ChangeMode(null);
                IsSaved = false;
            }
        }

        private void btnDebug_Click(object sender, RoutedEventArgs e)
        {
            // Shows how Utils.SplitIntoRomajiCharacters splits a fixed sample phrase, with each
            // piece preceded by a space.
            List<string> characters = Utils.SplitIntoRomajiCharacters("chiisai desu");
            string str = string.Empty;

            foreach (string item in characters)
            {
                str = str + " " + item;
            }
            MessageBox.Show(str);
        }

        private void btnAttemptAutoSplit_Click(object sender, RoutedEventArgs e)
        {

            if (txtNewWordRomaji.Text != string.Empty)
            {
                List<string> characters = Utils.SplitIntoRomajiCharacters(this.txtNewWordRomaji.Text);
                // If the splitter returns null, the existing split text is left as it was.
                if (characters == null) return;

                this.txtRomajiSplitted.Clear();
                // The pieces are joined with RomajiSplitSep and then upper-cased, so a result of
                // ka, wa, i becomes "KA;WA;I".
                foreach (string item in characters)
                {


                    if (this.txtRomajiSplitted.Text == string.Empty)
                    {
                        this.txtRomajiSplitted.Text = item;
                    }
                    else
                    {
                        this.txtRomajiSplitted.Text = string.Format("{0}{1}{2}", this.txtRomajiSplitted.Text, RomajiSplitSep, item);
                    }
                }
                this.txtRomajiSplitted.Text = this.txtRomajiSplitted.Text.ToUpper();
            }
        }

        private void txtNewWordRomaji_LostFocus(object sender, RoutedEventArgs e)
        {

            // Runs the auto-split whenever the Romaji box loses focus, replacing whatever was
            // typed in the split box.
            btnAttemptAutoSplit_Click(null, null);

        }

        private void btnAddTranslation_Click(object sender, RoutedEventArgs e)
        {
            // An empty translation box adds nothing.
            if (txtTransTranslation.Text == string.Empty) return;
            WordTranslation word = new WordTranslation()
            {
                Translation = txtTransTranslation.Text
            };
            // Extend and Replace values are set only when typed, so empty boxes leave the
            // WordTranslation defaults in place.
            if (txtTransExtend.Text != string.Empty)
            {
                word.ExtendValue = txtTransExtend.Text;
            }
            if (txtTransReplace.Text != string.Empty)
            {
                word.ReplaceValue = txtTransReplace.Text;
            }
            this.lstWordTranslations.Items.Add(word);

            // The input boxes are emptied so they are ready for the next translation.
            this.txtTransTranslation.Clear();
            this.txtTransExtend.Clear();
            this.txtTransReplace.Clear();
        }

        private void btnNewWordAddImages_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Multiselect = true;
            ofd.Filter = "Image Files |*.jpeg;*.jpg;*.png;*.gif;*.bmp|All Files (*.*)|*.*";
            // The dialog starts in Data/Vocabulary/Images under the working directory, but only
            // when that folder exists.
            string defpath = Directory.GetCurrentDirectory() + "/Data/Vocabulary/Images/";

            if (Directory.Exists(defpath))
            {
                ofd.InitialDirectory = defpath;
            }
            bool? result = ofd.ShowDialog();
            if (result == true)
            {
                foreach (string file in ofd.FileNames)
                {
                    // Only the file name is kept, not its folder. A name already listed is
                    // skipped, and the list stops growing at 8 entries: picking 4 new files with 6
                    // already listed adds the first 2.
                    string safefilename = Path.GetFileName(file);
                    if (!this.lstNewWordImages.Items.Contains(safefilename) && this.lstNewWordImages.Items.Count < 8)
                    {
                        this.lstNewWordImages.Items.Add(safefilename);
                    }
                }
            }
        }

        private void lst_KeyUp(object sender, KeyEventArgs e)
        {
            // Shared Delete-key handler for list boxes; the list comes from sender.
            ListBox lbox = (ListBox)sender;
            if (e.Key == Key.Delete && lbox.SelectedIndex != -1)
            {
                int olsel = lbox.SelectedIndex;
                // Leaving edit mode before deleting EditWord keeps btnAddNewWord_Click from
                // searching for a removed word.
                if (lbox.SelectedItem == EditWord) ChangeMode(null);
                lbox.Items.RemoveAt(olsel);
                // The selection moves to the item that took the deleted slot, or else to the new
                // last item: with 3 items, deleting index 2 leaves 2 and selects index 1.
                if (lbox.Items.Count > 0)
                {
                    if (lbox.Items.Count > olsel)
                    {
                        lbox.SelectedIndex = olsel;
                    }
                    else
                    {
                        lbox.SelectedIndex = lbox.Items.Count - 1;
                    }
                }
                // These run whichever list the key came from, so deleting a translation or an
                // image also marks the vocabulary unsaved.
                UpdateWordCnt();
                CheckDuplicates();
                IsSaved = false;
            }
        }

        private void btnCancelEdit_Click(object sender, RoutedEventArgs e)
        {
            this.ChangeMode(null);
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing is cancelled if the user declines to discard unsaved words.
            if (!MayDiscardWords())
            {
                e.Cancel = true;
                return;
            }
            // Otherwise a license window that is still open is closed as well, so it does not
            // outlive the main window.
            if (LicenseWindowIsShown)
            {
                this.LicenseWindow.Close();
            }
        }

        private void btnClearNewWord_Click(object sender, RoutedEventArgs e)
        {
            // Leaves the title, the list and the current mode untouched.
            this.ResetWordfields();
        }

        private void btnAddTransAndWord_Click(object sender, RoutedEventArgs e)
        {
            if (WordSanityChecks(false))
            {
                // Checks run first with no auto-add. btnAddNewWord_Click then checks again, and by
                // that point the list holds the translation just added, if one was typed.
                btnAddTranslation_Click(null, null);
                btnAddNewWord_Click(null, null);
            }
        }

        private void txtTitle_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any change to the title marks the vocabulary unsaved, including changes made by code
            // in ResetAllFields and Open_Click.
            IsSaved = false;
        }

        private void btnEditWord_Click(object sender, RoutedEventArgs e)
        {
            // Edit mode is entered only when a word is selected, with the fields already filled
            // from it.
            if (this.SetDataFromSelWord())
            {
                ChangeMode((Word2)lstWordsInVoc.SelectedItem);
            }
        }

        private void lstWordsInVoc_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selecting a word only copies its data into the fields; the mode stays as it was.
            SetDataFromSelWord();
        }

        private void lstWordsInVoc_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            btnEditWord_Click(null, null);
        }

        private void btnSpecialChars_Click(object sender, RoutedEventArgs e)
        {
            // Shows the codes used in Romaji input for special characters.
            MessageBox.Show("-- = Choonpu (long dash characters)\n. = Dot\nDD = Sokuon (small tsu)\n'space character' = space character", "Special Characters Codes", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        private void btnMoveup_Click(object sender, RoutedEventArgs e)
        {
            // Removing the item clears the selection, so it is set again at the item's new index:
            // a word selected at index 3 moves to index 2. A move changes neither the count nor
            // the duplicates, so only IsSaved is updated.
            if (this.lstWordsInVoc.SelectedIndex > 0)
            {
                int old = this.lstWordsInVoc.SelectedIndex;
                object woord = this.lstWordsInVoc.SelectedItem;
                this.lstWordsInVoc.Items.RemoveAt(old);
                this.lstWordsInVoc.Items.Insert(old - 1, woord);
                this.lstWordsInVoc.SelectedIndex = old - 1;
                IsSaved = false;
            }
        }

        private void btnMoveDown_Click(object sender, RoutedEventArgs e)
        {
            // The bounds check excludes both no selection and the last item.
            if (this.lstWordsInVoc.SelectedIndex != -1 && this.lstWordsInVoc.SelectedIndex < this.lstWordsInVoc.Items.Count - 1)
            {
                int old = this.lstWordsInVoc.SelectedIndex;
                object woord = this.lstWordsInVoc.SelectedItem;
                this.lstWordsInVoc.Items.RemoveAt(old);
                this.lstWordsInVoc.Items.Insert(old + 1, woord);
                this.lstWordsInVoc.SelectedIndex = old + 1;
                IsSaved = false;
            }
        }

        private void txtRomajiSplitted_LostFocus(object sender, RoutedEventArgs e)
        {
            // Keeps the split text upper-case, matching the auto-split output.
            this.txtRomajiSplitted.Text = this.txtRomajiSplitted.Text.ToUpper();
        }

    }
}
