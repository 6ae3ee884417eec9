/*
 * Runs one vocabulary drill screen. For each word shown in the center, the player either types its
 * romaji and then a translation, or picks its picture from a ring of eight images. The constructor
 * loads the word list into the shared WordsMgr, reads the toggles from the saved player settings
 * and registers the toolbar buttons. After that, Update and Draw run every frame and move through
 * the Normal, EndOfTurn and EndOfAllWords phases. NextWord and Restart reset the per-word and
 * per-round state, and each button handler writes its toggle back to the player settings and
 * saves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using XNALib;
using XNALib.Controls;

namespace JKTG.Games.Vocabulary
{
	/// <summary>
	/// Engine state for the drill. Game state lives in instance fields, while the word pool and the
	/// current word come from WordsMgr.Instance, and study points and settings come from
	/// Player.Instance.
	/// </summary>
	public class Level : IActiveState
	{
		public static readonly SpriteFont Font = Common.str2Font("Vocabulary/Input");
		public static readonly SpriteFont StudyPointsFont = Common.str2Font("Vocabulary/StudyPoints");
		public static readonly SpriteFont ExtraInfoFont = Common.str2Font("Vocabulary/ExtraInfo");
		public static readonly Texture2D BG;
		/// <summary>
		/// Holds the selected word's extra info, wrapped to the screen width. It is filled once per
		/// turn in SetEndOfTurn so that Draw does not re-wrap it every frame.
		/// </summary>
		private StringBuilder ExtraInfoWrapped = new StringBuilder();
		private const string ROMAJI_PREFIX      = "Rom:";
		private const string TRANSLATION_PREFIX = "Eng:";

		/// <summary>
		/// Type asks for romaji and then a translation. ImageSelect asks for the matching picture.
		/// </summary>
		public enum eMode { Type = 1, ImageSelect = 2 }
		private eMode m_Mode;
		/// <summary>
		/// Setting the mode goes through ApplyModeChanges, which swaps the mode button's textures
		/// and shows or hides the typing-only toggle buttons.
		/// </summary>
		public eMode Mode { get { return m_Mode; } set { m_Mode = value; ApplyModeChanges(); } }
		/// <summary>
		/// Counts wrong romaji submissions for the current word. The third one triggers RomajiHint.
		/// NextWord resets it.
		/// </summary>
		private int RomajiAttempts;
		private int TranslationsAttempts;
		/// <summary>
		/// While true, keystrokes go to the romaji line. Once it turns false, the translation line
		/// is shown and edited.
		/// </summary>
		private bool InputIsRomaji = true;
		private string InputRomaji = string.Empty;
		private string InputTranslation = string.Empty;
		private static readonly Vector2 StudyPointsLocation = new Vector2(1060, 1); //top right
		/// <summary>
		/// Width of "Rom:" minus width of "Eng:". Adding it to the Eng prefix's x makes both
		/// prefixes end at the same point. For example, if they measure 60 and 56 pixels, "Eng:" is
		/// drawn at 404, so both end at 460 and both inputs start at 500.
		/// </summary>
		private float EngPrefixAdjustment_X;
		/// <summary>
		/// Counts wrong picks for the current word. A perfect image answer needs it to be zero, and
		/// the third wrong pick triggers ImageHint.
		/// </summary>
		private int ImageSelectAttemptCnt;
		private const int MAX_IMAGE_CNT = 8;
		/// <summary>
		/// Slot in Images that SetImages last filled with one of the word's correct images.
		/// ImageHint keeps only this slot.
		/// </summary>
		private int CorrectImageIdx = -1;
		/// <summary>
		/// The screen split into a 3×3 grid with the center cell left out, since the word is drawn
		/// there. Indices 0–2 are the top row, 3 and 4 are the middle-row left and right, and 5–7
		/// are the bottom row. For example, on a 1200-wide area the columns start at 0, 400 and
		/// 800.
		/// </summary>
		private static readonly Rectangle[] ImageLocations = new Rectangle[]
		{
			new Rectangle( 0,                         0,                          Engine.Instance.NativeArea.Width/3, Engine.Instance.NativeArea.Height/3 ), // 1
			new Rectangle( Engine.Instance.NativeArea.Width/3, 0,                          Engine.Instance.NativeArea.Width/3, Engine.Instance.NativeArea.Height/3 ), // 2
			new Rectangle( Engine.Instance.NativeArea.Width/3*2, 0,                        Engine.Instance.NativeArea.Width/3, Engine.Instance.NativeArea.Height/3 ), // 3
			new Rectangle( 0,                           Engine.Instance.NativeArea.Height/3,         Engine.Instance.NativeArea.Width/3, Engine.Instance.NativeArea.Height/3 ), // Left
			new Rectangle (Engine.Instance.NativeArea.Width/3*2, Engine.Instance.NativeArea.Height/3,         Engine.Instance.NativeArea.Width/3, Engine.Instance.NativeArea.Height/3 ), // Right
			new Rectangle( 0,                           Engine.Instance.NativeArea.Height/3*2,       Engine.Instance.NativeArea.Width/3, Engine.Instance.NativeArea.Height/3 ), // Bottom
			new Rectangle (Engine.Instance.NativeArea.Width/3,  Engine.Instance.NativeArea.Height/3*2,       Engine.Instance.NativeArea.Width/3, Engine.Instance.NativeArea.Height/3 ), // 7
			new Rectangle( Engine.Instance.NativeArea.Width/3*2, Engine.Instance.NativeArea.Height/3*2,       Engine.Instance.NativeArea.Width/3, Engine.Instance.NativeArea.Height/3 ), // 8
		};
		/// <summary>
		/// The eight picture choices, indexed like ImageLocations. Entries are set to null by
		/// RemoveBadImages, and Draw skips null entries.
		/// </summary>
		private List<Texture2D> Images = new List<Texture2D>(8);
		/// <summary>
		/// Normal takes answers. EndOfTurn shows the result until any key or click. EndOfAllWords
		/// shows the round summary.
		/// </summary>
		private enum ePhase { Normal, EndOfTurn, EndOfAllWords }
		private ePhase Phase;
		private StringBuilder EndOfRoundSB = new StringBuilder();
		/// <summary>
		/// Set by any wrong try or hint on the current word and cleared by NextWord. It blocks the
		/// perfect count, and together with RecycleBadEntries it sends the word back into the pool.
		/// </summary>
		private bool BadEntry;
		/// <summary>
		/// Words answered perfectly this round. Restart resets it, and the end-of-round summary
		/// shows it.
		/// </summary>
		private int PerfectWordCnt;
		private bool ShowExtraInfo;
		private bool CaseSensitive;
		private bool TranslateKana;
		private bool AllowSwap;
		private bool SpaceSensitive;
		private bool PracticeBadWords;

		/// <summary>
		/// State 0 carries the image textures and state 1 the key textures. ApplyModeChanges also
		/// overwrites the textures whenever the mode changes.
		/// </summary>
		private StateButton BtnChangeMode = new StateButton(
			new Vector2(10, Engine.Instance.NativeArea.Height - 42),
			"Vocabulary/imageUp", "Vocabulary/imageHover", "Vocabulary/imageDown",
			"Vocabulary/keyUp",   "Vocabulary/keyHover",   "Vocabulary/keyDown");

		private Button BtnHelp = new Button(
			new Vector2(50, Engine.Instance.NativeArea.Height - 42),
			"Vocabulary/helpUp", "Vocabulary/helpHover", "Vocabulary/helpDown");

		/// <summary>
		/// For this and the other toggles, state index 0 is drawn green and means on. The
		/// constructor sets index 1 for each setting that is off.
		/// </summary>
		private StateButton BtnRecycle = new StateButton(
			new Vector2(90, Engine.Instance.NativeArea.Height - 42),
			"Vocabulary/recycleUp",     "Vocabulary/recycleHover",     "Vocabulary/recycleDown",
			"Vocabulary/recycleRedUp",  "Vocabulary/recycleRedHover",  "Vocabulary/recycleRedDown" );

		private Button BtnSetWordRange = new Button(
			new Vector2(130, Engine.Instance.NativeArea.Height - 42),
			"Vocabulary/rangeUp", "Vocabulary/rangeHover", "Vocabulary/rangeDown");

		private StateButton BtnCaseSensitive = new StateButton(
			new Vector2(170, Engine.Instance.NativeArea.Height - 42),
			"Vocabulary/caseGreenUp",     "Vocabulary/caseGreenHover",     "Vocabulary/caseGreenDown",
			"Vocabulary/caseRedUp",  "Vocabulary/caseRedHover",  "Vocabulary/caseRedDown" );
			
		private StateButton BtnAllowSwap = new StateButton(
			new Vector2(210, Engine.Instance.NativeArea.Height - 42),
			"Vocabulary/swapGreenUp",     "Vocabulary/swapGreenHover",     "Vocabulary/swapGreenDown",
			"Vocabulary/swapRedUp",     "Vocabulary/swapRedHover",     "Vocabulary/swapRedDown" );
						  			
		private StateButton BtnShowInfo = new StateButton(
			new Vector2(250, Engine.Instance.NativeArea.Height - 42),
			"Vocabulary/infoGreenUp",     "Vocabulary/infoGreenHover",     "Vocabulary/infoGreenDown",
			"Vocabulary/infoRedUp",     "Vocabulary/infoRedHover",     "Vocabulary/infoRedDown" );
						  			
		private StateButton BtnDoKana = new StateButton(
			new Vector2(290, Engine.Instance.NativeArea.Height - 42),
			"Vocabulary/kanaGreenUp",     "Vocabulary/kanaGreenHover",     "Vocabulary/kanaGreenDown",
			"Vocabulary/kanaRedUp",     "Vocabulary/kanaRedHover",     "Vocabulary/kanaRedDown" );
			
		private StateButton BtnSpaceSensitive = new StateButton(
			new Vector2(330, Engine.Instance.NativeArea.Height - 42),
			"Vocabulary/spacesGreenUp",     "Vocabulary/spacesGreenHover",     "Vocabulary/spacesGreenDown",
			"Vocabulary/spacesRedUp",     "Vocabulary/spacesRedHover",     "Vocabulary/spacesRedDown" );

		private StateButton BtnPracticeBadWords = new StateButton(
			new Vector2(370, Engine.Instance.NativeArea.Height - 42),
			"Vocabulary/btnPracticeBadWordsOnUp",     "Vocabulary/btnPracticeBadWordsOnHover",     "Vocabulary/btnPracticeBadWordsOnDown",
			"Vocabulary/btnPracticeBadWordsOffUp",     "Vocabulary/btnPracticeBadWordsOffHover",     "Vocabulary/btnPracticeBadWordsOffDown" );

		/// <summary>
		/// Needs a positive center font size, otherwise it throws before loading anything. It then
		/// loads the XML word list, applies each saved toggle to its field and button, and makes
		/// the buttons the only registered controls.
		/// </summary>
		public Level(string xmlFilename)
		{
			if( Player.Instance.Settings.Vocabulary.CenterFontSize <= 0 )
			{ throw new Exception( string.Format("The font size from the player settings is too small. Attempted size: {0}", Player.Instance.Settings.Vocabulary.CenterFontSize) ); }

			// Loading comes first because the mode check, GiveRomaji and SetImages below all read
			// WordsMgr's images and selected word.
			WordsMgr.Instance.LoadXML( xmlFilename );

			EngPrefixAdjustment_X = Font.MeasureString(ROMAJI_PREFIX).X - Font.MeasureString(TRANSLATION_PREFIX).X;
			Mode = Player.Instance.Settings.Vocabulary.Mode;
			// Image mode needs at least eight images to fill the grid. With fewer, the screen is
			// forced into typing mode and the mode button is hidden.
			if (WordsMgr.Instance.AllImages.Count < MAX_IMAGE_CNT)
			{
				Mode = eMode.Type;
				BtnChangeMode.IsVisible = false;
			}

			CaseSensitive = Player.Instance.Settings.Vocabulary.CaseSensitive;
			if (!CaseSensitive)
			{ BtnCaseSensitive.ActiveStateIdx = 1; }

			AllowSwap = Player.Instance.Settings.Vocabulary.AllowSwap;
			if (!AllowSwap)
			{ BtnAllowSwap.ActiveStateIdx = 1; }

			ShowExtraInfo = Player.Instance.Settings.Vocabulary.ShowExtraInfo;
			if (!ShowExtraInfo)
			{ BtnShowInfo.ActiveStateIdx = 1; }

			TranslateKana = Player.Instance.Settings.Vocabulary.TranslateKana;
			// With kana translation off, the romaji is filled in right away and input starts on
			// the translation line.
			if (!TranslateKana)
			{ BtnDoKana.ActiveStateIdx = 1; GiveRomaji(); }
			
			SpaceSensitive= Player.Instance.Settings.Vocabulary.SpaceSensitive;
			if (!SpaceSensitive)
			{ BtnSpaceSensitive.ActiveStateIdx = 1; }

			PracticeBadWords = Player.Instance.Settings.Vocabulary.PracticeBadWords;
			if (!PracticeBadWords)
			{ BtnPracticeBadWords.ActiveStateIdx = 1; }


			// =============== 
			// TOOLTIPS
			// =============== 
			BtnChangeMode.ToolTip.ToolTipText	= "Switches between image & typing mode.";
			BtnHelp.ToolTip.ToolTipText			= "Fills in the correct answer at the cost of some SP.";
			BtnRecycle.ToolTip.ToolTipText		= "When turned on (green) words that have been incorrectly answered at least once are put back into the pool of words until you answer them correctly in one try.";
			BtnSetWordRange.ToolTip.ToolTipText	= "Opens a menu that allows you to chose the range of words to use for this vocabulary exercise.";
			BtnCaseSensitive.ToolTip.ToolTipText= "When turned on (green) your translation input is validated as case-sensitive. Stacks with the Swap-button.";
			BtnAllowSwap.ToolTip.ToolTipText	= "When turned on (green) the translation validation will ignore typos like \"dgo\" or \"ogd\" when you meant to type \"dog\". Stacks with case-insensitivity button";
			BtnShowInfo.ToolTip.ToolTipText		= "When turned on (green) it will show any extra information associated with the word at the end of the turn.";
			BtnDoKana.ToolTip.ToolTipText		= "When turned off (red) the Romaji translation will be skipped for every word.";
			BtnSpaceSensitive.ToolTip.ToolTipText="When turned off (red) the validation will ignore all spaces \" \".";
			BtnPracticeBadWords.ToolTip.ToolTipText="When turned on (green) every word that was answered correctly this round will NOT be in the pool of available words the next round. When all words were correctly answered the next round will contain all words again. Stacks with word-recycling.";


			// =============== 
			// IMAGE SELECT
			// =============== 
			if (Mode == eMode.ImageSelect)
			{
				SetImages();
				BtnChangeMode.ActiveStateIdx = 1;
			}

			// The recycle button has no field of its own. Its state is read straight from the
			// settings wherever it is needed.
			if (!Player.Instance.Settings.Vocabulary.RecycleBadEntries)
			{ BtnRecycle.ActiveStateIdx = 1; }

			// Clears controls left by the previous screen so that only this screen's toolbar
			// buttons are updated and drawn.
			ControlMgr.Instance.Controls.Clear();
			BtnChangeMode.AddToControls(); BtnChangeMode.Click += new Button.OnClick(BtnChangeMode_Click);
			BtnHelp.AddToControls(); BtnHelp.Click += new Button.OnClick(BtnHelp_Click);
			BtnRecycle.AddToControls(); BtnRecycle.Click += new Button.OnClick(BtnRecycle_Click);
			BtnCaseSensitive.Click += new Button.OnClick(BtnCaseSensitive_Click); BtnCaseSensitive.AddToControls();
			BtnShowInfo.Click += new Button.OnClick(BtnShowInfo_Click); BtnShowInfo.AddToControls();
			BtnDoKana.Click += new Button.OnClick(BtnDoKana_Click); BtnDoKana.AddToControls();
			BtnAllowSwap.Click += new Button.OnClick(BtnAllowSwap_Click); BtnAllowSwap.AddToControls();
			BtnSetWordRange.Click += new Button.OnClick(BtnSetWordRange_Click); BtnSetWordRange.AddToControls();
			BtnSpaceSensitive.Click += new Button.OnClick(BtnSpaceSensitive_Click); BtnSpaceSensitive.AddToControls();
			BtnPracticeBadWords.Click += new Button.OnClick(BtnPracticeBadWords_Click); BtnPracticeBadWords.AddToControls();

			// extra
			InputMgr.Instance.Mouse = new Mouse2("GUI/handCursor");
			MP3MusicMgr.Instance.StopMusic();
			GC.Collect();
		}

		/// <summary>
		/// Detaches the buttons' click handlers when the level is collected.
		/// </summary>
		~Level()
		{
			BtnChangeMode.Click -= new Button.OnClick(BtnChangeMode_Click);
			BtnHelp.Click -= new Button.OnClick(BtnHelp_Click);
			BtnRecycle.Click -= new Button.OnClick(BtnRecycle_Click);
			BtnCaseSensitive.Click -= new Button.OnClick(BtnCaseSensitive_Click);
			BtnShowInfo.Click -= new Button.OnClick(BtnShowInfo_Click);
			BtnDoKana.Click -= new Button.OnClick(BtnDoKana_Click);
			BtnAllowSwap.Click -= new Button.OnClick(BtnAllowSwap_Click);
			BtnSetWordRange.Click -= new Button.OnClick(BtnSetWordRange_Click);
			BtnSpaceSensitive.Click -= new Button.OnClick(BtnSpaceSensitive_Click);
		}

		/// <summary>
		/// Each toggle handler reads the button's state index after the click, with 0 meaning on.
		/// It stores the value in both the field and the settings, then saves the player.
		/// </summary>
		private void BtnPracticeBadWords_Click(Button button)
		{
			PracticeBadWords = Player.Instance.Settings.Vocabulary.PracticeBadWords = (BtnPracticeBadWords.ActiveStateIdx == 0);
			Player.Instance.Save();
			Engine.Instance.Audio.PlaySound(AudioConstants.ButtonClick);
		}

		private void BtnSpaceSensitive_Click(Button button)
		{
			SpaceSensitive = Player.Instance.Settings.Vocabulary.SpaceSensitive = (BtnSpaceSensitive.ActiveStateIdx == 0);
			Player.Instance.Save();
			Engine.Instance.Audio.PlaySound(AudioConstants.ButtonClick);
		}

		/// <summary>
		/// Hands control to the word range menu and passes this level along with it.
		/// </summary>
		private void BtnSetWordRange_Click(Button button)
		{
			Engine.Instance.ActiveState = new WordRangeMenu(this);
			Engine.Instance.Audio.PlaySound(AudioConstants.ButtonClick);
		}

		private void BtnAllowSwap_Click(Button button)
		{
			AllowSwap = Player.Instance.Settings.Vocabulary.AllowSwap = (BtnAllowSwap.ActiveStateIdx== 0);
			Player.Instance.Save();
			Engine.Instance.Audio.PlaySound(AudioConstants.ButtonClick);
		}

		/// <summary>
		/// Turning kana translation on or off changes how every word starts, so the round restarts
		/// with the full pool, not only the bad words.
		/// </summary>
		private void BtnDoKana_Click(Button button)
		{
			TranslateKana = Player.Instance.Settings.Vocabulary.TranslateKana = ( BtnDoKana.ActiveStateIdx == 0 );
			Player.Instance.Save();
			Restart(false);
			Engine.Instance.Audio.PlaySound(AudioConstants.ButtonClick);
		}

		private void BtnShowInfo_Click(Button button)
		{
			ShowExtraInfo = Player.Instance.Settings.Vocabulary.ShowExtraInfo = ( BtnShowInfo.ActiveStateIdx == 0 );
			Player.Instance.Save();
			Engine.Instance.Audio.PlaySound(AudioConstants.ButtonClick);
		}

		private void BtnCaseSensitive_Click(Button button)
		{
			CaseSensitive = Player.Instance.Settings.Vocabulary.CaseSensitive = ( BtnCaseSensitive.ActiveStateIdx == 0 );
			Player.Instance.Save();
			Engine.Instance.Audio.PlaySound(AudioConstants.ButtonClick);
		}

		/// <summary>
		/// Only the setting is flipped. NextWord and the end-of-turn check read it from the
		/// settings on their next use.
		/// </summary>
		private void BtnRecycle_Click(Button button)
		{
			Player.Instance.Settings.Vocabulary.RecycleBadEntries = !Player.Instance.Settings.Vocabulary.RecycleBadEntries;
			Player.Instance.Save();
			Engine.Instance.Audio.PlaySound(AudioConstants.ButtonClick);
		}

		/// <summary>
		/// The hint depends on what is being asked: the romaji, the translation, or the image. F1
		/// in Update calls the same hint methods.
		/// </summary>
		private void BtnHelp_Click(Button button)
		{
			if (Mode == eMode.Type)
			{
				if (InputIsRomaji)
				{ RomajiHint(); }
				else
				{ TranslationHint(); }
			}
			else // ImageSelect
			{
				ImageHint();
			}

			Player.Instance.Settings.Vocabulary.Mode = Mode;
			Player.Instance.Save();
			Engine.Instance.Audio.PlaySound(AudioConstants.Ring);
		}

		private void BtnChangeMode_Click(Button button)
		{
			if (Mode == eMode.Type)
			{ Mode = eMode.ImageSelect; }
			else
			{ Mode = eMode.Type; }

			Player.Instance.Settings.Vocabulary.Mode = Mode;
			Player.Instance.Save();
			// NextWord resets the turn for the new mode, then the round restarts with a new word,
			// for which Restart rebuilds the input or the image grid.
			NextWord();
			Restart(false);
			Engine.Instance.Audio.PlaySound(AudioConstants.ButtonClick);
		}

		/// <summary>
		/// Costs 2 SP. It fills in the stored romaji and moves input on to the translation. It also
		/// marks the word as a bad entry and as not answered correctly this round, so the word is
		/// not counted as perfect and can be recycled.
		/// </summary>
		private void RomajiHint()
		{
			Player.Instance.StudyPoints -= 2;
			InputRomaji = WordsMgr.Instance.SelectedWord.Romaji;
			InputIsRomaji = false;
			BadEntry = true;
			WordsMgr.Instance.SelectedWord.WasAnsweredCorrectlyThisRound = false;
		}

		/// <summary>
		/// Costs 2 SP. It fills in the first stored translation and ends the turn at once, marking
		/// the word the same way as RomajiHint does.
		/// </summary>
		private void TranslationHint()
		{
			Player.Instance.StudyPoints -= 2;
			InputTranslation = WordsMgr.Instance.SelectedWord.Translations[0].Translation;
			BadEntry = true;
			WordsMgr.Instance.SelectedWord.WasAnsweredCorrectlyThisRound = false;
			SetEndOfTurn();
		}

		/// <summary>
		/// Costs 3 SP. It ends the turn and clears every slot except the one SetImages filled with
		/// a correct image.
		/// </summary>
		private void ImageHint()
		{
			Player.Instance.StudyPoints -= 3;
			BadEntry = true;
			SetEndOfTurn();
			RemoveBadImages(CorrectImageIdx);
		}

		/// <summary>
		/// Starts a new round. When practiceBadWords is true, the word pool is rebuilt with that
		/// flag, which the tooltip describes as leaving out words answered correctly last round.
		/// The attempt counters are left as they are.
		/// </summary>
		public void Restart(bool practiceBadWords)
		{
			InputRomaji = string.Empty;
			if (TranslateKana)
			{ InputIsRomaji = true; }

			InputTranslation = string.Empty;
			Phase = ePhase.Normal;
			// The pool restarts before GiveRomaji and SetImages so that both act on the word
			// selected after the restart.
			WordsMgr.Instance.Restart(practiceBadWords);
			PerfectWordCnt = 0;
			if (!TranslateKana)
			{ GiveRomaji(); }
			if (Mode == eMode.ImageSelect)
			{ SetImages(); }
		}

		/// <summary>
		/// Typing mode shows the image textures on the mode button because the button offers a
		/// switch to the other mode. The six typing-only toggles are visible only in typing mode.
		/// </summary>
		private void ApplyModeChanges()
		{
			if (Mode == eMode.Type)
			{
				BtnChangeMode.Texture = Common.str2Tex("Vocabulary/imageUp");
				BtnChangeMode.HoverTexture = Common.str2Tex("Vocabulary/imageHover");
				BtnChangeMode.DownTexture = Common.str2Tex("Vocabulary/imageDown");

				BtnCaseSensitive.IsVisible =
				BtnAllowSwap.IsVisible =
				BtnDoKana.IsVisible =
				BtnShowInfo.IsVisible =
				BtnSpaceSensitive.IsVisible =
				BtnPracticeBadWords.IsVisible = true;
			}
			else
			{
				BtnChangeMode.Texture = Common.str2Tex("Vocabulary/keyUp");
				BtnChangeMode.HoverTexture = Common.str2Tex("Vocabulary/keyHover");
				BtnChangeMode.DownTexture = Common.str2Tex("Vocabulary/keyDown");

				BtnCaseSensitive.IsVisible =
				BtnAllowSwap.IsVisible =
				BtnDoKana.IsVisible =
				BtnShowInfo.IsVisible = 
				BtnSpaceSensitive.IsVisible =
				BtnPracticeBadWords.IsVisible = false;
			}
		}

		/// <summary>
		/// Ends the turn. Update then waits for any key or click before moving on.
		/// </summary>
		private void SetEndOfTurn()
		{
			Phase = ePhase.EndOfTurn;

			// Wrapping happens only for non-empty info. For empty info the builder keeps old text,
			// but DrawExtraInfo checks for empty info before drawing.
			if (WordsMgr.Instance.SelectedWord.ExtraInfo != string.Empty)
			{
				ExtraInfoWrapped.Clear();
				ExtraInfoWrapped.Append( Misc.WrapText(ExtraInfoFont, WordsMgr.Instance.SelectedWord.ExtraInfo, Engine.Instance.NativeArea.Width) );
			}

		}

		/// <summary>
		/// Each frame, answers are handled only in the Normal phase. The other phases wait for any
		/// input. Escape and control updates are handled in every phase.
		/// </summary>
		public void Update(GameTime gameTime)
		{
			if (Phase == ePhase.Normal)
			{
				#region TYPE MODE
				if (Mode == eMode.Type)
				{
					// Every key released this frame is handled in order, so several keys can edit
					// the input within one frame.
					List<Keys> keys = InputMgr.Instance.Keyboard.GetAllReleasedKeys();

					if (keys.Count > 0)
					{
						if (InputIsRomaji)
						{
							foreach (Keys key in keys)
							{
								// Enter submits only non-empty input. A correct romaji earns 2 SP
								// and opens the translation line, while a wrong one costs 1 SP.
								if (key == Keys.Enter && InputRomaji != string.Empty)
								{
									if (ValidateRomaji())
									{
										InputIsRomaji = false;
										Player.Instance.StudyPoints += 2;
										Engine.Instance.Audio.PlaySound(AudioConstants.Correct01);
									}
									else
									{
										BadEntry = true;
										RomajiAttempts++;
										Player.Instance.StudyPoints -= 1;
										Engine.Instance.Audio.PlaySound(AudioConstants.Error01);
										WordsMgr.Instance.SelectedWord.WasAnsweredCorrectlyThisRound = false;

										// The third wrong try reveals the romaji. Earlier tries
										// clear the input only when AutoClearInput is set.
										if (RomajiAttempts == 3)
										{ RomajiHint(); }
										else if ( Player.Instance.Settings.Vocabulary.AutoClearInput )
										{ InputRomaji = string.Empty; }
									}
								}
								else if (key == Keys.F1)
								{
									RomajiHint();
									Engine.Instance.Audio.PlaySound(AudioConstants.Ring);
								}
								else if (key == Keys.LeftControl)
								{ InputRomaji += Player.Instance.Settings.Vocabulary.Extender1; }
							    else if (key == Keys.RightControl)
								{ InputRomaji += Player.Instance.Settings.Vocabulary.Extender2; }
								else if (key == Keys.Back && InputRomaji.Length > 0)
								{ InputRomaji = InputRomaji.Substring(0, InputRomaji.Length - 1); }
								else if (key == Keys.Delete)
								{ InputRomaji = string.Empty; }
								else if (key == Keys.OemTilde) //§/~/`( bttm left, above TAB )
								{ /* ignore key */ }
								else
								{ InputRomaji = string.Format("{0}{1}", InputRomaji, InputMgr.KeyToString( key )); }
							}
						}
						else
						{
							foreach (Keys key in keys)
							{
								// A correct translation earns 2 SP and ends the turn. A wrong one
								// costs 1 SP, and the third wrong try reveals the answer through
								// TranslationHint.
								if (key == Keys.Enter && InputTranslation != string.Empty)
								{
									// Returns the matching stored translation, or null when
									// nothing matches even after the optional adjacent-letter
									// swap.
									WordTranslation validatedTranslation = ValidateTranslation();
									if (validatedTranslation != null)
									{
										Player.Instance.StudyPoints += 2;
										Engine.Instance.Audio.PlaySound(AudioConstants.Correct01);

										// A perfect word needs no wrong romaji try, no wrong
										// translation try, no hint, and no earlier showing this round.
										if (RomajiAttempts == 0 && TranslationsAttempts == 0 && !BadEntry && WordsMgr.Instance.SelectedWord.IsFirstOccuranceThisRound)
										{ PerfectWordCnt++; } 
										// The matched translation can replace the typed text with
										// a canonical form or add an extension to it. Only one of
										// the two is applied, with ReplaceValue checked first.
										if (validatedTranslation.ReplaceValue != null)
										{ InputTranslation = validatedTranslation.ReplaceValue; } //This sets the value to 'move him to save' such that it will keep the correct entry which the validation found.
										else if (validatedTranslation.ExtendValue != null)
										{ InputTranslation += validatedTranslation.ExtendValue; }

										SetEndOfTurn();
									}
									else
									{
										BadEntry = true;
										TranslationsAttempts++;
										Player.Instance.StudyPoints -= 1;
										Engine.Instance.Audio.PlaySound(AudioConstants.Error01);
										WordsMgr.Instance.SelectedWord.WasAnsweredCorrectlyThisRound = false;

										if (TranslationsAttempts == 3)
										{ TranslationHint(); }
										else if ( Player.Instance.Settings.Vocabulary.AutoClearInput )
										{ InputTranslation = string.Empty; }
									}
								}
								else if (key == Keys.F1)
								{
									TranslationHint(); 
									Engine.Instance.Audio.PlaySound(AudioConstants.Ring);
								}
								else if (key == Keys.LeftControl)
								{ InputTranslation += Player.Instance.Settings.Vocabulary.Extender1; }
								else if (key == Keys.RightControl)
								{ InputTranslation += Player.Instance.Settings.Vocabulary.Extender2; }
								else if (key == Keys.Back && InputTranslation.Length > 0)
								{ InputTranslation = InputTranslation.Substring(0, InputTranslation.Length - 1); }
								else if (key == Keys.Delete)
								{ InputTranslation = string.Empty; }
								else if (key == Keys.OemTilde) //§/~/`( bttm left, above TAB )
								{ /* ignore key */ }
								else
								{ InputTranslation = string.Format("{0}{1}", InputTranslation, InputMgr.KeyToString( key )); }
							}
						}
					}

				}
				#endregion
				#region IMAGE SELECT
				else // IMAGE SELECT
				{
					// A left click picks the grid cell under the mouse, and only while no control
					// has focus. The digit keys 1–4 and 6–9 and the numpad keys map to the same
					// eight cells, with 5 skipped for the center. For example, NumPad7 maps to
					// cell 0 at the top left and NumPad6 to cell 4 at the middle right.
					if (InputMgr.Instance.Mouse.LeftButtonIsPressed && !ControlMgr.Instance.AnyControlHasFocus)
					{
						for (int i = 0; i < ImageLocations.Count(); i++)
						{
							if (Collision.PointIsInRect(InputMgr.Instance.Mouse.Location, ImageLocations[i]))
							{ SelectChoice(i); break; }
						}
					}
					else if (InputMgr.Instance.Keyboard.IsPressed(Keys.D1) || InputMgr.Instance.Keyboard.IsPressed(Keys.NumPad7))
					{ SelectChoice(0); }
					else if (InputMgr.Instance.Keyboard.IsPressed(Keys.D2) || InputMgr.Instance.Keyboard.IsPressed(Keys.NumPad8))
					{ SelectChoice(1); }
					else if (InputMgr.Instance.Keyboard.IsPressed(Keys.D3) || InputMgr.Instance.Keyboard.IsPressed(Keys.NumPad9))
					{ SelectChoice(2); }
					else if (InputMgr.Instance.Keyboard.IsPressed(Keys.D4) || InputMgr.Instance.Keyboard.IsPressed(Keys.NumPad4))
					{ SelectChoice(3); }
					else if (InputMgr.Instance.Keyboard.IsPressed(Keys.D6) || InputMgr.Instance.Keyboard.IsPressed(Keys.NumPad6))
					{ SelectChoice(4); }
					else if (InputMgr.Instance.Keyboard.IsPressed(Keys.D7) || InputMgr.Instance.Keyboard.IsPressed(Keys.NumPad1))
					{ SelectChoice(5); }
					else if (InputMgr.Instance.Keyboard.IsPressed(Keys.D8) || InputMgr.Instance.Keyboard.IsPressed(Keys.NumPad2))
					{ SelectChoice(6); }
					else if (InputMgr.Instance.Keyboard.IsPressed(Keys.D9) || InputMgr.Instance.Keyboard.IsPressed(Keys.NumPad3))
					{ SelectChoice(7); }


					// Checked outside the pick chain, so a pick and F1 in the same frame both take
					// effect.
					if (InputMgr.Instance.Keyboard.IsPressed(Keys.F1))
					{ ImageHint(); Engine.Instance.Audio.PlaySound(AudioConstants.Ring); }
				}
				#endregion
			}
			else if (Phase == ePhase.EndOfTurn)
			{
				// Any key or mouse button press ends the result screen.
				if (InputMgr.Instance.Keyboard.AnyKeyIsPressed || InputMgr.Instance.Mouse.LeftButtonIsPressed || InputMgr.Instance.Mouse.RightButtonIsPressed)
				{
					// Moves straight on to the next word in three cases: more than one word is
					// left, the mode is image select, or the word was missed and will be recycled.
					// Otherwise the last word is done and the round summary is built, so image
					// mode never reaches the summary from here.
					if (WordsMgr.Instance.AvailableWordCnt > 1 || Mode == eMode.ImageSelect || (BadEntry && Player.Instance.Settings.Vocabulary.RecycleBadEntries))
					{ NextWord(); }
					else
					{
						Phase = ePhase.EndOfAllWords;
						EndOfRoundSB.Clear();
						EndOfRoundSB.Append( string.Format("Perfect entries: {0} / {1}", PerfectWordCnt, WordsMgr.Instance.AllWordsInRoundCnt) );
					}
				}
			}
			else if (Phase == ePhase.EndOfAllWords)
			{
				// After the summary, NextWord finds the pool empty and restarts it, using the
				// practice-bad-words setting.
				if (InputMgr.Instance.Keyboard.AnyKeyIsPressed || InputMgr.Instance.Mouse.LeftButtonIsPressed || InputMgr.Instance.Mouse.RightButtonIsPressed)
				{
					NextWord();
				}
			}

			// Saves the player before returning to the main menu.
			if (InputMgr.Instance.Keyboard.IsPressed(Keys.Escape))
			{
				Player.Instance.Save();
				Engine.Instance.ActiveState = new Menu.MainMenu(true);
			}

			// Runs every frame and in every phase, so the toolbar buttons stay usable on the
			// result screens.
			ControlMgr.Instance.Update(gameTime);
		}

		/// <summary>
		/// Fills in the romaji and skips straight to the translation line. It is used when kana
		/// translation is turned off.
		/// </summary>
		private void GiveRomaji()
		{
			InputRomaji = WordsMgr.Instance.SelectedWord.Romaji;
			InputIsRomaji = false;
		}

		/// <summary>
		/// A pick counts as correct when the chosen texture is one of the word's correct images,
		/// even outside CorrectImageIdx. A correct pick earns 5 SP, and only the picked slot stays
		/// on screen.
		/// </summary>
		private void SelectChoice(int idx)
		{
			if (WordsMgr.Instance.SelectedWord.CorrectImages.Contains(Images[idx]))
			{
				Player.Instance.StudyPoints += 5;
				Engine.Instance.Audio.PlaySound(AudioConstants.Correct01);
				// A perfect image answer needs no wrong pick and a word that has not already
				// appeared this round.
				if (ImageSelectAttemptCnt == 0 && WordsMgr.Instance.SelectedWord.IsFirstOccuranceThisRound)
				{ PerfectWordCnt++; }
				SetEndOfTurn();
				RemoveBadImages(idx);
			}
			else
			{
				BadEntry = true;
				ImageSelectAttemptCnt++;
				Player.Instance.StudyPoints -= 1;
				Engine.Instance.Audio.PlaySound(AudioConstants.Error01);
				// The third wrong pick reveals the answer and costs a further 3 SP.
				if (ImageSelectAttemptCnt == 3)
				{ ImageHint(); }
			}
		}

		/// <summary>
		/// Romaji is always compared ignoring case. With spaces ignored, a valid input is replaced
		/// by the stored romaji so that it shows the stored spacing.
		/// </summary>
		private bool ValidateRomaji()
		{
			// Example: with spaces ignored, "Kon nichi wa" matches a stored "konnichiwa", and the
			// input is then shown as the stored romaji.
			if (!SpaceSensitive)
			{
				bool valid = (InputRomaji.ToLower().Replace(" ", "") == WordsMgr.Instance.SelectedWord.Romaji.ToLower().Replace(" ", ""));
				if (valid)
				{ InputRomaji = WordsMgr.Instance.SelectedWord.Romaji; }
				return valid;
			}
			else
			{ return (InputRomaji.ToLower() == WordsMgr.Instance.SelectedWord.Romaji.ToLower());}
		}

		/// <summary>
		/// Both the input and each stored translation are normalized the same way: spaces are
		/// removed when spacing is ignored, and letters are lowercased when case is ignored. The
		/// first stored translation that matches is returned. When spacing is ignored, a match
		/// replaces the typed text with the stored form.
		/// </summary>
		private WordTranslation ValidateTranslation()
		{
			// Normalized once here, then compared against every stored translation.
			string lcInputTranslation = InputTranslation;
			if (!SpaceSensitive)
			{ lcInputTranslation = lcInputTranslation.Replace(" ", ""); }

			if (!CaseSensitive)
			{ lcInputTranslation = lcInputTranslation.ToLower(); }
			
			foreach (WordTranslation translation in WordsMgr.Instance.SelectedWord.Translations) // Case insensitive does now work correctly together with space sensitive
			{
				string lcTranslation = translation.Translation;
				if (!CaseSensitive)
				{
					if (!SpaceSensitive)
					{
						if (lcInputTranslation == lcTranslation.ToLower().Replace(" ", ""))
						{
							InputTranslation = lcTranslation;
							return translation;
						}
					}
					else if (lcInputTranslation == lcTranslation.ToLower())
					{ return translation; }
				}
				else
				{
					if( !SpaceSensitive)
					{
						if (lcInputTranslation == lcTranslation.Replace(" ", ""))
						{
							InputTranslation = lcTranslation;
							return translation;
						}
					}
					else if (InputTranslation == lcTranslation)
					{ return translation; }
				}
			}

			#region SWAP LETTERS
			// Second pass: one adjacent pair at a time is swapped and checked against every
			// translation under the same normalization. For example, "dgo" gives "gdo" at i = 0
			// and "dog" at i = 1, which matches. Any swap match also replaces the typed text with
			// the stored form.
			if (AllowSwap)
			{
				StringBuilder inputSB;
				if ( CaseSensitive )
				{ inputSB = new StringBuilder(InputTranslation); }
				else
				{ inputSB = new StringBuilder(InputTranslation.ToLower()); }

				if (!SpaceSensitive)
				{ inputSB = inputSB.Replace(" ", ""); }

				StringBuilder swappedStrBldr = new StringBuilder(InputTranslation);
				for (int i = 0; i < inputSB.Length - 1; i++) // inputSB.Length - 1 -> Do not need to swap last entry ... kind've implied in this case... well a bit rambling.
				{
					swappedStrBldr = Misc.SwapCharacters( inputSB, i, i + 1 ); // "oge" -> "ego". "ego" -> "ego"(ge swapped but they are the same, no need to test again) "og" -> "go"
					string swappedStr = swappedStrBldr.ToString();

					foreach (WordTranslation translation in WordsMgr.Instance.SelectedWord.Translations)
					{
						string swappedTransl = translation.Translation;
						if (!CaseSensitive)
						{
							if ( !SpaceSensitive)
							{
								if (swappedStr == swappedTransl.ToLower().Replace(" ", ""))
								{
									InputTranslation = swappedTransl;
									return translation;
								}
							}
							else if (swappedStr == swappedTransl.ToLower())
							{
								InputTranslation = swappedTransl;
								return translation;
							}
						}
						else
						{
							if ( !SpaceSensitive)
							{
								if (swappedStr == swappedTransl.Replace(" ", ""))
								{
									InputTranslation = swappedTransl; //This sets the value to 'move him to save' such that it will keep the correct entry which the validation found.
									return translation;
								}
							}
							else
							{
								if (swappedStr == swappedTransl)
								{
									InputTranslation = swappedTransl; //This sets the value to 'move him to save' such that it will keep the correct entry which the validation found.
									return translation;
								}
							}
						}
					}
				}
			}
			#endregion
			return null;
		}

		/// <summary>
		/// Sets every slot except excludeThisImgIdx to null, so Draw leaves only the chosen picture
		/// on screen.
		/// </summary>
		private void RemoveBadImages(int excludeThisImgIdx)
		{
			for (int i = 0; i < Math.Min(MAX_IMAGE_CNT, Images.Count); i++)
			{ if (i != excludeThisImgIdx) { Images[i] = null; } }
		}

		/// <summary>
		/// Moves to the next word and resets all per-word state for the current mode. If the pool
		/// is used up, a new round starts first.
		/// </summary>
		private void NextWord()
		{
			// BadEntry is read here, before it is cleared at the end of this method, to decide
			// whether the current word returns to the pool.
			WordsMgr.Instance.NextWord(BadEntry && Player.Instance.Settings.Vocabulary.RecycleBadEntries);
			// An empty pool starts a new round, which applies the practice-bad-words setting.
			if (!WordsMgr.Instance.HasWordsAvailable)
			{ Restart(PracticeBadWords); }

			#region TYPE MODE
			if (Mode == eMode.Type)
			{
				// Clears both inputs. It either asks for the romaji again or fills it in,
				// depending on the kana toggle.
				InputRomaji = InputTranslation = string.Empty;
				if (TranslateKana)
				{ InputIsRomaji = true; }
				else
				{ GiveRomaji(); }
				RomajiAttempts = 0;
				TranslationsAttempts = 0;
			}
			#endregion

			#region IMAGE SELECT
			if (Mode == eMode.ImageSelect)
			{
				ImageSelectAttemptCnt = 0;
				SetImages();
			}
			#endregion

			// Clearing BadEntry has to come after WordsMgr.NextWord above, which uses it.
			Phase = ePhase.Normal;
			BadEntry = false;
		}

		/// <summary>
		/// Fills the eight slots with distractors, then puts one of the word's correct images into
		/// a random slot.
		/// </summary>
		private void SetImages()
		{
			Images.Clear();
			int allImagesCnt = WordsMgr.Instance.AllImages.Count;
			// True when at least eight images are not among the word's correct ones. Only then can
			// eight distinct distractors be drawn.
			bool tooMuchImg = (WordsMgr.Instance.AllImages.Count - WordsMgr.Instance.SelectedWord.CorrectImages.Count >= MAX_IMAGE_CNT);

			// With at least eight images that are not the word's own, eight distinct ones are
			// drawn, so the loop always ends.
			if (tooMuchImg)
			{
				List<int> metImages = new List<int>();

				for (int i = 0; i < MAX_IMAGE_CNT; )
				{
					int idx = Maths.RandomNr(0, allImagesCnt - 1);
					Texture2D image = WordsMgr.Instance.AllImages[idx];

					if (metImages.Contains(idx) || WordsMgr.Instance.SelectedWord.CorrectImages.Contains(image))
					{ continue; }

					metImages.Add(idx);
					Images.Add(image);
					i++;
				}
			}
			else
			{
				// With fewer such images, slots are filled at random from all images and may
				// repeat, including the word's own images.
				for (int i = 0; i < MAX_IMAGE_CNT; i++)
				{
					Images.Add(WordsMgr.Instance.AllImages.GetRandomItem());
				}
			}

			// Overwrites whatever was drawn in this slot. The slot index is kept so that ImageHint
			// knows which picture to keep.
			CorrectImageIdx = Maths.RandomNr(0, MAX_IMAGE_CNT - 1);
			Images[CorrectImageIdx] = WordsMgr.Instance.SelectedWord.CorrectImages[Maths.RandomNr( 0, WordsMgr.Instance.SelectedWord.CorrectImages.Count - 1 )];
		}

		/// <summary>
		/// An image that fits its cell is drawn at its own size, centered. A larger image is scaled
		/// by the smaller of the two fit ratios, so both sides fit, and then centered.
		/// </summary>
		private void DrawCenteredAndKeepAspectRatio(Texture2D image, int imageIdx)
		{
			if (image.Width <= ImageLocations[imageIdx].Width && image.Height <= ImageLocations[imageIdx].Height) 
			{ Engine.Instance.SpriteBatch.Draw(image, Collision.CenterRects(ImageLocations[imageIdx], new Rectangle(0, 0, image.Width, image.Height)), Color.White); }
			else
			{
				// Example: a 400×240 cell and an 800×300 image give factors 0.5 and 0.8. The image
				// is drawn at 0.5, which is 400×150, centered vertically in the cell.
				float wFactor = (float)ImageLocations[imageIdx].Width / image.Width;
				float hFactor = (float)ImageLocations[imageIdx].Height / image.Height;
				float minFactor;
				if (wFactor < hFactor) { minFactor = wFactor; }
				else { minFactor = hFactor; }

				// A little detour is needed to correctly center the image
				var rect = new Rectangle(ImageLocations[imageIdx].X, ImageLocations[imageIdx].Y, (int)(image.Width * minFactor), (int)(image.Height * minFactor));
				rect = Collision.CenterRects(ImageLocations[imageIdx], rect);
				Engine.Instance.SpriteBatch.Draw(image, rect, Color.White);
			}
		}

		/// <summary>
		/// Draws nothing when the word has no extra info or the info toggle is off. The text drawn
		/// is the one wrapped in SetEndOfTurn.
		/// </summary>
		private void DrawExtraInfo()
		{
			if (WordsMgr.Instance.SelectedWord.ExtraInfo != string.Empty && ShowExtraInfo)
			{
				Engine.Instance.SpriteBatch.DrawString(ExtraInfoFont, ExtraInfoWrapped, new Vector2(0, 600), Color.White);
			}

		}

		/// <summary>
		/// Draws the current mode's content, then the center word, the SP counter, the word count,
		/// the controls and, last, the cursor, so the cursor is on top.
		/// </summary>
		public void Draw()
		{
			Engine.Instance.Graphics.GraphicsDevice.Clear(Color.LightGray);

			#region TYPE MODE
			if (Mode == eMode.Type)
			{
				if (Phase == ePhase.EndOfTurn)
				{
					// Several correct images fill grid cells 0, 1 and onward in order. A single
					// correct image goes in cell 1, the top middle.
					if (WordsMgr.Instance.SelectedWord.CorrectImages.Count > 1)
					{ for (int i = 0; i < WordsMgr.Instance.SelectedWord.CorrectImages.Count; i++) { DrawCenteredAndKeepAspectRatio(WordsMgr.Instance.SelectedWord.CorrectImages[i], i); } }
					else
					{ DrawCenteredAndKeepAspectRatio(WordsMgr.Instance.SelectedWord.CorrectImages[0], 1); }

					DrawExtraInfo();
				}
				else if (Phase == ePhase.EndOfAllWords)
				{
					Engine.Instance.SpriteBatch.DrawString(Font, EndOfRoundSB, new Vector2(Engine.Instance.NativeArea.Width / 2 - Font.MeasureString(EndOfRoundSB).X / 2, 200), Color.White);

					DrawExtraInfo();
				}

				// The romaji line is always drawn. The translation line appears only once romaji
				// input is finished or skipped.
				Engine.Instance.SpriteBatch.DrawString(Font, ROMAJI_PREFIX, new Vector2(400, 500), Color.White);
				Engine.Instance.SpriteBatch.DrawString(Font, InputRomaji, new Vector2(500, 500), Color.White);
				if (!InputIsRomaji)
				{
					Engine.Instance.SpriteBatch.DrawString(Font, TRANSLATION_PREFIX, new Vector2(400 + EngPrefixAdjustment_X, 550), Color.White);
					Engine.Instance.SpriteBatch.DrawString(Font, InputTranslation, new Vector2(500, 550), Color.White);
				}
			}
			#endregion
			#region IMAGE SELECT
			if (Mode == eMode.ImageSelect)
			{
				// Slots cleared by RemoveBadImages are skipped, so after a correct pick or a hint
				// only one picture stays on screen.
				for (int i = 0; i < Math.Min(MAX_IMAGE_CNT, Images.Count); i++)
				{
					if (Images[i] != null)
					{ DrawCenteredAndKeepAspectRatio(Images[i], i); }
				}
			}
			#endregion

			if (WordsMgr.Instance.SelectedWord != null)
			{
				#region WORD IN THE CENTER

				// use a dynamic font size
				int fontSize = Player.Instance.Settings.Vocabulary.CenterFontSize;
				// Width is estimated as font size times the number of characters. For example, 48
				// px and 4 characters give 192 px, so the word starts 96 px left of center and is
				// raised by half the font size.
				int strWidthInPX = fontSize * WordsMgr.Instance.SelectedWord.Text.Count();

				// The word's Alphabet value chooses which glyph set GText draws the word with.
				if (WordsMgr.Instance.SelectedWord.Alphabet == "Hiragana")
				{ GText.Instance.DrawH(new Vector2(Engine.Instance.NativeArea.Width / 2 - strWidthInPX / 2, Engine.Instance.NativeArea.Height / 2 - fontSize / 2), fontSize, Color.Black, WordsMgr.Instance.SelectedWord.Text); }
				else // Katakana
				{ GText.Instance.DrawK(new Vector2(Engine.Instance.NativeArea.Width / 2 - strWidthInPX / 2, Engine.Instance.NativeArea.Height / 2 - fontSize / 2), fontSize, Color.Black, WordsMgr.Instance.SelectedWord.Text); }

				#endregion
			}

			// SP is drawn at the fixed top-right spot. The word count is right- and bottom-aligned
			// using its measured size.
			Engine.Instance.SpriteBatch.DrawString(StudyPointsFont, Player.Instance.StudyPointsShortSB, StudyPointsLocation, Color.Goldenrod);
			Vector2 wordCountSize = StudyPointsFont.MeasureString(WordsMgr.Instance.WordCountingSB);
			Engine.Instance.SpriteBatch.DrawString(StudyPointsFont, WordsMgr.Instance.WordCountingSB, new Vector2(Engine.Instance.NativeArea.Width - wordCountSize.X, Engine.Instance.NativeArea.Height - wordCountSize.Y), Color.Goldenrod);

			ControlMgr.Instance.Draw();
			InputMgr.Instance.Mouse.Draw(Engine.Instance.SpriteBatch);
		}
	}
}
