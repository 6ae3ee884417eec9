/*
 * Runs one round of the Runner typing game as an IActiveState. The constructor loads the saved
 * Runner settings, builds five spawners and a bottom-left bar of setting buttons. Each Update
 * picks a target enemy, collects up to three typed letters and scores them against that enemy's
 * romaji on Enter, then advances spawners, enemies, coins, answers, the bomb and the controls.
 * Setting clicks write straight to Player.Instance.Settings.Runners and save. Enemies, coins and
 * answers live in lists that are updated, pruned of disposed items and drawn in a fixed layer
 * order, and EnemyDied refills the field when the last enemy goes.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using XNALib;
using XNALib.Controls;

using System.Linq;

namespace JKTG.Games.Runner
{
    public class Level : IActiveState
    {
        /// <summary>
        /// Loaded once when the type is first used and shared by every Level built afterwards.
        /// </summary>
        public static readonly Texture2D BG = XNALib.Common.str2Tex("Runner/runnerBG");
        static readonly SpriteFont Font = XNALib.Common.str2Font("Runner/Input");
        public static readonly SpriteFont StudyPointsFont = XNALib.Common.str2Font("Runner/StudyPoints");
        /// <summary>
        /// Top-left point of the study-points text drawn at the end of Draw.
        /// </summary>
        static readonly Vector2 StudyPointsLocation = new Vector2(1040, 10);
        public static readonly SpriteFont GUIBtnFont = XNALib.Common.str2Font("Runner/BtnFont");

        /// <summary>
        /// BtnSpeedSetting_Click writes the chosen speed through this static handle rather than
        /// through this, so it must refer to the running level when that click happens.
        /// </summary>
        public static Level Instance;

        /// <summary>
        /// True when the check button is unchecked: the constructor checks it when flyers are off
        /// in the settings, and its click handler saves the inverse of IsChecked.
        /// </summary>
        public bool FlyersAreEnabled { get { return !BtnEnableFlyers.IsChecked; } }

        /// <summary>
        /// Enemy that Enter and F1 act on and whose glyph is drawn highlighted; Update drops it
        /// once it is disposed and replaces it with the nearest enemy.
        /// </summary>
        public Enemy ActiveEnemy;
        /// <summary>
        /// When true, Update keeps ActiveEnemy until it is gone instead of retargeting each time
        /// the lock timer runs out.
        /// </summary>
        private bool EnemiesAreHardLocked { get { return BtnPermaLock.IsChecked; } }
        /// <summary>
        /// Minimum hold after a retarget while unlocked; it starts done so the first Update can
        /// pick a target at once, and Reset restarts it whenever the target changes.
        /// </summary>
        private SimpleTimer ActiveEnemyLockTimer = new SimpleTimer(2000) { IsDone = true };
        private List<Spawner> Spawners = new List<Spawner>(5);
        public List<Enemy> Enemies = new List<Enemy>();
        public Bomb Bomb = new Bomb();
        /// <summary>
        /// Typed answer: at most three characters, each the name of a released A to Z key, so it
        /// only ever holds upper-case letters.
        /// </summary>
        StringBuilder InputSB = new StringBuilder();
        /// <summary>
        /// Live coins stay in this list for update and draw; the pool hands out Coin objects from a
        /// factory and a disposed check, and CleanUp runs each Update after disposed coins leave
        /// the list.
        /// </summary>
        List<Coin> Coins = new List<Coin>(10);
        Pool<Coin> PoolCoins;
        List<Answer> Answers = new List<Answer>(15);
        Pool<Answer> PoolAnswers;

        /// <summary>
        /// Opens the spawn-speed popup; the popup's buttons stack upward from this row in 37-pixel
        /// steps.
        /// </summary>
        Button BtnSpeed = new Button(new Vector2(16, Engine.Instance.NativeResolution.Height - 36), "shared/lightningBoltUp", "shared/lightningBoltHover", "shared/lightningBoltDown");
        /// <summary>
        /// Popup choices, created hidden and shown or hidden all together by each click.
        /// </summary>
        List<Button> SpeedButtons = new List<Button>(5);
        /// <summary>
        /// Spawn rates ordered from slowest to fastest; the chosen value is saved in the player's
        /// Runner settings and handed to each spawner.
        /// </summary>
        public enum eSpawnSpeed
        {
            Slow,
            Normal,
            Fast,
            VeryFast,
            TooFast
        }
        /// <summary>
        /// Field initializer, so Player.Instance and its settings must exist before a Level is
        /// constructed.
        /// </summary>
        public eSpawnSpeed SpawnSpeed = Player.Instance.Settings.Runners.SpawnSpeed;

        Button BtnEnemyVelocity = new Button(new Vector2(64, Engine.Instance.NativeResolution.Height - 36), "Runner/cowBoltUp", "Runner/cowBoltHover", "Runner/cowBoltDown");
        /// <summary>
        /// Each Tag holds the float that EnemyVelocityButton_Click writes to
        /// Enemy.VelocityModifier.
        /// </summary>
        List<Button> EnemyVelocityButtons = new List<Button>(4);

        CheckButton BtnEnableFlyers = new CheckButton(new Vector2(122, Engine.Instance.NativeResolution.Height - 36), "Runner/FlyersEnabled", "Runner/FlyersDisabled");
        /// <summary>
        /// Checked means the active enemy stays locked; EnemiesAreHardLocked reads this.
        /// </summary>
        CheckButton BtnPermaLock = new CheckButton(new Vector2(180, Engine.Instance.NativeResolution.Height - 36), "Runner/unlocked", "Runner/locked");

        public Level()
        {
            PoolCoins = new Pool<Coin>(10, true, c => !c.IsDisposed, () => Coin.Create());
            PoolAnswers = new Pool<Answer>(15, true, a => !a.IsDisposed, () => Answer.Create());

            MP3MusicMgr.Instance.PlayMusic("forest01");

            // create spawners, (they will use the SpawnSpeed setting)
            Spawners.Add(new Spawner(0, true, this.SpawnSpeed));
            Spawners.Add(new Spawner(200, false, this.SpawnSpeed));
            Spawners.Add(new Spawner(350, false, this.SpawnSpeed));
            Spawners.Add(new Spawner(500, false, this.SpawnSpeed));
            Spawners.Add(new Spawner(668, false, this.SpawnSpeed));

            // Removes controls left by the previous screen before this level registers its own
            // buttons.
            ControlMgr.Instance.Controls.Clear();
            BtnSpeed.AddToControls();
            BtnSpeed.Click += new Button.OnClick(BtnSpeed_Click);
            BtnSpeed.ToolTip.ToolTipText = "Opens a menu to adjust the enemy spawn interval.";
            // The y offset grows by 37 per row, so TooFast sits highest and Slow just above
            // BtnSpeed; for a native height of 720, Slow lands at 647 and TooFast at 499. Tags are
            // boxed eSpawnSpeed values unboxed by BtnSpeedSetting_Click.
            SpeedButtons.Add(new Button(new Vector2(16, Engine.Instance.NativeResolution.Height - 36 - 37 * 5), "GUI/Button01Up", "GUI/Button01Hover", "GUI/Button01Down") { Tag = eSpawnSpeed.TooFast, Caption = new StringBuilder("Too fast"), Font = GUIBtnFont, CaptionLocation = Button.eCaptionLoc.Left, IsVisible = false });
            SpeedButtons.Add(new Button(new Vector2(16, Engine.Instance.NativeResolution.Height - 36 - 37 * 4), "GUI/Button01Up", "GUI/Button01Hover", "GUI/Button01Down") { Tag = eSpawnSpeed.VeryFast, Caption = new StringBuilder("Very fast"), Font = GUIBtnFont, CaptionLocation = Button.eCaptionLoc.Left, IsVisible = false });
            SpeedButtons.Add(new Button(new Vector2(16, Engine.Instance.NativeResolution.Height - 36 - 37 * 3), "GUI/Button01Up", "GUI/Button01Hover", "GUI/Button01Down") { Tag = eSpawnSpeed.Fast, Caption = new StringBuilder("Fast"), Font = GUIBtnFont, CaptionLocation = Button.eCaptionLoc.Left, IsVisible = false });
            SpeedButtons.Add(new Button(new Vector2(16, Engine.Instance.NativeResolution.Height - 36 - 37 * 2), "GUI/Button01Up", "GUI/Button01Hover", "GUI/Button01Down") { Tag = eSpawnSpeed.Normal, Caption = new StringBuilder("Normal"), Font = GUIBtnFont, CaptionLocation = Button.eCaptionLoc.Left, IsVisible = false });
            SpeedButtons.Add(new Button(new Vector2(16, Engine.Instance.NativeResolution.Height - 36 - 37 * 1), "GUI/Button01Up", "GUI/Button01Hover", "GUI/Button01Down") { Tag = eSpawnSpeed.Slow, Caption = new StringBuilder("Slow"), Font = GUIBtnFont, CaptionLocation = Button.eCaptionLoc.Left, IsVisible = false });
            SpeedButtons.ForEach(b => { b.Click += new Button.OnClick(BtnSpeedSetting_Click); b.AddToControls(); });

            BtnEnemyVelocity.AddToControls();
            BtnEnemyVelocity.Click += new Button.OnClick(BtnEnemyVelocity_Click);
            BtnEnemyVelocity.ToolTip.ToolTipText = "Opens a menu that adjusts the enemy's walk-speed.";
            // Tags must stay float literals (0f rather than 0): EnemyVelocityButton_Click unboxes
            // with (float), and a boxed int would throw InvalidCastException.
            EnemyVelocityButtons.Add(new Button(new Vector2(64, Engine.Instance.NativeResolution.Height - 36 - 37 * 4), "GUI/Button01Up", "GUI/Button01Hover", "GUI/Button01Down") { Tag = 1f, Caption = new StringBuilder("Fast"), Font = GUIBtnFont, CaptionLocation = Button.eCaptionLoc.Left, IsVisible = false });
            EnemyVelocityButtons.Add(new Button(new Vector2(64, Engine.Instance.NativeResolution.Height - 36 - 37 * 3), "GUI/Button01Up", "GUI/Button01Hover", "GUI/Button01Down") { Tag = 0f, Caption = new StringBuilder("Normal"), Font = GUIBtnFont, CaptionLocation = Button.eCaptionLoc.Left, IsVisible = false });
            EnemyVelocityButtons.Add(new Button(new Vector2(64, Engine.Instance.NativeResolution.Height - 36 - 37 * 2), "GUI/Button01Up", "GUI/Button01Hover", "GUI/Button01Down") { Tag = -0.3f, Caption = new StringBuilder("Slow"), Font = GUIBtnFont, CaptionLocation = Button.eCaptionLoc.Left, IsVisible = false });
            EnemyVelocityButtons.Add(new Button(new Vector2(64, Engine.Instance.NativeResolution.Height - 36 - 37 * 1), "GUI/Button01Up", "GUI/Button01Hover", "GUI/Button01Down") { Tag = -0.6f, Caption = new StringBuilder("zzZZzz"), Font = GUIBtnFont, CaptionLocation = Button.eCaptionLoc.Left, IsVisible = false });
            foreach (Button b in EnemyVelocityButtons)
            {
                b.Click += new Button.OnClick(EnemyVelocityButton_Click);
                b.AddToControls();
            }

            BtnEnableFlyers.Click += new Button.OnClick(BtnEnableFlyers_Click);
            BtnEnableFlyers.AddToControls();
            BtnEnableFlyers.ToolTip.ToolTipText = "Enables/Disables flying spawns.";

            BtnPermaLock.Click += new Button.OnClick(BtnPermaLock_Click);
            BtnPermaLock.AddToControls();
            BtnPermaLock.ToolTip.ToolTipText = "When locked the targeted enemy will lock until it dies or reaches the end. When unlocked it targets the nearest enemy (roughly 1 sec delay).";
            // Flipped only when the saved setting asks for a lock, so the button's checked state
            // carries the saved value into EnemiesAreHardLocked.
            if (Player.Instance.Settings.Runners.LockActiveEnemy)
                this.BtnPermaLock.SwitchCheck();

            // The modifier is static, so the saved value applies to every Enemy at once.
            Enemy.VelocityModifier = Player.Instance.Settings.Runners.EnemyVelocityModifier;
            // The setting is stored as enabled while the button is checked when disabled, hence
            // the negation.
            if (!Player.Instance.Settings.Runners.EnableFlyers)
                this.BtnEnableFlyers.SwitchCheck();

            // hijack the mouse
            InputMgr.Instance.Mouse = new Mouse2(@"GUI/handCursor") { AutoHide = true };

            System.GC.Collect();
        }

        /// <summary>
        /// Finalizer, run by the garbage collector at no fixed time, detaching click handlers from
        /// this level's buttons.
        /// </summary>
        ~Level()
        {
            this.BtnEnableFlyers.Click -= new Button.OnClick(this.BtnEnableFlyers_Click);
            SpeedButtons.ForEach(b => b.Click -= new Button.OnClick(BtnSpeedSetting_Click));
            this.BtnSpeed.Click -= new Button.OnClick(BtnSpeed_Click);
            this.BtnPermaLock.Click -= new Button.OnClick(BtnPermaLock_Click);
        }

        /// <summary>
        /// Toggles the lock and saves at once, so the choice persists after leaving the level.
        /// </summary>
        void BtnPermaLock_Click(Button button)
        {
            this.BtnPermaLock.SwitchCheck();
            Player.Instance.Settings.Runners.LockActiveEnemy = this.BtnPermaLock.IsChecked;
            Player.Instance.Save();
        }

        /// <summary>
        /// Saves the inverse of IsChecked, the same inversion FlyersAreEnabled uses.
        /// </summary>
        void BtnEnableFlyers_Click(Button button)
        {
            this.BtnEnableFlyers.SwitchCheck();
            Player.Instance.Settings.Runners.EnableFlyers = !this.BtnEnableFlyers.IsChecked;
            Player.Instance.Save();
        }

        /// <summary>
        /// Sets the static modifier and the saved setting in one chained assignment, then refreshes
        /// animation speed on enemies already alive. The popup had to be visible to be clicked, so
        /// toggling every button hides it again.
        /// </summary>
        private void EnemyVelocityButton_Click(Button button)
        {
            Player.Instance.Settings.Runners.EnemyVelocityModifier = Enemy.VelocityModifier = (float)button.Tag;
            Player.Instance.Save();
            this.Enemies.ForEach(e => e.UpdateAnimationSpeed());
            this.EnemyVelocityButtons.ForEach(b => b.IsVisible = !b.IsVisible);
            Engine.Instance.Audio.PlaySound(AudioConstants.ButtonClick);
        }

        /// <summary>
        /// Writes through the static Instance rather than this; toggling the buttons closes the
        /// popup that was open for the click.
        /// </summary>
        private void BtnSpeedSetting_Click(Button button)
        {
            Player.Instance.Settings.Runners.SpawnSpeed = Instance.SpawnSpeed = (eSpawnSpeed)button.Tag;
            Player.Instance.Save();
            SpeedButtons.ForEach(b => b.IsVisible = !b.IsVisible);
            Engine.Instance.Audio.PlaySound(AudioConstants.ButtonClick);
        }

        /// <summary>
        /// Only opens or closes the popup; nothing is saved until a choice in it is clicked.
        /// </summary>
        private void BtnEnemyVelocity_Click(Button button)
        {
            this.EnemyVelocityButtons.ForEach(b => b.IsVisible = !b.IsVisible);
            Engine.Instance.Audio.PlaySound(AudioConstants.ButtonClick);
        }

        private void BtnSpeed_Click(Button button)
        {
            SpeedButtons.ForEach(b => b.IsVisible = !b.IsVisible);
            Engine.Instance.Audio.PlaySound(AudioConstants.ButtonClick);
        }

        /// <summary>
        /// Returns the enemy with the smallest DistanceToDestination, or null when the list is
        /// empty; the strict comparison keeps the earlier list entry on ties.
        /// </summary>
        private Enemy GetNearestEnemy()
        {
            if (Enemies.Count == 0)
                return null;
            Enemy closestEnemy = Enemies[0];
            foreach (Enemy e in Enemies)
                if (e.DistanceToDestination < closestEnemy.DistanceToDestination)
                    closestEnemy = e;
            return closestEnemy;
        }

        /// <summary>
        /// Takes a coin from the pool and registers it so Update and Draw reach it until it is
        /// disposed.
        /// </summary>
        public void CreateCoin(Vector2 location)
        {
            Coin coin = PoolCoins.New();
            coin.Initialize(location);
            Coins.Add(coin);
        }
        public void CreateAnswer(Vector2 centerLocation, Glyph glyph)
        {
            Answer answer = PoolAnswers.New();

            // Converts the center to a top-left corner, then clamps only X so the answer stays on
            // screen horizontally; with a 100-wide layer, a center at x 10 gives -40, clamped to
            // 0. Y is left unclamped.
            Vector2 topLeft = new Vector2(centerLocation.X - Answer.LayerSize.Width / 2, centerLocation.Y - Answer.LayerSize.Height / 2);
            topLeft.X = MathHelper.Clamp(topLeft.X, 0, Engine.Instance.NativeArea.Width - Answer.LayerSize.Width);
            answer.Initialize(topLeft, glyph);

            Answers.Add(answer);
        }

        /// <summary>
        /// Order matters: the target is settled before typed input is scored, spawners run before
        /// enemies, and each list is pruned right after its update so disposed items leave within
        /// the same frame.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            #region Active Enemy 'lock'

            // mid update ActiveEnemy gets disposed
            if (ActiveEnemy != null && ActiveEnemy.IsDisposed)
                ActiveEnemy = null;

            // find closest enemy, may or may not make it active enemy
            if (EnemiesAreHardLocked == false && ActiveEnemyLockTimer.IsDone || ActiveEnemy == null)
            {
                // Since && binds tighter than ||, retargeting happens when unlocked with the timer
                // done, or whenever there is no target, even under a hard lock; otherwise the
                // timer advances. Example: unlocked with target A, B becomes nearer during the
                // hold; B is taken once the timer is done, and the timer restarts.
                Enemy closestEnemy = GetNearestEnemy();
                if (closestEnemy != null)
                {
                    // Reset runs only on a real change, so while the nearest enemy is already the
                    // target the timer stays done and this check repeats every frame.
                    if (ActiveEnemy == null || ActiveEnemy != closestEnemy)
                    {
                        ActiveEnemy = closestEnemy;
                        ActiveEnemyLockTimer.Reset();
                    }
                }
            }
            else
                ActiveEnemyLockTimer.Update(gameTime);

            #endregion

            #region input
            List<Keys> ReleasedKeys = InputMgr.Instance.Keyboard.GetAllReleasedKeys();
            foreach (Keys key in ReleasedKeys)
            {
                // Only the letters A to Z are taken, and input is capped at 3 characters. Letters
                // come from released keys, so each key press is recorded once.
                if (key >= Keys.A && key <= Keys.Z && InputSB.Length < 3)
                    InputSB.Append(key.ToString());
            }
            // Enter with an empty buffer does nothing, and the buffer is cleared even when there
            // is no target. A match earns 5 points and kills the enemy; a miss costs 1 point, and
            // the third miss on the same enemy kills it with Die(true).
            if (InputMgr.Instance.Keyboard.IsPressed(Keys.Enter) && InputSB.Length > 0)
            {
                if (ActiveEnemy != null)
                {
                    // The typed letters are upper-case key names, so the romaji must hold the same
                    // letters in the same case to match.
                    if (InputSB.Equals(ActiveEnemy.Glyph.RomajiSB))
                    {
                        Player.Instance.StudyPoints += 5;
                        ActiveEnemy.Die(false);
                    }
                    else
                    {
                        Player.Instance.StudyPoints -= 1;
                        ActiveEnemy.KillAttempts++;
                        if (ActiveEnemy.KillAttempts == 3)
                            ActiveEnemy.Die(true);
                    }
                }
                InputSB.Clear();
            }
            else if ((InputMgr.Instance.Keyboard.IsPressed(Keys.Back) || InputMgr.Instance.Keyboard.IsPressed(Keys.Delete)) && InputSB.Length > 0)
            {
                // Backspace and Delete both drop the last letter; this branch and F1 are skipped
                // on a frame where Enter was handled.
                InputSB.Remove(InputSB.Length - 1, 1);
            }
            else if (InputMgr.Instance.Keyboard.IsPressed(Keys.F1) && ActiveEnemy != null)
            {
                // F1 gives up the target for 2 points and leaves the typed buffer as it is.
                Player.Instance.StudyPoints -= 2;
                ActiveEnemy.Die(true, false);
            }
            // Checked outside the else-if chain, so the bomb can go off on the same frame as any
            // key above.
            if (InputMgr.Instance.Keyboard.IsPressed(Keys.Space))
                Bomb.Explode();
            #endregion

            Spawners.ForEach(s => s.Update(gameTime));

            // enemies; a copy is walked, since an enemy that dies at its destination may make the
            // level spawn new ones into the list
            Enemies.ToList().ForEach(e => e.Update(gameTime));
            // Removed only after the pass over the copy, so the walk itself never sees the list
            // shrink.
            Enemies.RemoveAll(e => e.IsDisposed);

            // Escape saves and switches state, but the rest of this Update still runs for the
            // frame.
            if (InputMgr.Instance.Keyboard.IsPressed(Keys.Escape))
            {
                Player.Instance.Save();
                Engine.Instance.ActiveState = new JKTG.Menu.MainMenu(true);
            }

            // coins
            Coins.ForEach(c => c.Update(gameTime));
            Coins.RemoveAll(c => c.IsDisposed);
            PoolCoins.CleanUp();

            // answers
            Answers.ForEach(a => a.Update(gameTime));
            Answers.RemoveAll(a => a.IsDisposed);
            PoolAnswers.CleanUp();

            Bomb.Update(gameTime);

            ControlMgr.Instance.Update(gameTime);
        }

        /// <summary>
        /// The test also accepts the dying enemy still being the only entry, so the refill fires
        /// whether or not it was removed yet.
        /// </summary>
        public void EnemyDied(Enemy theOneThatDied)
        {
            // time for more spawns
            if (Enemies.Count == 0 || Enemies.Count == 1 && Enemies[0] == theOneThatDied)
            {
                // Forces as many spawns as RandomNr(2, 3) returns; each picks the spawner with the
                // lowest TimeTillSpawnInMS, the earliest index on ties, and the pick is redone per
                // spawn in case ForceSpawn changed that timer.
                Int32 spawnAmount = XNALib.Maths.RandomNr(2, 3);
                for (Int32 i = 0; i < spawnAmount; i++)
                {
                    // find closest spawner
                    Spawner closestSpawner = Spawners[0];
                    for (int j = 1; j < Spawners.Count; j++)
                        if (Spawners[j].TimeTillSpawnInMS < closestSpawner.TimeTillSpawnInMS)
                            closestSpawner = Spawners[j];
                    closestSpawner.ForceSpawn();
                }
            }
        }

        public void Draw()
        {
            // Painter's order: background, coins, enemy sprites, answers, then all glyphs, so
            // every glyph sits above every sprite and the active one is drawn again on top.
            Engine.Instance.SpriteBatch.Draw(BG, Vector2.Zero, Color.White);

            Coins.ForEach(c => c.Draw());
            Enemies.ForEach(e => e.DrawSprite());
            Answers.ForEach(a => a.Draw());

            // draw the glyphs layer 1
            Enemies.ForEach(e => e.DrawGlyph(false));

            // draw active enemy glyph second (some overlap)
            if (ActiveEnemy != null)
                ActiveEnemy.DrawGlyph(true);

            Bomb.Draw();
            ControlMgr.Instance.Draw();

            // draw input
            InputMgr.Instance.DrawMouse(Engine.Instance.SpriteBatch);

            Engine.Instance.SpriteBatch.DrawString(StudyPointsFont, Player.Instance.StudyPointsShortSB, StudyPointsLocation, Color.Goldenrod);
            // Centers the typed buffer horizontally at y 280; a 60-pixel-wide string on a
            // 1280-wide screen starts at 640 - 30 = 610.
            Engine.Instance.SpriteBatch.DrawString(Font, InputSB, new Vector2(Engine.Instance.NativeResolution.Width / 2 - Font.MeasureString(InputSB).X / 2f, 280), Color.White);
        }
    }
}
