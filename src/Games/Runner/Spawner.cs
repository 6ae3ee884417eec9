/*
 * Adds enemies at a fixed height after a random delay. Ground spawners pick Luzia or Cow at
 * random, and flyer spawners add a GoldDragon only while the level enables flyers. The upper bound
 * of every delay range is shifted by the spawn-speed table, so faster speeds shorten the longest
 * waits but leave the shortest ones unchanged.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using XNALib;

namespace JKTG.Games.Runner
{
    public class Spawner
    {
        private bool IsFlyer;
        private int LocationY;
        private SimpleTimer SpawnDelayTimer;

        public int TimeTillSpawnInMS
        {
            get
            {
                // Remaining milliseconds: the timer's target delay minus the time elapsed so far.
                return (int)(SpawnDelayTimer.TimeInMS - SpawnDelayTimer.Timer.TotalMilliseconds); 
            }
        }

        /// <summary>
        /// Milliseconds added to the upper bound of each delay range; for example, a flyer at Fast
        /// draws its later delays from 5000 to 13000.
        /// </summary>
        private static readonly Dictionary<Level.eSpawnSpeed, int> SpeedLookupTable =
            new Dictionary<Level.eSpawnSpeed, int>
                {
                    {Level.eSpawnSpeed.Slow, 3000},
                    {Level.eSpawnSpeed.Normal, 0},
                    {Level.eSpawnSpeed.Fast, -3000 },
                    {Level.eSpawnSpeed.VeryFast, -5000},
                    {Level.eSpawnSpeed.TooFast, -8000}
                };

        public Spawner(int locationY, bool isFlyer, Level.eSpawnSpeed spawnSpeed)
        {
            IsFlyer = isFlyer;
            LocationY = locationY;

            if (IsFlyer) {
                // The first delay uses the speed passed in; later delays read
                // Level.Instance.SpawnSpeed, so a speed change takes effect from the next reset.
                SpawnDelayTimer = new SimpleTimer(Maths.RandomNr(6000, 16500 + SpeedLookupTable[spawnSpeed]));
            }
            else {
                SpawnDelayTimer = new SimpleTimer(Maths.RandomNr(4500, 12500 + SpeedLookupTable[spawnSpeed]));
            }
        }

        public void Update(GameTime gameTime)
        {
            SpawnDelayTimer.Update(gameTime);
            if (SpawnDelayTimer.IsDone) {
                ForceSpawn();
            }
        }

        public void ForceSpawn()
        {
            // With flyers disabled, a flyer spawner adds nothing and does not reset its timer.
            if (!IsFlyer || Level.Instance.FlyersAreEnabled) {
                Enemy.eType enemyType;
                if (IsFlyer) {
                    enemyType = Enemy.eType.GoldDragon;
                }
                else {
                    enemyType = Maths.RandomBool() ? Enemy.eType.Luzia : Enemy.eType.Cow;
                }

                Level.Instance.Enemies.Add(new Enemy(enemyType, LocationY));

                if (IsFlyer) {
                    SpawnDelayTimer.Reset(Maths.RandomNr(5000, 16000 + SpeedLookupTable[Level.Instance.SpawnSpeed]));
                }
                else {
                    SpawnDelayTimer.Reset(Maths.RandomNr(3000, 11000 + SpeedLookupTable[Level.Instance.SpawnSpeed]));
                }                
            }
        }
    }
}
