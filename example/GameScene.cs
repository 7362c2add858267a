// Scene 1, the game (story levels 1-10 and endless mode, in a city with traffic): only what its
// scripts find (tags, names, children) or have wired, built in the order their Starts need.
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// Builds scene 1 whenever Host's sceneBuilder gets any index other than 0. The shared sparks
    /// field must be set before any fighter is made.
    /// </summary>
    static class GameScene
    {
        /// <summary>Enemies of each level, and how many of them stand outside its area; the level
        /// data in Level_ManagerFightingGame counts the same.</summary>
        static readonly int[] enemies = { 3, 4, 5, 5, 5, 5, 6, 6, 6, 6 };
        /// <summary>
        /// Sets how many of each level's enemies stand in the level itself, in front of its player,
        /// by index. Take level 3 (index 2): of its 5 enemies, 3 stand in the level and the other 2
        /// wait in the area.
        /// </summary>
        static readonly int[] firstGroup = { 1, 2, 3, 3, 2, 2, 2, 3, 3, 3 };
        /// <summary>
        /// Enemy i takes name i % 4, so a fifth enemy (i 4) is named "Enemy" again and a sixth is
        /// "1 Thug".
        /// </summary>
        static readonly string[] enemyNames = { "Enemy", "1 Thug", "2 Thug", "3 Thug" };
        /// <summary>
        /// Gives one car template per name, passed to the traffic script as its Car array in this
        /// order.
        /// </summary>
        static readonly string[] carNames = { "Sedan", "Taxi", "SchoolBus", "Van", "Pickup" };

        /// <summary>
        /// Holds the hit-effect object set at the top of Build, before any Player or Enemy is made.
        /// Each fighter copies this reference into its attack or AI script, so it has to be set
        /// first.
        /// </summary>
        static GameObject sparks;

        public static void Build()
        {
            GameObject prefabs = Obj("Prefabs");
            // Keeps the Prefabs root inactive, so the templates under it stay out of the running
            // scene. Host.Show also skips an inactive object together with all its children.
            prefabs.SetActive(false);
            sparks = Obj("HitSparks", prefabs.transform);

            GameObject carScript = Obj("Car_Instantiate_Script");
            Car_Instantiate traffic = carScript.AddComponent<Car_Instantiate>();
            traffic.totalCars = 8;
            traffic.PathParent = TrafficPath();
            // Builds the five car templates under the inactive Prefabs root and hands them to the
            // traffic script, which is set to 8 cars.
            traffic.Car = Many(carNames.Length, i => Car(carNames[i], prefabs.transform));

            // Builds the intro runner before the camera, because the camera's CameraMove takes the
            // runner's transform as its target.
            playerr runner = IntroRunner();

            GameObject cam = Obj("Main Camera", null, 0, 6, -30, "MainCamera");
            cam.AddComponent<Camera>();
            Audio(cam, "game music");
            cam.AddComponent<CameraMove>().target = runner.transform;
            cam.AddComponent<rotationScript>().speed = 30;
            // Adds this camera script disabled, so Host.Screen shows it as "vThirdPersonCamera
            // off".
            cam.AddComponent<vThirdPersonCamera>().enabled = false;

            GameObject manager = Obj("GameManager");
            GMScript gm = manager.AddComponent<GMScript>();
            // Puts GMScript and the level manager on one GameManager object. The manager's levels
            // array is filled further down.
            Level_ManagerFightingGame levels = manager.AddComponent<Level_ManagerFightingGame>();
            gm.audiosource = Audio(manager);
            gm.healthObjInstansiationSound = Clip("health appears");
            gm.healthGainSound = Clip("health gained");
            gm.levelFailedSound = Clip("level failed");
            gm.levelClearSound = Clip("level clear");
            gm.explosionAudio1 = Clip("blast");
            gm.buttonClick = Clip("button click");
            gm.nextBtnSound = Clip("next");
            gm.skipBtnSound = Clip("skip");
            // Makes five hero skins named "hero skin 1" to "hero skin 5" and six enemy skins
            // numbered the same way.
            gm.txtures = Many(5, i => Texture("hero skin " + (i + 1)));
            gm.enemyTextures = Many(6, i => Texture("enemy skin " + (i + 1)));
            gm.Explo1 = Blast(prefabs.transform);
            gm.explo2 = Obj("BlastHit", prefabs.transform);
            gm.particalEffect_Teleport = Obj("TeleportEffect", prefabs.transform);
            // Adds the teleport effect's Flash child inactive.
            Obj("Flash", gm.particalEffect_Teleport.transform).SetActive(false);
            gm.playerPrefab = Player(prefabs.transform, 0, 0, 0);
            string[] prefabNames = { "Enemy Chief", "1 Thug", "2 Thug", "3 Thug", "Enemy" };
            // Makes enemyPrefab[0] "Enemy Chief", then the three thugs, with "Enemy" last at index
            // 4.
            gm.enemyPrefab = Many(5, i => Enemy(prefabNames[i], prefabs.transform, 0, 0));
            gm.healthObj = Obj("HealthPickup", prefabs.transform);
            gm.healthObj.AddComponent<HealthObjectScript>();
            SphereCollider pickup = gm.healthObj.AddComponent<SphereCollider>();
            pickup.isTrigger = true;
            // Makes the health pickup detect overlaps within 0.7 of its centre through a trigger
            // sphere, not a solid collider.
            pickup.radius = 0.7f;

            // Fills every UI field of gm: its panels, texts, images and the loading slider.
            Canvas(gm);

            // Passes Level as the maker, so Level(0) becomes "Level1" and Level(9) becomes
            // "Level10".
            levels.levels = Many(10, Level);
            // Places four patrol points at the corners of a 12 by 8 rectangle: i 0 at (-6, 4), i 1
            // at (6, 4), i 2 at (-6, 12), i 3 at (6, 12). All are tagged PetrollingPoints.
            for (int i = 0; i < 4; i++) Obj("PatrolPoint" + (i + 1), null, i % 2 == 0 ? -6 : 6, 0, i < 2 ? 4 : 12, "PetrollingPoints");
            gm.arrow = Obj("Arrow", null, 0, 3, 0);
            gm.arrow.AddComponent<arrowScript>();
            // Builds the arrow hidden, 3 above the origin.
            gm.arrow.SetActive(false);
            Obj("CheckPoint").AddComponent<CheckPointScript>();
            Audio(Obj("PlayerImpactAudioSource"));
            Audio(Obj("EnemyImpactAudioSource"));
            // Builds the truck last, at the scene root.
            Truck();
        }

        static void Canvas(GMScript gm)
        {
            Transform canvas = Obj("Canvas").transform;
            // Adds the fade image inactive.
            gm.padeImage = Image("Fade", canvas, false);

            // Makes Introduction the only top-level panel active at start. Controls is also built
            // active, but it stays hidden while its GamePlay parent is inactive.
            gm.IntroductionPanel = Panel("Introduction", canvas, true);
            Transform intro = gm.IntroductionPanel.transform;
            gm.mainTxt = Text("MainText", intro);
            gm.flashTxt = Text("FlashCaption", intro);
            gm.flashTxt_Gameobject = gm.flashTxt.gameObject;
            gm.flashTxt_Gameobject.AddComponent<Animator>();
            // Gives the flash caption an Animator and then hides it. The other caption is hidden
            // the same way.
            gm.flashTxt_Gameobject.SetActive(false);
            gm.spiderManTxt = Text("SpiderManCaption", intro);
            gm.spidermanTxt_Gameobject = gm.spiderManTxt.gameObject;
            gm.spidermanTxt_Gameobject.SetActive(false);
            // Wires Next and Skip to the same handler with arguments 2 and 1. Only Next's object
            // is kept on gm, as nextBtn.
            gm.nextBtn = Button("Next", intro, () => gm.IntroductionPanel_function(2)).gameObject;
            Button("Skip", intro, () => gm.IntroductionPanel_function(1));

            gm.gamePlayPanel = Panel("GamePlay", canvas);
            Transform play = gm.gamePlayPanel.transform;
            Button("Pause", play, () => gm.GameplayPanel_Function(0));
            gm.playerHealthImage = Image("PlayerHealth", play);
            gm.enemyHealthImage = Image("EnemyHealth", play);
            EnemyHealthScript all = Obj("AllEnemiesHealth", play).AddComponent<EnemyHealthScript>();
            // Puts the all-enemies health bar's Image on the same object as its EnemyHealthScript.
            all.enemyHealthImage = all.gameObject.AddComponent<Image>();
            gm.txtCoin = Text("Coins", play);
            gm.txtTime = Text("Time", play);
            // Adds the blast cooldown image hidden.
            gm.wiatImage = Image("BlastCooldown", play, false);
            gm.gameControlPanel = Panel("Controls", play, true);

            gm.PauseMenuPanel = Panel("PauseMenu", canvas);
            Button("Resume", gm.PauseMenuPanel.transform, () => gm.PauseMenuPanel_Function(0));
            Button("Restart", gm.PauseMenuPanel.transform, () => gm.PauseMenuPanel_Function(1));
            Button("Menu", gm.PauseMenuPanel.transform, () => gm.PauseMenuPanel_Function(2));

            gm.gameOverPanel = Panel("GameOver", canvas);
            // Stores the game-over texts on gm as GameObjects, not as Text components.
            gm.gameOverTxt = Text("GameOverTitle", gm.gameOverPanel.transform, "Level Failed").gameObject;
            gm.gameOverTxt2 = Text("GameOverHint", gm.gameOverPanel.transform, "Try again").gameObject;
            Button("GameOverMenu", gm.gameOverPanel.transform, () => gm.GameOverPanel_Fucntion(0));
            Button("GameOverRestart", gm.gameOverPanel.transform, () => gm.GameOverPanel_Fucntion(1));

            gm.levelCompletePanel = Panel("LevelComplete", canvas);
            Transform done = gm.levelCompletePanel.transform;
            gm.levelScoreTxt = Text("LevelScore", done);
            gm.timeBounesTxt = Text("TimeBonus", done);
            gm.totalScoreTxt = Text("TotalScore", done);
            Button("CompleteMenu", done, () => gm.LevelCompletePanel_Function(1));
            Button("CompleteReplay", done, () => gm.LevelCompletePanel_Function(2));
            Button("CompleteCharacters", done, () => gm.LevelCompletePanel_Function(3));
            // Wires MoreGames straight to gm's method, with no argument.
            Button("MoreGames", done, gm.beach_car_game);

            gm.RateUsPanel = Panel("RateUs", canvas);
            Button("RateLater", gm.RateUsPanel.transform, () => gm.rateUsPanel_Function(1));
            Button("RateNow", gm.RateUsPanel.transform, () => gm.rateUsPanel_Function(2));

            gm.loadingPanel = Panel("Loading", canvas);
            gm.slider = Slider("LoadingBar", gm.loadingPanel.transform);
        }

        /// <summary>Level n+1: child 0 the area (opened at the checkpoint) with the target as its
        /// child 0, then the level's player and its first group; the rest wait in the area.</summary>
        static GameObject Level(int n)
        {
            // Tags each level root LevelName and builds it at the origin.
            GameObject level = Obj("Level" + (n + 1), null, 0, 0, 0, "LevelName");
            GameObject area = Obj("Area", level.transform, 0, 0, 60);
            Obj("Target", area.transform);
            // Places the area 60 ahead of the level and keeps it inactive, with Target as its
            // child 0.
            area.SetActive(false);
            Player(level.transform, 0, 0, 0);
            for (int i = 0; i < enemies[n]; i++)
            {
                bool first = i < firstGroup[n];
                // Restarts the slot at 0 for the enemies that go into the area.
                int slot = first ? i : i - firstGroup[n];
                // Sets x from the slot: 0 gives -2.5, 1 gives 0 and 2 gives 2.5. First-group
                // enemies stand 8 ahead of the level; area enemies stand 2 inside the area, 62 in
                // all. For level 3, enemies 0 to 2 stand at x -2.5, 0 and 2.5 with z 8, and
                // enemies 3 and 4 stand in the area at x -2.5 and 0.
                Enemy(enemyNames[i % enemyNames.Length], first ? level.transform : area.transform, slot * 2.5f - 2.5f, first ? 8 : 2);
            }
            // Builds every level inactive.
            level.SetActive(false);
            return level;
        }

        static GameObject Player(Transform parent, float x, float y, float z)
        {
            // Tags every player built here Player, both the template and each level's own player.
            GameObject p = Obj("Player", parent, x, y, z, "Player");
            Animator anim = p.AddComponent<Animator>();
            anim.entryState = "Free Movement";
            anim.holdWhileTrue["Death"] = "Death";
            p.AddComponent<vThirdPersonInput>();
            AttakingScript attack = p.AddComponent<AttakingScript>();
            p.AddComponent<vThirdPersonController>();
            p.AddComponent<Rigidbody>();
            Audio(p);
            attack.particalEffect = sparks;
            attack.punchClip = Clip("punch");
            attack.kick1 = Clip("kick");
            attack.enemyDown = Clip("enemy down");
            attack.deathSound = Clip("death");
            attack.punchImpact = Clip("punch impact");
            attack.kickImpact = Clip("kick impact");
            attack.effectSound = Clip("swoosh");
            Obj("CamPos", p.transform, 0, 2, -3);
            Obj("ExploPos", p.transform, 0, 1, 1);
            Obj("FLASH", p.transform).AddComponent<SkinnedMeshRenderer>();
            // Puts point1 3 ahead of the player at head height, turned 180 degrees so it faces
            // back toward the player.
            Obj("point1", p.transform, 0, 1.6f, 3).transform.localRotation = Quaternion.Euler(0, 180, 0);
            Body(p, "leftHand", "rightHand", "leftFoot", "rightFoot");
            return p;
        }

        static GameObject Enemy(string name, Transform parent, float x, float z)
        {
            // Tags each enemy "enemy" and places it on the ground, with only x and z given.
            GameObject e = Obj(name, parent, x, 0, z, "enemy");
            Animator anim = e.AddComponent<Animator>();
            anim.holdWhileTrue["Death"] = "Death";
            EnemyAI ai = e.AddComponent<EnemyAI>();
            e.AddComponent<NavMeshAgent>();
            Audio(e);
            ai.particleEffect = sparks;
            ai.punchClip = Clip("enemy punch");
            ai.kick1 = Clip("enemy kick");
            ai.enemyDown = Clip("enemy falls");
            ai.deathSound = Clip("enemy dies");
            ai.enemyPunchImpactSound = Clip("punch impact");
            ai.enemykickImpactSound = Clip("kick impact");
            foreach (string part in new[] { "Head", "Body", "Arms", "Legs", "Feet" })
                Obj(part, e.transform).AddComponent<SkinnedMeshRenderer>();
            // Puts the raycast point at chest height, just in front of the enemy.
            Obj("RaycastPoint", e.transform, 0, 1, 0.5f);
            Body(e, "enemyLeftHand", "enemyRightHand", "enemyLeftFoot", "enemyRightFoot");
            return e;
        }

        /// <summary>The fighter's upright body, and hand and foot colliders reaching in front of it.</summary>
        static void Body(GameObject fighter, params string[] tags)
        {
            CapsuleCollider body = fighter.AddComponent<CapsuleCollider>();
            body.radius = 0.4f;
            body.height = 1.8f;
            // Centres the capsule at half its 1.8 height, so its bottom sits at the fighter's feet
            // (y 0) and its top at 1.8.
            body.center = new Vector3(0, 0.9f, 0);
            // Reads only the first four tags, so a caller must pass at least four, in the order
            // left hand, right hand, left foot, right foot.
            for (int i = 0; i < 4; i++)
            {
                // Names each limb after its tag with the first letter raised, so "leftHand"
                // becomes "LeftHand" tagged "leftHand". Even i goes left (x -0.2) and odd i goes
                // right (0.2). The hands sit at y 1.3 and the feet at 0.5, all 0.6 in front.
                GameObject limb = Obj(char.ToUpper(tags[i][0]) + tags[i].Substring(1), fighter.transform, i % 2 == 0 ? -0.2f : 0.2f, i < 2 ? 1.3f : 0.5f, 0.6f, tags[i]);
                limb.AddComponent<SphereCollider>().radius = 0.35f;
            }
        }

        static GameObject Blast(Transform parent)
        {
            GameObject blast = Obj("Blast", parent);
            blast.AddComponent<playerExplosion>().speed = 12;
            SphereCollider c = blast.AddComponent<SphereCollider>();
            c.isTrigger = true;
            // Gives the blast a trigger sphere of radius 0.5 and a Rigidbody.
            c.radius = 0.5f;
            blast.AddComponent<Rigidbody>();
            return blast;
        }

        /// <summary>The runner of the intro: walks path1 (a ring of 20 waypoints) with the camera
        /// cutting between CamPos2 behind it and four fixed spots.</summary>
        static playerr IntroRunner()
        {
            GameObject path = Obj("IntroPath");
            GameObject[] points = Many(20, i => Obj("Waypoint" + i, path.transform,
                40 * Mathf.Sin(i * Mathf.PI / 10), 0, 40 * Mathf.Cos(i * Mathf.PI / 10) - 10));
            GameObject r = Obj("IntroRunner", null, 0, 0, 25);
            playerr runner = r.AddComponent<playerr>();
            r.AddComponent<NavMeshAgent>().speed = 6;
            r.AddComponent<Animator>();
            Obj("CamPos2", r.transform, 0, 2.5f, -5);
            // Adds the runner's child named "1" hidden.
            Obj("1", r.transform).SetActive(false);
            runner.path1 = points;
            runner.speed = 6;
            // Places the camera spots at x -15, -5, 5 and 15, all 8 up and at z -25.
            runner.camPos = Many(4, i => Obj("CamSpot" + (i + 1), null, i * 10 - 15, 8, -25).transform);
            // Puts RunnerStart at z 30, the same point as Waypoint0.
            runner.playerPos = new[] { Obj("RunnerStart", null, 0, 0, 30).transform };
            return runner;
        }

        /// <summary>The traffic path: 96 checkpoints 5 apart round a square, a raised stretch
        /// (y 4), and two "Charye" points at a junction.</summary>
        static GameObject TrafficPath()
        {
            GameObject path = Obj("TrafficPath");
            for (int i = 0; i < 96; i++)
            {
                // Gives each side of the square 24 checkpoints. The coordinate a runs from -60 to
                // 55 in steps of 5.
                int side = i / 24, step = i % 24;
                float a = -60 + step * 5;
                Vector3 p = side == 0 ? new Vector3(a, 0, -70) : side == 1 ? new Vector3(60, 0, a - 10)
                          : side == 2 ? new Vector3(-a, 0, 50) : new Vector3(-60, 0, -a - 10);
                // Lifts i 52 to 61 to y 4. These are side 2, steps 4 to 13, where x runs from 40
                // down to -5 at z 50.
                if (i >= 52 && i < 62) p.y = 4;
                // Tags i 70 and 71 Charye. These are side 2, steps 22 and 23, at x -50 and -55 on
                // z 50.
                Obj("CP" + i, path.transform, p.x, p.y, p.z, i == 70 || i == 71 ? "Charye" : null);
            }
            return path;
        }

        static GameObject Car(string name, Transform parent)
        {
            GameObject car = Obj(name, parent, 0, 0, 0, "Traffic_Car");
            car.AddComponent<NavigationScript>();
            car.AddComponent<NavMeshAgent>().speed = 7;
            BoxCollider box = car.AddComponent<BoxCollider>();
            box.size = new Vector3(2, 1.5f, 4.6f);
            // Centres the box at half its 1.5 height so it rests on y 0. Its front face is at z
            // 2.3, with the raycast point just beyond it at 2.5.
            box.center = new Vector3(0, 0.75f, 0);
            Obj("RayCast_Point", car.transform, 0, 0.7f, 2.5f);
            Obj("Headlight", car.transform, 0, 0.7f, 2.3f).AddComponent<Light>();
            // Finds the headlight again by its name to add the light control. Find looks only at
            // the car's own children.
            car.transform.Find("Headlight").gameObject.AddComponent<car_light_control>();
            return car;
        }

        /// <summary>The truck: front axle steers, rear axle drives; cars stop for it
        /// ("2ndCollider").</summary>
        static void Truck()
        {
            GameObject truck = Obj("Truck", null, 20, 0, -20, "2ndCollider");
            // Gives the truck mass 200 and tags it 2ndCollider.
            truck.AddComponent<Rigidbody>().mass = 200;
            BoxCollider box = truck.AddComponent<BoxCollider>();
            box.size = new Vector3(2.5f, 2.5f, 6);
            box.center = new Vector3(0, 1.25f, 0);
            Dot_Truck_Controller controller = truck.AddComponent<Dot_Truck_Controller>();
            controller.maxMotorTorque = 400;
            controller.maxSteeringAngle = 30;
            // Places the front axle 2 ahead and steering, and the rear axle 2 behind and driving.
            // Neither axle sets reverseTurn.
            controller.truck_Infos = new System.Collections.Generic.List<Dot_Truck> { Axle(truck, "Front", 2, false, true), Axle(truck, "Rear", -2, true, false) };
            Obj("Headlight", truck.transform, 0, 1, 3).AddComponent<Light>();
            truck.transform.Find("Headlight").gameObject.AddComponent<car_light_control>();
            Obj("InteriorLight", truck.transform, 0, 2, 0).AddComponent<Light>();
            // Marks only this light with interior_light_bool. The headlight above gets its control
            // without it.
            truck.transform.Find("InteriorLight").gameObject.AddComponent<car_light_control>().interior_light_bool = true;
        }

        static Dot_Truck Axle(GameObject truck, string name, float z, bool motor, bool steering)
        {
            Dot_Truck axle = new Dot_Truck { motor = motor, steering = steering };
            axle.leftWheel = Obj(name + "LeftWheel", truck.transform, -1, 0.5f, z).AddComponent<WheelCollider>();
            axle.rightWheel = Obj(name + "RightWheel", truck.transform, 1, 0.5f, z).AddComponent<WheelCollider>();
            axle.leftWheelMesh = Obj(name + "LeftWheelMesh", truck.transform, -1, 0.5f, z);
            // Adds the wheel meshes as separate children of the truck, at the same spots as their
            // colliders, not under them.
            axle.rightWheelMesh = Obj(name + "RightWheelMesh", truck.transform, 1, 0.5f, z);
            return axle;
        }
    }
}
