// The course: the pools and their prefabs (target balls, pickups, enemies, walls, decorations), the
// course managers with their table groups, the starting table and the special table.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Scene
{
    /// <summary>The special-event table group of each sports ball (Soccer … Baseball), made by Course.</summary>
    public static Dictionary<Ball.Type, GameObject> SportTables;

    /// <summary>The capsule prefabs in Capsule.Type order: the special table's, and the capsule page's list.</summary>
    public static GameObject[] CapsulePrefabs;

    /// <summary>Builds each theme's pooling manager, course manager and starting table (and the ice set) under the map.</summary>
    static void Course(MapManager map)
    {
        // CourseOf fills SportTables, which EventTableDifficulty reads on the next step, so the
        // course has to be built before the event tables.
        PoolingManager pool = Pools(map);
        CourseManager course = CourseOf(map);
        // The scene's event (Scene.Data.cs) is the soccer one; its tables sit under the map so that they wake.
        // CourseManager.Start takes the live event's list; the scene holds the same.
        EventTables = new[] { EventTableDifficulty(map, Ball.Type.Soccer) };
        course.specialEventTableDifficultyList = EventTables;
        // The starting table hangs under the map itself and spawns three normal balls.
        TableGroupManager start = Table(map.transform, "TableStart", typeof(HoleController), Ball.Type.Normal, Ball.Type.Normal, Ball.Type.Normal);
        // Each list holds the built object plus one active copy beside it. The lists are indexed
        // by Themes.Name, so only the Dungeon entry of the course list gets the effects and grass
        // colours below, and the other entry keeps those from CourseOf.
        map.poolManagerList = new[] { pool, Copy(pool, true) };
        map.courseManagerList = new[] { course, Copy(course, true) };
        map.tableStartList = new[] { start, Copy(start, true) };
        map.courseManagerList[(int)Themes.Name.Dungeon].environmentEffectList = new[] { EnvironmentEffects.Type.Dungeon };
        map.courseManagerList[(int)Themes.Name.Dungeon].grassColorList = new[] { new Color(0.45f, 0.42f, 0.4f), new Color(0.35f, 0.33f, 0.38f) };
        // The ice set stays off until MapManager picks it for the ice event.
        map.icePoolManager = Copy(pool, false);
        map.iceCourseManager = Copy(course, false);
        map.iceTableStart = Copy(start, false);
        // The ice course gets snow and pale grass in place of the three weathers and greens it
        // copied.
        map.iceCourseManager.environmentEffectList = new[] { EnvironmentEffects.Type.Snowing };
        map.iceCourseManager.grassColorList = new[] { new Color(0.9f, 0.95f, 1f), new Color(0.8f, 0.9f, 1f) };
        // SpecialTable also fills CapsulePrefabs. Canvases in Scene.Data.cs reads that list, and
        // BuildScene calls Course before Canvases.
        SpecialTable();
    }

    /// <summary>A copy of one theme's object beside it, under the same name.</summary>
    static T Copy<T>(T source, bool active) where T : Component
    {
        // Unity names a clone with a "(Clone)" suffix, so the name is set back and lookups by name
        // find the copy like the source.
        T copy = Object.Instantiate(source, source.transform.parent);
        copy.name = source.name;
        copy.gameObject.SetActive(active);
        return copy;
    }

    static PoolingManager Pools(MapManager map)
    {
        PoolingManager pool = Child<PoolingManager>(map, "PoolingManager");
        // One target ball prefab per Ball.Type value, in enum order, so a type's position in the
        // enum is its index in this array.
        pool.ballTargetPrefab = Enum.GetValues(typeof(Ball.Type)).Cast<Ball.Type>().Select(BallPrefab).ToArray();
        pool.pickupPrefab = new[] { PickupPrefab<CoinController>("Coin"), PickupPrefab<GemController>("Gem") };
        pool.enemyPrefab = new[] { LaserPrefab(), SpikesPrefab("EnemyGroundSpiky", 3), SpikesPrefab("EnemyWallSpiky", 3), SpikesPrefab("EnemyLongGroundSpiky", 6), SawPrefab() };
        pool.artWallPrefab = Art("ArtWall", 3);
        pool.artWallPocketPrefab = Art("ArtWallPocket", 1);
        pool.artWallAnglePrefab = Art("ArtWallAngle", 3);
        pool.artWallShortPrefab = Art("ArtWallShort", 1);
        pool.artWallCavePrefab = Art("ArtWallCave", 1);
        pool.artWallPocketAnglePrefab = Art("ArtWallPocketAngle", 1);
        pool.artFencePrefab = Art("ArtFence", 1);
        pool.artWallCaveShortPrefab = Art("ArtWallCaveShort", 1);
        pool.decoPrefab = Art("Deco", 2);
        pool.bigDecoPrefab = Art("BigDeco", 1);
        // Two of each to start with: each xPrefab list has its xPoolAmount beside it.
        foreach (FieldInfo f in typeof(PoolingManager).GetFields().Where(f => f.FieldType == typeof(GameObject[])))
            typeof(PoolingManager).GetField(f.Name.Replace("Prefab", "PoolAmount")).SetValue(pool, Enumerable.Repeat(2, ((GameObject[])f.GetValue(pool)).Length).ToArray());
        // The loop above needs a matching int[] "PoolAmount" field for every GameObject[] field.
        // For example, enemyPrefab holds five prefabs, so enemyPoolAmount becomes {2, 2, 2, 2, 2}.
        return pool;
    }

    /// <summary>
    /// The height comes last and defaults to 0. Place(table, "CameraMove", 0, -16, 14) puts the
    /// object at z -16 and height 14.
    /// </summary>
    static GameObject Place(Component parent, string name, float x, float z, float y = 0)
    {
        GameObject go = Make(name, parent.transform);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>A scene or prefab object with a mesh and a box collider.</summary>
    static GameObject Solid(Component parent, string name, int layer, float x, float z, bool trigger = false)
    {
        // A trigger collider detects what enters it instead of blocking it. Holes, kill zones and
        // most hazards are built that way.
        GameObject go = Place(parent, name, x, z);
        go.layer = layer;
        go.AddComponent<MeshRenderer>();
        go.AddComponent<BoxCollider>().isTrigger = trigger;
        return go;
    }

    /// <summary>A marker: the spawners hide their mesh at start.</summary>
    static T Marker<T>(Component parent, string name, float x, float z) where T : Component
    {
        GameObject go = Place(parent, name, x, z);
        go.AddComponent<MeshRenderer>();
        return go.AddComponent<T>();
    }

    /// <summary>A ball that the physics moves: balls and capsules.</summary>
    static GameObject Rolling(string name, int layer)
    {
        // A drag of 1 slows the rigidbody every frame, so a ball left alone comes to rest.
        GameObject go = Prefab(name);
        go.layer = layer;
        // Balls roll to a stop, as their physics material makes them do.
        go.AddComponent<Rigidbody>().drag = 1;
        go.AddComponent<SphereCollider>();
        go.AddComponent<MeshRenderer>();
        return go;
    }

    static GameObject BallPrefab(Ball.Type type)
    {
        GameObject go = Rolling("TargetBall" + type, CONSTANTS.LAYER_TARGET_BALL);
        // Normal is the plain TargetBall, BombHeavy a stronger bomb, BowlingPin the bowling ball.
        Type kind = game.GetType("TargetBall" + type.ToString().Replace("Heavy", "").Replace("Pin", "")) ?? typeof(TargetBall);
        var ball = (TargetBall)go.AddComponent(kind);
        ball.ballType = type;
        ball.score = 1;
        ball.targetBallPhysicsInstance = go.AddComponent<TargetBallPhysicsController>();
        ball.targetBallPhysicsInstance.targetBallInstance = ball;
        ball.faceRenderer = Make("Face", go.transform).AddComponent<MeshRenderer>();
        ball.blinkOffset = new Vector2(0.5f, 0);
        // The cast relies on the name rule above, which gives BombHeavy the TargetBallBomb class.
        if (type == Ball.Type.BombHeavy)
        {
            ((TargetBallBomb)ball).bombPower = 15000;
            ((TargetBallBomb)ball).bombRadius = 8;
        }
        if (ball is TargetBallCoin coinBall)
        {
            // The coin ball drops its own "CoinBallCoin" prefab, not the pool's "Coin".
            coinBall.coinPrefab = PickupPrefab<CoinController>("CoinBallCoin").GetComponent<CoinController>();
            coinBall.coinExplosionParticle = Prefab<ParticleSystem>("CoinExplosion").gameObject.AddComponent<CoinExplosionParticleController>();
        }
        if (ball is TargetBallPortal portal)
        {
            portal.zMinGapPortal = 2;
            portal.zMaxGapPortal = 6;
        }
        return go;
    }

    static GameObject PickupPrefab<T>(string name) where T : PickupController
    {
        GameObject go = Prefab(name);
        go.layer = 13;
        go.AddComponent<MeshRenderer>();
        go.AddComponent<BoxCollider>();
        go.AddComponent<T>().value = 1;
        return go;
    }

    static GameObject LaserPrefab()
    {
        EnemyLaserController laser = Prefab<EnemyLaserController>("EnemyLaser");
        // The beam is a trigger on the enemy layer. A second trigger sits 3 units back along z on
        // layer 0 and points to the laser that owns it.
        GameObject beam = Solid(laser, "Laser", CONSTANTS.LAYER_ENEMY, 0, 0, true);
        var beamController = beam.AddComponent<EnemyLaserChildrenController>();
        beamController.myMesh = beam.GetComponent<MeshRenderer>();
        laser.laserChildrenList = new[] { beamController };
        // The LaserTrigger child holds a reference back to its laser through enemyLaserInstance.
        Solid(laser, "LaserTrigger", 0, 0, -3, true).AddComponent<EnemyLaserTriggerController>().enemyLaserInstance = laser;
        return laser.gameObject;
    }

    static GameObject SpikesPrefab(string name, int count)
    {
        EnemySpikyStripController strip = Prefab<EnemySpikyStripController>(name);
        strip.delayBetweenSpikes = 0.2f;
        strip.delayInBetweenActiveInactive = 1;
        // The spikes are 1 apart and centred by integer division. A count of 3 gives x -1, 0 and
        // 1, and a count of 6 gives x -3 up to 2.
        for (int i = 0; i < count; i++) Solid(strip, "Spike", CONSTANTS.LAYER_ENEMY, i - count / 2, 0).AddComponent<EnemySpikesController>();
        return strip.gameObject;
    }

    static GameObject SawPrefab()
    {
        GameObject saw = Prefab("EnemyGroundSaw");
        saw.layer = CONSTANTS.LAYER_ENEMY;
        saw.AddComponent<MeshRenderer>();
        saw.AddComponent<SphereCollider>();
        saw.AddComponent<EnemySawController>();
        return saw;
    }

    /// <summary>Walls and decorations: name01, name02 … in their enum order.</summary>
    static GameObject[] Art(string name, int count)
    {
        // Numbers are padded to two digits, so a count of 3 gives name01, name02 and name03.
        return Enumerable.Range(1, count).Select(i =>
        {
            GameObject go = Prefab(name + i.ToString("00"));
            go.layer = CONSTANTS.LAYER_WALL;
            go.AddComponent<MeshRenderer>();
            go.AddComponent<BoxCollider>();
            return go;
        }).ToArray();
    }

    static GameObject Particle(string name) => Prefab<ParticleSystem>(name).gameObject;

    static CourseManager CourseOf(MapManager map)
    {
        CourseManager course = Child<CourseManager>(map, "CourseManager");
        course.grassColorList = new[] { new Color(0.4f, 0.75f, 0.3f), new Color(0.55f, 0.8f, 0.3f), new Color(0.35f, 0.65f, 0.45f) };
        course.environmentEffectList = new[] { EnvironmentEffects.Type.Clear, EnvironmentEffects.Type.Raining, EnvironmentEffects.Type.Snowing };
        course.initialSpawnZPosition = 20;
        course.zGapBetweenEachGroup = 2;
        course.amountToSpawn = 3;
        course.costumeProbability = 0.1f;
        course.probabilityOfSpawningSpecialEventsTable = 0.3f;
        course.doubleLifeParticlePrefab = Particle("DoubleLifeParticle");
        course.sparkleParticlePrefab = Particle("SparkleParticle");
        course.droppedParticleFX = Particle("DroppedParticle");
        course.waterSplashParticleFX = Particle("WaterSplashParticle");
        course.waterSplashParticleFX.AddComponent<CFX_AutoDestructShuriken>();
        course.spawnTriggerPrefab = Prefab<SpawnTrigger>("SpawnTrigger").gameObject;
        ZoneChangeTrigger zone = Prefab<ZoneChangeTrigger>("EnvironmentTrigger");
        zone.gameObject.AddComponent<MeshRenderer>();
        EnvironmentParticleController zoneParticle = Prefab<EnvironmentParticleController>("ZoneParticle");
        // The zone particle gets eleven child quads, Quad0 to Quad10.
        zoneParticle.quads = Enumerable.Range(0, 11).Select(i => Make("Quad" + i, zoneParticle.transform)).ToArray();
        zone.particleObjPrefab = zoneParticle.gameObject;
        course.environmentTriggerPrefab = zone.gameObject;
        GameObject extraShot = Prefab("PowerUpExtraShot");
        extraShot.AddComponent<MeshRenderer>();
        extraShot.AddComponent<SphereCollider>().isTrigger = true;
        course.powerUpExtraShotPrefab = extraShot.AddComponent<PowerUpExtraShot>().gameObject;
        course.teleporterPrefab = Prefab<Teleporter>("Teleporter");
        course.teleporterPrefab.gameObject.AddComponent<BoxCollider>().isTrigger = true;

        // The coin table is built on its own so that it can take an extra-shot spawner at z 14
        // before it joins Difficulty1.
        TableGroupManager coin = Table(assets, "TableGroupCoin", typeof(HoleController), Ball.Type.Normal, Ball.Type.Coin, Ball.Type.Normal);
        Marker<PowerUpExtraShotSpawner>(coin, "PowerUpExtraShotSpawner", 0, 14);
        // Difficulty1 and Difficulty2 lower a group's probability at a rate of 0.1. The hazard
        // table in Difficulty3 has a rate of 0.
        course.tableDifficultyList = new[] {
            Difficulty(course, "Difficulty1", 0.1f, Table(assets, "TableGroupNormal", typeof(HoleController), Ball.Type.Normal, Ball.Type.Normal, Ball.Type.Normal), coin),
            Difficulty(course, "Difficulty2", 0.1f,
                Table(assets, "TableGroupBombs", typeof(HoleController), Ball.Type.Bomb, Ball.Type.Normal, Ball.Type.BombHeavy),
                Table(assets, "TableGroupGhosts", typeof(HoleController), Ball.Type.Ghost, Ball.Type.Shield, Ball.Type.Spiky),
                Table(assets, "TableGroupPortal", typeof(HoleController), Ball.Type.Portal, Ball.Type.Angry, Ball.Type.Normal)),
            Difficulty(course, "Difficulty3", 0, HazardTable()) };

        SportTables = new Dictionary<Ball.Type, GameObject>();
        // The loop runs from Soccer to Baseball inclusive, so it relies on the sports being
        // consecutive values in Ball.Type.
        for (Ball.Type sport = Ball.Type.Soccer; sport <= Ball.Type.Baseball; sport++)
        {
            // The hole class is "Hole" plus the sport with "Pin" removed plus "Controller", so
            // BowlingPin gives HoleBowlingController. Besides the table's own normal-ball spawner,
            // each sport table gets a second spawner at z 8 that must spawn the sport's ball.
            TableGroupManager table = Table(assets, sport + "Table", game.GetType("Hole" + sport.ToString().Replace("Pin", "") + "Controller"), Ball.Type.Normal);
            BallTargetSpawner spawner = Marker<BallTargetSpawner>(table, "BallTargetSpawner", 0, 8);
            spawner.ballTypeToSpawn = sport;
            spawner.mustSpawnBall = true;
            if (sport == Ball.Type.Tennis)
            {
                // Only the tennis table gets a net at z 12 and a racket at x 3, z 14. The racket
                // is turned 90 degrees about y.
                Make("TennisNet", table.transform).AddComponent<TennisNetController>().tennisNetTransform = Solid(table, "Net", 0, 0, 12).transform;
                TennisRacketController racket = Make("TennisRacket", table.transform).AddComponent<TennisRacketController>();
                racket.tennisRacketTransform = Solid(table, "Racket", 0, 3, 14).transform;
                racket.localRotation = new Vector3(0, 90, 0);
            }
            SportTables[sport] = table.gameObject;
        }
        return course;
    }

    static TableDifficulty Difficulty(Component course, string name, float decreaseRate, params TableGroupManager[] tables)
    {
        TableDifficulty difficulty = Child<TableDifficulty>(course, name);
        difficulty.tablePrefab = tables.Select(t => t.gameObject).ToArray();
        // Every table in a difficulty gets the same chunk weight of 1, and a double life comes
        // with a chance of 0.2.
        difficulty.individualChunkSpawnProbability = tables.Select(t => 1f).ToArray();
        difficulty.probabilityOfSpawningDoubleLife = 0.2f;
        difficulty.groupProbabilityDecreaseRate = decreaseRate;
        difficulty.groupMinProbability = 0.3f;
        return difficulty;
    }

    /// <summary>
    /// A TableDifficulty of one sport's event table under the special event (whose tableDifficultyList
    /// it goes in); it must be active so that its Awake runs.
    /// </summary>
    static TableDifficulty EventTableDifficulty(Component specialEvent, Ball.Type sport)
        => Difficulty(specialEvent, sport + "Tables", 0, SportTables[sport].GetComponent<TableGroupManager>());

    /// <summary>
    /// A table group 20 long: grass, the kill zone under it, two holes named "Hole", a ball spawner
    /// for each ball given, coins, walls and decorations.
    /// </summary>
    static TableGroupManager Table(Transform parent, string name, Type hole, params Ball.Type[] balls)
    {
        TableGroupManager table = Make(name, parent).AddComponent<TableGroupManager>();
        // The length of 20 matches the grass, which is 20 long and centred at z 10, so it runs
        // from z 0 to 20.
        table.tableLength = 20;
        table.ballTargetSpawnAmount = balls.Length;
        // The grass covers the table (walls at x = ±5), its top under the balls (radius 0.5, centres at y = 0).
        BoxCollider grass = Solid(table, "Grass", 0, 0, 10).GetComponent<BoxCollider>();
        grass.gameObject.AddComponent<GrassController>();
        grass.size = new Vector3(10, 1, 20);
        // The box is 1 high and moved down 1, so its top sits at y -0.5, just where the bottom of
        // a 0.5-radius ball rests.
        grass.center = Vector3.down;
        // The kill zone is a copy of the grass footprint as a trigger, pushed 3 further down.
        Solid(table, "BelowGround", 0, 0, 10, true).AddComponent<BelowGroundController>().transform.localPosition += Vector3.down * 3;
        // Two holes at x -3 and 3, both at z 18. The given hole type has to derive from
        // HoleController for the cast to hold.
        table.holeList = new[] { -3f, 3f }.Select(x => (HoleController)Solid(table, "Hole", 0, x, 18, true).AddComponent(hole)).ToArray();
        // Spawner i sits at x = 2i - n + 1 and z = 4 + 4i. Three balls give x -2, 0 and 2 at z 4,
        // 8 and 12, and one ball gives x 0 at z 4.
        for (int i = 0; i < balls.Length; i++)
            Marker<BallTargetSpawner>(table, "BallTargetSpawner", 2 * i - balls.Length + 1, 4 + 4 * i).ballTypeToSpawn = balls[i];
        Marker<CoinSpawner>(table, "CoinSpawner", -2, 6);
        Marker<CoinSpawner>(table, "CoinSpawner", 2, 14);
        Marker<ArtWallSpawner>(table, "ArtWallSpawner", -5, 10);
        Marker<ArtWallSpawner>(table, "ArtWallSpawner", 5, 10);
        Marker<ArtWallAngleSpawner>(table, "ArtWallAngleSpawner", -5, 19).angleType = ArtWall.AngleType.Angle02;
        Marker<ArtWallPocketSpawner>(table, "ArtWallPocketSpawner", 5, 19);
        Marker<DecoSpawner>(table, "DecoSpawner", -7, 4);
        return table;
    }

    /// <summary>The table with every enemy and the course's other hazards.</summary>
    static TableGroupManager HazardTable()
    {
        TableGroupManager table = Table(assets, "TableGroupHazards", typeof(HoleController), Ball.Type.Normal, Ball.Type.Normal);
        // Enemy spawners are spaced 2 apart along x, starting at -4 for the enum value 0, and all
        // sit at z 11.
        foreach (Enemy.Type enemy in Enum.GetValues(typeof(Enemy.Type)))
            Marker<EnemySpawner>(table, "EnemySpawner", -4 + 2 * (int)enemy, 11).enemyTypeToSpawn = enemy;
        Solid(table, "Bumper", 0, 0, 7).AddComponent<BumperController>();
        Solid(table, "MovingWall", 0, -3, 15).AddComponent<MovingWallController>().movingAxis = MovingWallController.axis.x;
        Solid(table, "RotatingWall", 0, 3, 15).AddComponent<RotatingWallController>();
        Solid(table, "Door", 0, 0, 16).AddComponent<DoorController>();
        Solid(table, "TrapDoor", 0, 0, 12).AddComponent<TrapDoorController>();
        Solid(table, "Crates", 0, -4, 3, true).AddComponent<CratesController>();
        Solid(table, "CrackedWall", 0, 4, 3, true).AddComponent<CrackedWallController>();
        Solid(table, "BreakableGlass", 0, 0, 9, true).AddComponent<BreakableGlassController>();
        Solid(table, "CampFire", 0, -6, 8, true).AddComponent<CampFireController>();
        Solid(table, "River", 0, 0, 1, true).AddComponent<RiverColliderController>();
        Solid(table, "Fan", 0, 6, 8, true).AddComponent<FanController>().Force = new Vector3(-5, 0, 0);
        Solid(table, "BoostPad", 0, 0, 5, true).AddComponent<BoostPadController>().Force = new Vector3(0, 0, 10);
        Solid(table, "Teleporter", 0, -6, 14, true).AddComponent<Teleporter>();
        GameObject gate = Make("SwitchGate", table.transform);
        gate.AddComponent<SwitchManager>();
        // The switch is built as a child of the gate that holds the SwitchManager.
        Solid(gate.transform, "Switch", 0, 0, 6, true).AddComponent<SwitchController>();
        return table;
    }

    /// <summary>
    /// The special table of the free gift, behind the start: capsules to shoot at in three slots.
    /// Shared, so GameManager.specialTableInstance is this one.
    /// </summary>
    static void SpecialTable()
    {
        string[] capsuleNames = { "CapsuleBlue", "CapsuleRed", "CapsuleGreen", "CapsuleGold" };
        // Capsule i gets (Capsule.Type)i, so the order of the names above must follow the order of
        // the Capsule.Type enum.
        CapsulePrefabs = capsuleNames.Select((name, i) =>
        {
            GameObject go = Rolling(name, CONSTANTS.LAYER_CAPSULE_BALL);
            go.AddComponent<CapsuleController>().capsuleType = (Capsule.Type)i;
            return go;
        }).ToArray();
        SpecialTableController table = Root<SpecialTableController>("SpecialTable");
        // The table sits 40 behind the course's origin, so it is separate from the start and the
        // tables beyond it.
        table.transform.position = new Vector3(0, 0, -40);
        Solid(table, "Grass", 0, 0, 0);
        Solid(table, "BelowGround", 0, 0, 0, true).AddComponent<BelowGroundController>().transform.localPosition += Vector3.down * 3;
        table.playerSpawnTransform = Place(table, "PlayerSpawn", 0, -6).transform;
        table.cameraMoveTransform = Place(table, "CameraMove", 0, -16, 14).transform;
        // The camera mark is 14 high and tilted 50 degrees down. Its z range runs from -20 to -12
        // along the table.
        table.cameraMoveTransform.localRotation = Quaternion.Euler(50, 0, 0);
        table.minZCamera = Place(table, "MinZCamera", 0, -20).transform;
        table.maxZCamera = Place(table, "MaxZCamera", 0, -12).transform;
        // Three capsule slots at x -3, 0 and 3, each at z 4.
        table.capsuleTransformList = new[] { -3f, 0f, 3f }.Select(x => Place(table, "CapsuleSlot", x, 4).transform).ToArray();
        table.capsulePrefabList = CapsulePrefabs;
    }
}
