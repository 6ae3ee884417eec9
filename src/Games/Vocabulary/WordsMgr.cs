/*
 * Manages the vocabulary word list for a quiz. LoadXML parses a word file into Word objects and
 * their textures, then Restart builds the pool for a round, either from the selected index range
 * or from the words answered wrongly. NextWord draws random words from that pool, moves each
 * finished one to a processed list and refreshes the "n / total" counter text. The pool, the
 * processed list, the selected index and the range are state shared by these methods. LoadXML must
 * run before the word, pool and count members are used, since the lists start out null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Xml.Linq;
using System.IO;

namespace JKTG.Games.Vocabulary
{
    public class WordsMgr
    {
        /// <summary>
        /// Separator placed between the current position and the round total in WordCountingSB.
        /// </summary>
        const string WordCntSep = " / ";
        public static WordsMgr Instance;
        #region Properties
        /// <summary>
        /// Every word parsed from the current XML file, in file order; RangeStart and RangeEnd
        /// index into this list.
        /// </summary>
        List<Word> AllWords;
        /// <summary>
        /// Words still to be asked this round; NextWord removes from it and Restart rebuilds it.
        /// </summary>
        List<Word> AvailableWords;
        /// <summary>
        /// Index into AvailableWords of the word on show, or -1 when none is selected.
        /// </summary>
        int SelWordIdx;
        public Word SelectedWord
        {
            get
            {
                if (SelWordIdx != -1)
                    return AvailableWords[SelWordIdx];
                else
                    return null;
            }
        }
        public bool HasWordsAvailable { get { return AvailableWords.Count > 0; } }
        public int AvailableWordCnt { get { return AvailableWords.Count; } }
        public int AllWordCnt { get { return AllWords.Count; } }
        /// <summary>
        /// Every texture loaded by LoadXML, disposed on the next load; it holds only the
        /// placeholder when no word had images.
        /// </summary>
        List<Texture2D> m_AllImages;
        public List<Texture2D> AllImages { get { return m_AllImages; } private set { m_AllImages = value; } }
        int m_AllWordsInRangeCnt;
        public int AllWordsInRangeCnt { get { return m_AllWordsInRangeCnt; } private set { m_AllWordsInRangeCnt = value; } }
        /// <summary>
        /// Pool size at the start of the round, set by Restart; the counter text measures progress
        /// against it.
        /// </summary>
        int m_AllWordsInRoundCnt;
        public int AllWordsInRoundCnt { get { return m_AllWordsInRoundCnt; } private set { m_AllWordsInRoundCnt = value; } }
        //Range
        int m_RangeStart;
        /// <summary>
        /// Each setter recomputes the count from the current pair, so setting start alone uses the
        /// old end. ApplyRange sets both in turn: start 5 and end 14 give 14 - 5 + 1 = 10 words.
        /// </summary>
        public int RangeStart { get { return m_RangeStart; } set { m_RangeStart = value; AllWordsInRangeCnt = RangeEnd - RangeStart + 1; } } //Inclusive
        int m_RangeEnd;
        public int RangeEnd { get { return m_RangeEnd; } set { m_RangeEnd = value; AllWordsInRangeCnt = RangeEnd - RangeStart + 1; } }   //Inclusive

        #endregion
        #region Functions

        #region Vocabulary Related
        
        /// <summary>
         /// Retrieve and remove the next Word
         /// </summary>
         /// <param name="keepCurrentWord">Keep word in AvailableWords pool so it can be used again.</param>
         /// <returns></returns>
        public Word NextWord(bool keepCurrentWord)
        {
            //Already have a selected word.. move it to the processed words and select a different one.
            if (SelWordIdx != -1 && !keepCurrentWord)
            {
                // A finished word goes to ProcessedWords so that Restart(true) can later check its
                // WasAnsweredCorrectlyThisRound flag.
                ProcessedWords.Add(AvailableWords[SelWordIdx]);
                AvailableWords.RemoveAt(SelWordIdx);
                SetWordCntSB();
            }
            else if (SelWordIdx != -1)
                SelectedWord.IsFirstOccuranceThisRound = false;

            //Pick new random word if avail
            if (AvailableWords.Count > 0)
            {
                // After a removal, SelWordIdx still holds the old index, so the repeat check below
                // excludes whichever word shifted into that slot. When the word is kept, it
                // excludes that same word.
                int idx = XNALib.Maths.RandomNr(0, AvailableWords.Count - 1);
                if (AvailableWords.Count != 1)  //Don't get stuck on word if its the only one left
                    while (SelWordIdx == idx)   //Don't show the same word twice in a row.
                        idx = XNALib.Maths.RandomNr(0, AvailableWords.Count - 1);
                SelWordIdx = idx;
                return SelectedWord;
            }
            else
            {
                // With an empty pool nothing stays selected, so SelectedWord also returns null.
                SelWordIdx = -1;
                return null;
            }
        }
        public StringBuilder WordCountingSB = new StringBuilder();
        private void SetWordCntSB()
        {
            WordCountingSB.Clear();
            // The position is the number of words already removed plus one: a round of 10 with 7
            // left shows "4 / 10", and right after Restart it shows "1 / 10".
            WordCountingSB.Append(AllWordsInRoundCnt - AvailableWords.Count + 1);
            WordCountingSB.Append(WordCntSep);
            WordCountingSB.Append(AllWordsInRoundCnt);
        }
        List<Word> ProcessedWords = new List<Word>();
        /// <summary>
        /// Reset Available Words
        /// </summary>
        /// <param name="practiceBadWords">Practice only the words that we incorrectly answered.</param>
        public void Restart(bool practiceBadWords)
        {
            // Stays false unless bad-word practice is requested after a round already exists, so a
            // first call builds from the range.
            bool hasAnyIncorrectWords = false;
            if (practiceBadWords && AvailableWords != null)
            {
                // Only words that NextWord moved out of the pool are checked; words still in the
                // pool are ignored. If every finished word was right, the full range is used
                // again.
                hasAnyIncorrectWords = !ProcessedWords.TrueForAll((w) =>
                    {
                        return w.WasAnsweredCorrectlyThisRound;
                    });
            }
            AvailableWords = new List<Word>();

            if (hasAnyIncorrectWords)
            {
                foreach (Word w in ProcessedWords)
                {
                    if (!w.WasAnsweredCorrectlyThisRound)
                    {
                        AvailableWords.Add(w);
                    }
                }
            }
            else
            {
                // Both ends are inclusive and must lie within AllWords, or the indexer throws.
                for (int i = RangeStart; i <= RangeEnd; i++)
                {
                    AvailableWords.Add(AllWords[i]);
                }
            }
            ProcessedWords = new List<Word>();
            AllWordsInRoundCnt = AvailableWords.Count;
            // Both flags are reset for each word in the new pool. WasAnsweredCorrectlyThisRound
            // only becomes false if other code clears it during the round.
            foreach (Word w in AvailableWords)
            {
                w.IsFirstOccuranceThisRound = true;
                w.WasAnsweredCorrectlyThisRound = true;
            }
            // A random first word is selected straight away, so the first NextWord(false) retires
            // it and picks another.
            SelWordIdx = XNALib.Maths.RandomNr(0, AvailableWords.Count - 1);
            SetWordCntSB();
        }

        /// <summary>
        /// Reads AllWords directly, ignoring both the range and the pool.
        /// </summary>
        public Word GetWordByIndex(int idx)
        {
            return AllWords[idx];
        }

        #region Settings
        public void ApplyRange(int start, int end)
        {
            // Setting start and then end leaves AllWordsInRangeCnt correct. Restart(false) then
            // rebuilds the pool from the new range and drops the current round.
            RangeStart = start;
            RangeEnd = end;
            Restart(false);
        }
        #endregion

        #endregion //End Vocabulary Related
        
        #region Parsing
        public void LoadXML(string filename)
        {
            // The previous file's images are released; the shared placeholder stays.
            if (AllImages != null)
                foreach (Texture2D tex in AllImages)
                    if (tex != NoImageTexture) tex.Dispose();
            AllImages = new List<Texture2D>();
            AllWords = new List<Word>();
            // The XML path is relative to the working directory, while image paths are prefixed
            // with BaseDirectory. PreserveWhitespace keeps spaces inside element values.
            XDocument xDoc = XDocument.Load(string.Format("Data/Vocabulary/XML/{0}",filename), LoadOptions.PreserveWhitespace);

            foreach (XElement wordElement in xDoc.Root.Element("Words").Elements())
            {
                List<Rectangle> kana = new List<Rectangle>();
                foreach (XElement cElement in wordElement.Element("Characters").Elements("C"))
                {
                    // Characters are upper-cased before lookup, so the case used in the file does
                    // not matter. An unknown character aborts the whole load, and the message
                    // names the word by its first translation.
                    string cString = cElement.Value.ToUpper();
                    if (GText.CharLookup.ContainsKey(cString))
                        kana.Add(GText.CharLookup[cString]);
                    else
                        throw new Exception(string.Format("Filename:\"{0}\" Word:\"{1}\" Bad or missing kana:\"{2}\".", filename, wordElement.Element("Translations").Element("Translation").Value, cString));
                }

                List<WordTranslation> translations = new List<WordTranslation>();
                foreach(XElement translationElement in wordElement.Element("Translations").Elements("Translation"))
                {
                    // Both display attributes are optional and stay null when absent.
                    string extendVal = null;
                    if (translationElement.Attribute("displayExtendVal") != null)
                        extendVal = translationElement.Attribute("displayExtendVal").Value;

                    string replaceVal = null;
                    if (translationElement.Attribute("displayReplaceVal") != null)
                        replaceVal = translationElement.Attribute("displayReplaceVal").Value;
                    
                    translations.Add(new WordTranslation() { Translation = translationElement.Value, ExtendValue = extendVal, ReplaceValue = replaceVal});
                }

                var imgElement = wordElement.Element("CorrectImages");
                List<Texture2D> images = new List<Texture2D>();

                // A word with no Image children gets the shared placeholder instead. The
                // placeholder is not added to AllImages, so it is never disposed.
                if (imgElement.HasElements)
                {
                    foreach (var element in imgElement.Elements("Image"))
                    {
                        string imgPath = string.Format("{0}Data/Vocabulary/Images/{1}", Engine.Instance.BaseDirectory, element.Value);
                        try
                        {
                            using (FileStream stream = File.OpenRead(imgPath))
                            {
                                images.Add(Texture2D.FromStream(Engine.Instance.Graphics.GraphicsDevice, stream));
                            }
                        }
                        catch (Exception ex)
                        {
                            // The rethrown message carries the full path and the inner exception's
                            // text.
                            throw new Exception(string.Format("Could not load image for word \"{3}\" \"{0}\".{1}{2}", imgPath, Environment.NewLine, ex, translations[0].Translation));
                        }
                    }
                    // Textures join AllImages only after all of this word's images have loaded.
                    foreach (Texture2D tex in images)
                    {
                        AllImages.Add(tex);
                    }
                }
                else
                {
                    images.Add(NoImageTexture);
                }
                
                Word w = new Word(
                                wordElement.Element("Romaji").Value,
                                wordElement.Element("Characters").Attribute("alphabet").Value,
                                translations,
                                kana,
                                images
                                );
                var extraInfo = wordElement.Element("ExtraInfo");
                if(extraInfo != null && !string.IsNullOrEmpty(extraInfo.Value))
                {
                    w.ExtraInfo = extraInfo.Value;
                }
                AllWords.Add(w);

                // These are reset after each word, so once the loop ends the range covers the
                // whole list, 0 to Count - 1.
                this.RangeStart = 0;
                this.RangeEnd = AllWords.Count-1;

            }
            if (AllWords.Count == 0)
            {
                throw new Exception(string.Format("XML file \"{0}\" contained no words.", filename));
            }

            // Ensures AllImages is never empty after a load.
            if (AllImages.Count == 0)
                AllImages.Add(NoImageTexture);
            Restart(false);
        }
        #endregion

        #endregion //END Functions
        
        /// <summary>
        /// A single placeholder shared by every word without images and by all instances; LoadXML
        /// skips it when disposing.
        /// </summary>
        static readonly Texture2D NoImageTexture = XNALib.Common.str2Tex("Vocabulary/noImageAvailable");

        public WordsMgr()
        {
        }

    }
}
