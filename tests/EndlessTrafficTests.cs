// Endless mode (job 10), traffic (11), the truck (12) and the lights (13) through the example,
// and the rules they rest on.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

namespace Tests
{
    public class EndlessTrafficTests
    {
        static GMScript Gm { get { return GMScript.instance; } }
        static Car_Instantiate Traffic { get { return Car_Instantiate.instance; } }

        /// <summary>Scene 1 loaded from the menu with that button, then the commands.</summary>
        static Play Load(string button, string then = "wait 0.1", params object[] saved)
        {
            Play play = new Play(saved);
            // Each command is one line: Play, Proceed, the mode or level button, then the then
            // commands.
            play.Do("click Play\nclick Proceed\nclick " + button + "\n" + then);
            return play;
        }

        /// <summary>Endless mode, the intro skipped, the game running.</summary>
        static Play Endless(params object[] saved) { return Load("Endless", "wait 0.1\nclick Skip\nwait 9.5", saved); }

        static void Frames(Play play, int n, System.Func<bool> done = null)
        {
            // Checks done before each 0.034 s step, so a condition already true takes no step;
            // nine steps cover about 0.31 s.
            for (int i = 0; i < n && (done == null || !done()); i++) play.Do("wait 0.034");
        }

        /// <summary>
        /// Each call counts as a kill worth 10 coins: two calls take banked cash from 100 to 120 in
        /// DyingInEndlessBanksTheCoinsIntoCash.
        /// </summary>
        static void Coins(int kills) { for (int i = 0; i < kills; i++) Gm.EndlessCoin(); }
        static float Away(GameObject o) { return Vector3.Distance(Traffic.playerCar.transform.position, o.transform.position); }
        static List<GameObject> Cars() { return Traffic.Instantiated_Cars.FindAll(c => c != null); }
        /// <summary>
        /// The tests treat the first checkpoint of a car's path as the point it spawned on.
        /// </summary>
        static Transform Spawn(GameObject car) { return car.GetComponent<NavigationScript>().checkPoints[0]; }
        static string Spawns() { return string.Join(" ", Cars().Select(c => Spawn(c).name)); }
        static int Logged(string said, string line) { return said.Split('\n').Count(l => l == line); }
        static Dot_Truck_Controller Truck() { return Object.FindObjectOfType<Dot_Truck_Controller>(); }

        /// <summary>1 or 0 for each lamp shown: the truck's two, then the cars'.</summary>
        static string Lamps(string shown)
        {
            // Keeps lines with "ight (" in order, 0 for "Light off" and 1 otherwise: "10" then 1s
            // reads truck headlight on, interior off, car lamps on.
            return string.Concat(shown.Split('\n').Where(l => l.Contains("ight (")).Select(l => l.Contains("Light off") ? "0" : "1"));
        }

        static List<EnemyAI> Enemies() { return Gm._enemy.ConvertAll(e => e.GetComponent<EnemyAI>()); }

        /// <summary>
        /// One to four enemies, each 20 to 30 from the player car and all with the given health.
        /// </summary>
        static void AssertWave(int health)
        {
            Assert.InRange(Gm._enemy.Count, 1, 4);
            foreach (EnemyAI enemy in Enemies())
            {
                Assert.InRange(Away(enemy.gameObject), 20, 30);
                Assert.Equal(health, enemy.enemyHealth);
            }
        }

        [Fact]
        public void EndlessTypesItsMessageThenAKillPaysTenCoins()
        {
            using Play play = Load("Endless", "wait 1");
            // After 1 s the message is still typing with no Next button; it ends 15 s later, Skip
            // and 9.5 s start the game, and time then grows by one each second.
            string shown = play.Screen;
            Assert.Contains("MainText \"Hello S", shown);
            Assert.DoesNotContain("Next", shown);
            AssertWave(150);
            Assert.Contains("Enjoy playing Game ... \"", play.Do("wait 15\nscreen"));
            play.Do("click Skip\nwait 9.5");
            Assert.True(Gm.isGame);
            int time = Gm.time;
            play.Do("wait 2");
            Assert.Equal(time + 2, Gm.time);
            foreach (EnemyAI enemy in Enemies()) enemy.enemyHealth = 10;
            play.Do("wait 5");
            Assert.Contains("[sound] enemy dies", play.Do("press I\nwait 0.5"));
            Assert.Contains("Coins \"10\"", play.Screen);
        }

        [Fact]
        public void WavesOfOneToFourFollowAClearIn3sWithHealthByTime()
        {
            using Play play = Endless();
            // Time set before a clear picks the next wave's health: 200 at 200, 300 at 400, 400 at
            // 600.
            foreach ((int time, int health) in new[] { (200, 200), (400, 300), (600, 400) })
            {
                Gm.time = time;
                play.Do("wait 0.1");
                foreach (EnemyAI enemy in Enemies()) { enemy.enemyHealth = 10; enemy.Enemydown(); }
                // 4.9 s after the kill the list is empty; the next wave must come within nine
                // steps, its health bar full 0.1 s later.
                play.Do("wait 4.9");
                Assert.Empty(Gm._enemy);
                Frames(play, 9, () => Gm._enemy.Count > 0);
                AssertWave(health);
                play.Do("wait 0.1");
                Assert.Equal(1, EnemyHealthScript.instance.enemyHealthImage.fillAmount, 3);
            }
        }

        [Fact]
        public void Every30CoinsAPickupAppearsThatHeals100UpToTheTotal()
        {
            using Play play = Endless();
            AttakingScript hero = AttakingScript.instance;
            const string walk = "axis Vertical 1\nwait 1\naxis Vertical 0";
            Coins(2);
            Assert.Null(Play.Find("HealthPickup(Clone)"));
            // The third kill, at 30 coins, puts the pickup at the camera's x, 0.7 above the hero
            // and 5 past the camera on z; two kills give none.
            Coins(1);
            Vector3 camera = Camera.main.transform.position;
            Assert.Equal(new Vector3(camera.x, hero.transform.position.y + 0.7f, camera.z + 5), Play.Find("HealthPickup(Clone)").transform.position);
            // Walking into it lifts 50 health to 150; after three more kills the next pickup only
            // fills to toatlHealth from 30 below.
            hero.playerHealth = 50;
            Assert.Contains("[sound] health gained", play.Do(walk));
            Assert.Equal(150, hero.playerHealth);
            Assert.Null(Play.Find("HealthPickup(Clone)"));
            Coins(3);
            hero.playerHealth = hero.toatlHealth - 30;
            play.Do(walk);
            Assert.Equal(hero.toatlHealth, hero.playerHealth);
        }

        [Fact]
        public void DyingInEndlessBanksTheCoinsIntoCash()
        {
            using Play play = Endless("Cash", 100);
            // Coins stay unbanked until death; the loop waits up to 60 half-seconds for the
            // game-over panel.
            Coins(2);
            Assert.Equal(100, PlayerPrefs.GetInt("Cash"));
            AttakingScript.instance.playerHealth = 5;
            string heard = "";
            for (int i = 0; i < 60 && !Gm.gameOverPanel.activeSelf; i++) heard += play.Do("wait 0.5");
            Assert.Contains("[sound] level failed", heard);
            Assert.Equal(120, PlayerPrefs.GetInt("Cash"));
        }

        [Fact]
        public void DyingWhileTheNextWaveWaitsStillBanksTheCoins()
        {
            using Play play = Endless("Cash", 100);
            foreach (EnemyAI enemy in Enemies()) { enemy.enemyHealth = 10; enemy.Enemydown(); }
            // 3 s after the clear the enemy list is still empty; levelFailed then still banks the
            // coin count, which must not be 0.
            play.Do("wait 3");
            Assert.Empty(Gm._enemy);
            Gm.levelFailed();
            Assert.Equal(100 + int.Parse(Gm.txtCoin.text), PlayerPrefs.GetInt("Cash"));
            Assert.True(Gm.txtCoin.text != "0");
        }

        [Fact]
        public void TheArrowShowsAFarWaveAndAWavePast110IsReplaced()
        {
            using Play play = Endless();
            Transform hero = Gm._player.transform, first = Gm._enemy[0].transform;
            // Standing 60 along z from the first enemy shows the arrow aimed at it; 10 away hides
            // it.
            hero.position = first.position + new Vector3(0, 1, 60);
            play.Do("wait 0.1");
            Assert.Equal((true, first), (Gm.arrow.activeSelf, arrowScript.instance.target));
            hero.position = first.position + new Vector3(0, 1, 10);
            play.Do("wait 0.1");
            Assert.False(Gm.arrow.activeSelf);
            hero.position = first.position + new Vector3(0, 1, 60);
            play.Do("wait 0.1");
            // The checkpoint farthest from the first enemy: one frame there destroys the wave,
            // empties both enemy lists and hides the arrow, and the next frame brings a fresh wave
            // at 150 health.
            hero.position = Traffic.checkPoints.OrderBy(c => -Vector3.Distance(c.position, first.position)).First().position;
            Frames(play, 1);
            Assert.True(first == null);
            Assert.Equal((0, 0, false), (Gm._enemy.Count, AttakingScript.instance.enemy.Count, Gm.arrow.activeSelf));
            Frames(play, 1);
            AssertWave(150);
        }

        [Fact]
        public void TrafficComesAndGoesAsThePlayerMoves()
        {
            using Play play = Endless();
            HashSet<GameObject> seen = new HashSet<GameObject>(Cars());
            int first = seen.Count;
            play.Do("axis Vertical 1");
            // 900 steps, about 30.6 s of driving forward, each keeping 1 to totalCars cars, all
            // under 151 away.
            for (int frame = 0; frame < 900; frame++)
            {
                Frames(play, 1);
                Assert.InRange(Cars().Count, 1, Traffic.totalCars);
                foreach (GameObject car in Cars())
                {
                    Assert.True(Away(car) < 151);
                    // A car seen first must have spawned on a checkpoint whose index is a multiple
                    // of 5, 49 to 121 from the player car.
                    if (!seen.Add(car)) continue;
                    Assert.Equal(0, System.Array.IndexOf(Traffic.checkPoints, Spawn(car)) % 5);
                    Assert.InRange(Away(Spawn(car).gameObject), 49, 121);
                }
            }
            Assert.True(seen.Count > first);
            // Some seen car now compares equal to null, so cars were removed as well as added.
            Assert.Contains(seen, car => car == null);
        }

        [Fact]
        public void CarsSpawnOnFifthPointsInRangeUpToTheCap()
        {
            using Play play = Load("Level1", "wait 0.034");
            Transform hero = Level_ManagerFightingGame.instance.levels[0].transform.Find("Player");
            hero.position = new Vector3(55, 0, -70);
            Traffic.totalCars = 3;
            play.Do("wait 1");
            // CP14 to CP29 are under 50 away, CP44 is over the cap, CP49 on are 120 or more away.
            Assert.Equal("CP9 CP34 CP39", Spawns());
            // At the origin with a cap of 20 the first three keep their place and eight follow;
            // CP64, retagged Charye, is not among them.
            hero.position = Vector3.zero;
            Traffic.totalCars = 20;
            Traffic.Car = new[] { Traffic.Car[2], Traffic.Car[0] };
            Play.Find("CP64").tag = "Charye";
            play.Do("wait 1");
            Assert.Equal("CP9 CP34 CP39 CP14 CP19 CP24 CP29 CP44 CP49 CP54 CP59", Spawns());
            // With the Car list set to the third and first prefabs, no SchoolBus may spawn on a
            // point above y 1.
            Assert.DoesNotContain(Cars(), c => c.name == "SchoolBus(Clone)" && Spawn(c).position.y > 1);
        }

        [Fact]
        public void ACarAtTheLastSpawnPointOfAPathWithNoJunctionStaysInRange()
        {
            using Play play = Load("Level1");
            // Untagging CP70 and CP71 and keeping the first 96 points, with the player car at
            // (-20, 0, -30) and a cap of 40, must give no exception and paths of 11 to 31 points.
            Play.Find("CP70").tag = Play.Find("CP71").tag = "Untagged";
            Traffic.checkPoints = Traffic.checkPoints.Take(96).ToArray();
            Traffic.playerCar.transform.position = new Vector3(-20, 0, -30);
            Traffic.totalCars = 40;
            Assert.DoesNotContain("Exception", play.Do("wait 1"));
            Assert.All(Cars(), c => Assert.InRange(c.GetComponent<NavigationScript>().checkPoints.Count, 11, 31));
        }

        [Fact]
        public void CarsPast150GoAndNewOnesComeInRange()
        {
            using Play play = Load("Level1");
            Dictionary<GameObject, Vector3> was = Cars().ToDictionary(c => c, c => c.transform.position);
            Vector3 there = Traffic.playerCar.transform.position = new Vector3(-60, 0, 50);
            Frames(play, 1);
            // One step at (-60, 0, 50) keeps each old car exactly when its old place was under 150
            // from there.
            foreach (KeyValuePair<GameObject, Vector3> car in was) Assert.Equal(Vector3.Distance(car.Value, there) < 150, car.Key != null);
            List<GameObject> fresh = Cars().FindAll(c => !was.ContainsKey(c));
            Assert.NotEmpty(fresh);
            Assert.All(fresh, c => Assert.InRange(Away(Spawn(c).gameObject), 50, 120));
        }

        /// <summary>Keeps other that far ahead of car for 0.6 s.</summary>
        static void Ahead(Play play, Transform other, Transform car, float distance)
        {
            // other is placed again before every one of the 18 steps of 0.034 s, so the gap holds
            // however the car moves.
            for (int i = 0; i < 18; i++) { other.position = car.position + car.forward * distance; Frames(play, 1); }
        }

        [Fact]
        public void ACarStopsForTheTruckOrACarUnder5AndGoesOnWhenClear()
        {
            using Play play = Load("Level1", "wait 3");
            Transform car = Cars()[0].transform, other = Cars()[1].transform, truck = Truck().transform;
            NavMeshAgent agent = car.GetComponent<NavMeshAgent>();
            // A car 10 ahead leaves speed 7, one 4.9 ahead stops it, and moving that car 40 along
            // z lets it go; the truck stops it already at 12 ahead.
            Ahead(play, other, car, 10);
            Assert.Equal(7, agent.speed);
            Ahead(play, other, car, 4.9f);
            Assert.Equal(0, agent.speed);
            other.position += new Vector3(0, 0, 40);
            play.Do("wait 0.5");
            Assert.Equal(7, agent.speed);
            truck.position = car.position + car.forward * 12;
            play.Do("wait 0.5");
            Assert.Equal(0, agent.speed);
            truck.position += new Vector3(0, 0, 40);
            play.Do("wait 0.5");
            Assert.Equal(7, agent.speed);
        }

        [Fact]
        public void ACarDrivesItsPointsForthAndBack()
        {
            using Play play = Load("Level1", "wait 3");
            NavigationScript nav = Cars()[0].GetComponent<NavigationScript>();
            int at = nav.cpCounter;
            // Four points, every second one from the current counter; over 450 steps the counter
            // must run 0 to 3 and back again.
            nav.checkPoints = new[] { 0, 2, 4, 6 }.Select(i => nav.checkPoints[at + i]).ToList();
            nav.cpCounter = 0;
            string order = "0";
            for (int frame = 0; frame < 450; frame++)
            {
                Frames(play, 1);
                if (!order.EndsWith(nav.cpCounter.ToString())) order += " " + nav.cpCounter;
            }
            Assert.StartsWith("0 1 2 3 2 1 0 1 2 3", order);
        }

        [Fact]
        public void TheAxesDriveSteerAndBrakeTheTruck()
        {
            using Play play = Load("Level1");
            Dot_Truck_Controller truck = Truck();
            Dot_Truck front = truck.truck_Infos[0], rear = truck.truck_Infos[1];
            float z = truck.transform.position.z;
            // Vertical 1 gives the rear wheel 400 motor torque; Horizontal 0.5 then steers the
            // front wheel 15 and the rear 0, turning the truck 5 to 90 degrees.
            play.Do("axis Vertical 1\nwait 2");
            Assert.Equal(400, rear.leftWheel.motorTorque);
            Assert.True(truck.transform.position.z > z + 5);
            play.Do("axis Horizontal 0.5\nwait 1");
            Assert.Equal((15f, 0f), (front.rightWheel.steerAngle, rear.rightWheel.steerAngle));
            Assert.InRange(truck.transform.eulerAngles.y, 5, 90);
            // The front left wheel mesh must match GetWorldPose within 0.1 degree.
            front.leftWheel.GetWorldPose(out Vector3 at, out Quaternion turned);
            Assert.True(Quaternion.Angle(turned, front.leftWheelMesh.transform.rotation) < 0.1f);
            // Jump at 1 writes "1" 45 times in 1.5 s and ends with no motor torque and zero
            // velocity.
            Assert.Equal(45, Logged(play.Do("axis Jump 1\nwait 1.5"), "1"));
            Assert.Equal((0f, Vector3.zero), (rear.leftWheel.motorTorque, truck.GetComponent<Rigidbody>().velocity));
        }

        [Fact]
        public void BrakingOverridesDrivingOnEveryWheel()
        {
            using Play play = Load("Level1");
            Dot_Truck_Controller truck = Truck();
            Vector3 start = truck.transform.position;
            // Jump at -0.25 writes "0.25" 30 times in 1 s, keeps the truck still and gives every
            // axle 0 motor and 400 brake torque; at 0.0005 nothing is written and it moves.
            Assert.Equal(30, Logged(play.Do("axis Vertical 1\naxis Jump -0.25\nwait 1"), "0.25"));
            Assert.Equal(start, truck.transform.position);
            Assert.All(truck.truck_Infos, axle => Assert.Equal((0f, 400f), (axle.leftWheel.motorTorque, axle.rightWheel.brakeTorque)));
            Assert.Equal("", play.Do("axis Jump 0.0005\nwait 1"));
            Assert.NotEqual(start, truck.transform.position);
        }

        [Fact]
        public void AReverseTurnAxleSteersTheOtherWay()
        {
            using Play play = Load("Level1");
            Dot_Truck rear = Truck().truck_Infos[1];
            rear.steering = rear.reverseTurn = true;
            // Reversed, the rear wheels turn -30 while the front wheels turn 30 at Horizontal 1.
            play.Do("axis Horizontal 1\nwait 0.1");
            Assert.Equal((30f, -30f, -30f), (Truck().truck_Infos[0].leftWheel.steerAngle, rear.leftWheel.steerAngle, rear.rightWheel.steerAngle));
        }

        [Fact]
        public void QTogglesHeadlightsAndTTheInteriorLight()
        {
            using Play play = Load("Level1");
            // Q turns the truck's headlight and every car lamp off together; T lights the
            // interior.
            string cars = new string('1', Cars().Count);
            Assert.Equal("10" + cars, Lamps(play.Do("press Q\nscreen")));
            Assert.Equal("11" + cars, Lamps(play.Do("press T\nscreen")));
            Assert.Equal("01" + cars.Replace('1', '0'), Lamps(play.Do("press Q\nscreen")));
        }
    }
}
