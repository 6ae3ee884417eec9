using System;
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JKTG.Tests
{
    /// <summary>
    /// Starts the game's own Game1 once, in a temporary folder laid out like the output folder,
    /// with a remembered profile "Tester". Every call into the game runs on the thread that owns
    /// its graphics device.
    /// </summary>
    public class GameFixture : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "jktg-tests-" + Guid.NewGuid().ToString("N"));
        public Game1 Game;
        readonly BlockingCollection<Action> Queue = new BlockingCollection<Action>();
        readonly Thread GameThread;
        TimeSpan Total;

        public GameFixture()
        {
            CopyFolder(Path.Combine(AppContext.BaseDirectory, "Data"), Path.Combine(Folder, "Data"));
            Environment.CurrentDirectory = Folder;

            GameThread = new Thread(() =>
            {
                foreach (Action action in Queue.GetConsumingEnumerable())
                    action();
            });
            GameThread.Start();

            Run(() =>
            {
                Player.CreateNew("Tester", 'M').Save();
                SettingsMgr.Instance.IsFullScreen = false;
                SettingsMgr.Instance.LastUsedProfileFilename = "Tester.xml";
                SettingsMgr.Instance.Save();
                Game = new Game1();
                Game.RunOneFrame();
            });
        }

        static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (string dir in Directory.GetDirectories(from))
                CopyFolder(dir, Path.Combine(to, Path.GetFileName(dir)));
        }

        /// <summary>
        /// Runs the action on the game thread and rethrows what it throws.
        /// </summary>
        public void Run(Action action)
        {
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                Queue.Add(() =>
                {
                    try { action(); }
                    catch (Exception e) { error = e; }
                    done.Set();
                });
                done.Wait();
            }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// One frame as a player makes it: the input goes to the stand-in's InputMgr, then the
        /// active screen updates and draws. Call from inside Run.
        /// </summary>
        public void Frame(KeyboardState keyboard, MouseState mouse, int elapsedMS = 16)
        {
            TimeSpan elapsed = TimeSpan.FromMilliseconds(elapsedMS);
            Total += elapsed;
            // As the game's own loop does, so that finished sounds are given back.
            FrameworkDispatcher.Update();
            XNALib.InputMgr.Instance.Update(keyboard, mouse);
            Engine.Instance.ActiveState.Update(new GameTime(Total, elapsed));
            Engine.Instance.SpriteBatch.Begin();
            Engine.Instance.ActiveState.Draw();
            Engine.Instance.SpriteBatch.End();
        }

        public void Frame(params Keys[] keys)
        {
            Frame(new KeyboardState(keys), default(MouseState));
        }

        /// <summary>
        /// Frames with nothing pressed, each as long as given.
        /// </summary>
        public void Wait(int frames, int elapsedMS = 16)
        {
            for (int i = 0; i < frames; i++)
                Frame(new KeyboardState(), default(MouseState), elapsedMS);
        }

        /// <summary>
        /// Each key goes down for a frame and is released in the next.
        /// </summary>
        public void Press(params Keys[] keys)
        {
            foreach (Keys key in keys)
            {
                Frame(key);
                Frame();
            }
        }

        public void Type(string text)
        {
            foreach (char c in text.ToUpperInvariant())
                Press((Keys)c);
        }

        public void Click(Vector2 location, bool right = false)
        {
            ButtonState left = right ? ButtonState.Released : ButtonState.Pressed;
            ButtonState rightButton = right ? ButtonState.Pressed : ButtonState.Released;
            Frame(new KeyboardState(), new MouseState((int)location.X, (int)location.Y, 0, left, ButtonState.Released, rightButton, ButtonState.Released, ButtonState.Released));
            Frame(new KeyboardState(), new MouseState((int)location.X, (int)location.Y, 0, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released));
        }

        public void Dispose()
        {
            Run(() => Game.Dispose());
            Queue.CompleteAdding();
            GameThread.Join();
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
