/*
 * Spawns cars at one lane entrance. Update ticks a delay timer, and when it fires, Spawn restarts
 * the timer and adds a new car to both this lane's list and Level.Instance.Cars, provided no lane
 * car overlaps the entry area. Update then drops disposed cars from the lane list.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using XNALib;

namespace JKTG.Games.MultiCar
{
	public class Spawner
	{
		private Vector2 Location;
		private eDriveDirection DriveDirection;

		private SimpleTimer SpawnDelayTimer = new SimpleTimer(Maths.RandomNr(12000, 16000));
		/// <summary>
		/// Chosen once per spawner, so all cars on a lane share one base speed.
		/// </summary>
		private float Velocity = Maths.RandomNr(40, 85);
		private Rectangle SpawnAABB;

		private List<Car> CarsOnMyLane = new List<Car>(10);

		public int CarsOnLaneCnt
		{
			get
			{
				return CarsOnMyLane.Count;
			}
		}

		public Spawner(Vector2 location, eDriveDirection driveDirection)
		{
			Location = location;
			DriveDirection = driveDirection;

			SpawnDelayTimer.IsDone = true;

			if (DriveDirection == eDriveDirection.Left || DriveDirection == eDriveDirection.Right) {
                SpawnAABB = new Rectangle(location.Xi(), location.Yi(), 210, 100);
			}
			else {
                SpawnAABB = new Rectangle(location.Xi(), location.Yi(), 100, 210);
			}			
		}

		public bool SpawnIsClear()
		{
            foreach (Car car in CarsOnMyLane) {
                if (car.AABB.Intersects(SpawnAABB)) {
                    return false;
                }
            }
			
			return true;
		}

		public void Update(GameTime gameTime)
		{
			SpawnDelayTimer.Update(gameTime);
			if (SpawnDelayTimer.IsDone) {
				Spawn();
			}

			CarsOnMyLane.RemoveAll(c => c.IsDisposed);
		}

		public void Spawn()
		{
			// The reset comes first, so a blocked entrance waits a full new delay before trying
			// again.
			SpawnDelayTimer.Reset();

			if (SpawnIsClear()) {
				Car car = new Car(Location, DriveDirection, Velocity);
				
				CarsOnMyLane.Add(car);
				Level.Instance.Cars.Add(car);
			}
		}
	}
}
