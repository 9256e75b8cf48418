/*
 * Plays the game end to end through a command runner. Each test seeds saved preferences, launches
 * or starts a run, then sends touch, collision, trigger and button-press commands through Run and
 * moves time forward with Frames. It then asserts on GameManager statics, mission progress, saved
 * prefs and the on-screen texts. The helpers build on one another: Play fills mission slots before
 * launching, Shoot turns a drag length into a shot, Sink drops a ball into a hole, and Table and
 * BallWithAHat lay course pieces at chosen spots. Order matters: after a table is laid, a frame or
 * two must pass before its balls are looked up by name.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>The run: shooting, sinking, special balls, pickups, the course, game over, hats, tutorials, pause.</summary>
public class RunTests : GameTest
{
    /// <summary>A save past the tutorials with these missions in its slots, then Play on the main menu.</summary>
    void Play(params string[] missions)
    {
        // Keys run "MissionSlot0", "MissionSlot1" and so on in argument order. They are written
        // before LaunchPastTutorials, so they are already saved when the game starts.
        for (int i = 0; i < missions.Length; i++) PlayerPrefs.SetString("MissionSlot" + i, missions[i]);
        LaunchPastTutorials();
        Run("press CanvasManager.OnPressPlayButton");
        // After Play, 150 frames pass before control returns, so every test begins its first shot
        // from the same settled start of the run.
        Frames(150);
    }

    /// <summary>
    /// A drag down of that many pixels and release: 250 is full power and rolls about 50 ahead; the
    /// default stays short of the next zone's spawn trigger, so the course holds no special balls.
    /// </summary>
    void Shoot(int drag = 100, int frames = 30)
    {
        // The finger goes down at y 500 and moves straight down by drag pixels, at the same x.
        // With the default 100 it ends at y 400; with 250 it ends at y 250.
        Run("touch down 500 500");
        Run("touch move 500 " + (500 - drag));
        Run("touch up 500 " + (500 - drag));
        // frames is how long the shot rolls before the next command. Tests pass 2 to chain shots
        // quickly, or 0 to read the velocity the instant the ball is released.
        Frames(frames);
    }

    /// <summary>
    /// Makes the ball visible and records a collision with Player, so it counts as knocked by the
    /// player, then enters it into the hole's trigger. hole is a path, for example
    /// "SoccerTable(Clone)/Hole" for an event table. Five frames follow so the scoring can run.
    /// </summary>
    void Sink(string ball, string hole = "Hole")
    {
        Run("visible " + ball);
        Run("collide " + ball + " Player");
        Run("enter " + hole + " " + ball);
        Frames(5);
    }

    /// <summary>Lays one of the course's table groups (or an event table) ahead, as CourseManager does.</summary>
    static GameObject Table(string name, float z = 300)
    {
        // Searches every difficulty level's table prefabs and then the scene's sport tables for
        // the name. First throws if nothing matches.
        GameObject prefab = GameManager.instance.courseManagerInstance.tableDifficultyList.SelectMany(d => d.tablePrefab)
            .Concat(Scene.SportTables.Values).First(t => t.name == name);
        // The table sits at x 0 and the given z, unrotated. A table at the default 300 is why
        // balls are later picked out at z 308.
        return Object.Instantiate(prefab, new Vector3(0, 0, z), Quaternion.identity);
    }

    /// <summary>
    /// Reads progressAmount from the single instance that Find returns for the mission type.
    /// </summary>
    static int Progress<T>() where T : Mission => Find<T>().progressAmount;

    static int Stock(Costume.ID id) => CostumeManager.GetStockLevelForCostumeID(id);

    /// <summary>
    /// The ball starts a run at z 0, as the check on a drag too short to shoot shows.
    /// </summary>
    static float PlayerZ => GameManager.instance.playerInstance.transform.position.z;

    [Fact]
    public void DragAndReleaseShootsTheBallForAShot()
    {
        Play();
        Shoot();
        Assert.Equal(GameManager.GameState.PlayState, GameManager.CurrentState);
        // The run starts with 5 shots, so one shot leaves 4. The HUD shows the same number.
        Assert.Equal(4, GameManager.CurrentLife);
        Assert.Contains("lifeText: 4", Texts());
        Assert.True(PlayerZ > 5);
        Frames(300); // the ball stops with shots left: the shot is over
        Assert.False(GameManager.instance.playerInstance.isShooting);
        Assert.False(GameManager.instance.shootingMode);
    }

    [Fact]
    public void AShortDragOrAnEmptyShotCountDoesNotShoot()
    {
        Play();
        // A 40-pixel drag is too short to count: no shot is spent and the ball stays at z 0.
        Shoot(40);
        Assert.Equal(5, GameManager.CurrentLife);
        Assert.Equal(0, PlayerZ);
        // Five 60-pixel shots, 2 frames apart, use up all 5 shots.
        for (int i = 0; i < 5; i++) Shoot(60, 2);
        Rigidbody rb = GameManager.instance.playerInstance.GetComponent<Rigidbody>();
        // The speed is taken before a full-power drag. The final check that it did not grow shows
        // that no shot fires once CurrentLife is 0.
        float speed = rb.velocity.magnitude;
        Shoot(250, 2);
        Assert.Equal(0, GameManager.CurrentLife);
        Assert.True(rb.velocity.magnitude <= speed);
    }

    [Fact]
    public void SinkingABallScoresWithTheComboAndFiresTheDropEvents()
    {
        // The three missions fill slots 0, 1 and 2 in that order.
        Play("MissionDropBall", "MissionDropSpecificBall", "MissionDropBallGlowingHole");
        Shoot();
        Shoot();
        Sink("TargetBallNormal(Clone)");
        // The second ball goes in soon after the first, which earns the combo bonus counted in the
        // score of 3.
        Sink("TargetBallNormal(Clone)");
        Frames(40);
        Assert.Equal(3, GameManager.Score); // 1 + 1, and the combo's +1
        Assert.Equal(1, GameManager.ComboMultiplier);
        // Two shots spent and two balls sunk leave 5, so each sink here gave a shot back.
        Assert.Equal(5, GameManager.CurrentLife);
        Assert.Contains("scoreText: 3", Texts());
        Assert.Contains("messageText: COMBO", Texts());
        Assert.Equal(2, Progress<MissionDropBall>());
        Table("TableGroupBombs");
        Frames(2);
        // A bomb ball counts for the specific-ball mission. The hole is not glowing, so the
        // glowing-hole mission stays at 0.
        Sink("TargetBallBomb(Clone)");
        Assert.Equal(1, Progress<MissionDropSpecificBall>());
        Assert.Equal(0, Progress<MissionDropBallGlowingHole>());
    }

    [Fact]
    public void ABallHitByABombCountsForTheBombMission()
    {
        Play("MissionDropBallUsingBomb");
        Shoot();
        GameManager.ExtraPercentageBombRange = 1; // a range upgrade: twice as far
        Table("TableGroupBombs");
        Frames(2);
        Transform heavy = Object.FindObjectsOfType<TargetBallBomb>().First(b => b.ballType == Ball.Type.BombHeavy).transform;
        // On a table laid at 300, the ball at z 308 sits beside the bombs. It is renamed so that
        // later commands can reach it by name.
        TargetBall near = Object.FindObjectsOfType<TargetBall>().First(b => b.transform.position == new Vector3(0, 0, 308));
        near.name = "NearBomb";
        // A plain ball sunk with no bomb involved leaves the bomb mission at 0.
        Sink("TargetBallNormal(Clone)");
        Assert.Equal(0, Progress<MissionDropBallUsingBomb>());
        Run("visible NearBomb");
        Run("visible TargetBallBombHeavy(Clone)");
        Run("visible TargetBallBomb(Clone)");
        // The player's touch sets the bomb off. Its blast range then decides which balls move.
        Run("collide TargetBallBomb(Clone) Player");
        Frames(120); // it blinks, then blows up and throws the ball beside it
        Assert.NotEqual(308, near.transform.position.z);
        Assert.NotEqual(312, heavy.position.z); // 9 away: only within the upgraded range
        // Only after the blast throws it does this ball count for the bomb mission.
        Sink("NearBomb");
        Assert.Equal(1, Progress<MissionDropBallUsingBomb>());
    }

    [Fact]
    public void ACoinBallPaysAndADoubleLifeHoleGivesTwoShotsOnce()
    {
        Play("MissionDropBallGlowingHole");
        Shoot();
        Shoot();
        Shoot();
        GameManager.CoinBallExtraCoin = 2; // a hat's "Coin balls pay 2 more"
        Table("TableGroupCoin");
        Frames(2);
        // The coin ball at z 308 on the table at 300 is renamed so that Sink can reach it.
        Object.FindObjectsOfType<TargetBallCoin>().First(b => b.transform.position.z == 308).name = "CoinBall";
        Sink("CoinBall");
        // The 5 coins include the 2 extra set just above.
        Assert.Equal(5, GameManager.Coin);
        Assert.Contains("coinText: 5", Texts());
        // Three shots take the count from 5 to 2. Sinking the coin ball gave one back, which
        // leaves 3.
        Assert.Equal(3, GameManager.CurrentLife);
        Host.Named("Hole").GetComponent<HoleController>().SpawnDoubleLife();
        Sink("TargetBallNormal(Clone)");
        // The double-life hole adds two shots, 3 to 5, where a plain sink adds one.
        Assert.Equal(5, GameManager.CurrentLife);
        // The flag is cleared by the sink, so the hole pays double only once.
        Assert.False(Host.Named("Hole").GetComponent<HoleController>().isDoubleLife);
        // Sinking into the double-life hole counts as a glowing hole for the mission.
        Assert.Equal(1, Progress<MissionDropBallGlowingHole>());
    }

    [Fact]
    public void ABallAlreadyCountedScoresNothingMore()
    {
        Play();
        Shoot();
        // The object is taken before sinking, so its collider can be sent to the hole again
        // afterwards.
        GameObject ball = Host.Named("TargetBallNormal(Clone)");
        Sink("TargetBallNormal(Clone)");
        // This sends a second trigger message straight to the hole with the same ball. A score
        // still at 1 shows that a ball already counted is ignored.
        PlayerLoop.SendMessageTo(Host.Named("Hole"), "OnTriggerEnter", ball.GetComponent<Collider>());
        Frames(5);
        Assert.Equal(1, GameManager.Score);
    }

    [Fact]
    public void SpecialBallsPlayTheirPart()
    {
        Play("MissionTriggerBomb");
        Shoot();
        Table("TableGroupBombs");
        Table("TableGroupGhosts");
        // The portal table is laid at z 400, further on, so it does not overlap the tables at 300.
        Table("TableGroupPortal", 400);
        Frames(2);
        Transform portal = Find<TargetBallPortal>().transform;
        float portalZ = portal.position.z;
        GameObject bomb = Host.Named("TargetBallBomb(Clone)"), ghost = Host.Named("TargetBallGhost(Clone)"), normal = Host.Named("TargetBallNormal(Clone)");
        TargetBallShield shield = Find<TargetBallShield>();
        TargetBallSpiky spiky = Find<TargetBallSpiky>();
        // All six special balls are made visible before they are touched, in the same way Sink
        // does it.
        foreach (string ball in new[] { "Bomb", "Ghost", "Shield", "Angry", "Normal", "Portal" }) Run("visible TargetBall" + ball + "(Clone)");
        Run("collide TargetBallBomb(Clone) Player");
        Run("collide TargetBallGhost(Clone) Player");
        // The angry ball hitting the plain ball is what knocks the plain ball out.
        Run("collide TargetBallAngry(Clone) TargetBallNormal(Clone)");
        Frames(90);
        Assert.Equal(1, Progress<MissionTriggerBomb>());
        Assert.False(bomb.activeSelf); // blinked, then blew up
        Assert.False(ghost.activeSelf); // faded once it stopped
        Assert.False(normal.activeSelf); // the angry ball knocked it out
        Assert.True(shield.shieldOn);
        Assert.InRange(portal.position.z - portalZ, 2, 6); // hopped ahead onto the grass
        // The spiky ball's body is fully frozen once the ball is on the course.
        Assert.Equal(RigidbodyConstraints.FreezeAll, spiky.GetComponent<Rigidbody>().constraints);
        Frames(95); // the portal is in its next hop
        // Sending OnBecameInvisible mid-hop takes the portal out of view.
        PlayerLoop.SendMessageTo(portal.gameObject, "OnBecameInvisible");
        Frames(15); // the angry ball slept, and spins again
        Transform angry = Find<TargetBallAngry>().transform;
        float turn = angry.eulerAngles.y;
        Frames(15);
        // Adding 360 and taking the remainder keeps the change positive across the wrap at 0
        // degrees. A range of 50 to 70 allows for about 60 degrees in 15 frames.
        Assert.InRange((angry.eulerAngles.y - turn + 360) % 360, 50, 70); // one turn in 1.5 s
        portalZ = portal.position.z;
        Frames(120); // out of view it hops no more, and it came back from its hop whole
        Assert.Equal(portalZ, portal.position.z);
        Assert.Equal(Vector3.one, portal.localScale);
    }

    [Fact]
    public void SportsBallsOnEventTablesCountForTheEvent()
    {
        Play();
        Shoot();
        Table("SoccerTable");
        Table("GolfTable");
        Frames(2);
        // Progress is read before sinking, so the check is on the step of +1, not on a fixed
        // total.
        int progress = Find<SpecialEventController>().progressAmount;
        Sink("TargetBallSoccer(Clone)", "SoccerTable(Clone)/Hole");
        Assert.Equal(progress + 1, Find<SpecialEventController>().progressAmount);
        Sink("TargetBallGolf(Clone)", "GolfTable(Clone)/Hole");
        // Sinking the golf ball through the golf table's hole shows the hole-in-one message.
        Assert.Contains("HOLE IN ONE!!!", Texts());
    }

    [Fact]
    public void CoinsAndGemsOnTheCourseArePickedUp()
    {
        Play("MissionCollectCoin", "MissionCollectGem");
        Shoot();
        // The gem comes from the pool, is placed 10 ahead and is switched on, since the course
        // around the start holds a coin but not a gem.
        GameObject gem = GameManager.instance.poolingManagerInstance.GetPooledPickup(Pickup.Type.Gem);
        gem.transform.position = new Vector3(0, 0, 10);
        gem.SetActive(true);
        Run("visible Coin(Clone)");
        Run("enter Coin(Clone) Player");
        Run("enter Gem(Clone) Player");
        Frames(30);
        Assert.Equal(1, GameManager.Coin);
        Assert.Equal(1, GameManager.Gem);
        Assert.Contains("coinText: 1", Texts());
        Assert.Contains("gemText: 1", Texts());
        Assert.Equal(1, Progress<MissionCollectCoin>());
        Assert.Equal(1, Progress<MissionCollectGem>());
        // The coin total is also saved under "CoinCollected".
        Assert.Equal(1, ObscuredPrefs.GetInt("CoinCollected", 0));
    }

    [Fact]
    public void PassingSpawnTriggersBuildsZonesAndChangesTheWeather()
    {
        Play();
        CourseManager course = GameManager.instance.courseManagerInstance;
        // From the second zone on, the first level and the event's tables are down to nothing,
        // though most draws go to the event's tables.
        course.probabilityOfSpawningSpecialEventsTable = 0.9f;
        foreach (TableDifficulty level in course.specialEventTableDifficultyList.Append(course.tableDifficultyList[0]))
        {
            level.groupProbabilityDecreaseRate = 1;
            level.groupMinProbability = 0;
        }
        // A snapshot of the tables present now, so that those laid during the long shot can be
        // told apart.
        TableGroupManager[] tables = Object.FindObjectsOfType<TableGroupManager>();
        // A full-power shot that rolls for 240 frames passes the spawn triggers ahead.
        Shoot(250, 240);
        TableGroupManager[] added = Object.FindObjectsOfType<TableGroupManager>().Except(tables).ToArray();
        Assert.True(added.Length >= 3);
        string[] first = course.tableDifficultyList[0].tablePrefab.Select(t => t.name + "(Clone)").ToArray();
        // With the first level's chance and the event tables' chance already at 0, no table from
        // either set can appear, despite the 0.9 chance of an event draw.
        Assert.DoesNotContain(added, t => first.Contains(t.name) || t.name == "SoccerTable(Clone)");
        Assert.Contains("zoneText: Zone 2", Texts());
        Shoot(250, 240);
        // Two full-power shots go past 90, at about 50 each, which reaches the rainy part of the
        // course.
        Assert.True(GameManager.Distance > 90);
        Assert.True(GameManager.instance.cameraInstance.rainFX.isPlaying);
    }

    [Fact]
    public void HazardsRunWhenThePlayerReachesThem()
    {
        Play();
        GameObject hazards = Table("TableGroupHazards");
        Frames(2);
        Run("collide Bumper Player"); // the ball at rest is not sped up
        Frames(2);
        Assert.Equal(Vector3.zero, GameManager.instance.playerInstance.GetComponent<Rigidbody>().velocity);
        Run("enter Fan Coin(Clone)"); // a collider without a body: nothing to push
        Shoot();
        Run("collide Bumper Player");
        Frames(2);
        // A bumper hit by a moving ball kicks it to at least 24.
        Assert.True(GameManager.instance.playerInstance.GetComponent<Rigidbody>().velocity.magnitude >= 24);
        Transform laser = hazards.GetComponentInChildren<EnemyLaserChildrenController>().transform;
        Run("enter LaserTrigger Player");
        Run("enter Switch Player");
        Run("enter Crates Player");
        Run("enter River Player");
        // Entering the river spawns a splash at once, with no frames in between.
        Assert.NotNull(GameObject.Find("WaterSplashParticle(Clone)"));
        Frames(200);
        // After 200 frames the laser has grown from zero scale, the left door has slid to x -10
        // and the crates are gone.
        Assert.NotEqual(Vector3.zero, laser.localScale);
        Assert.Equal(-10, hazards.GetComponentInChildren<SwitchManager>().doorLeft.position.x);
        Assert.Null(GameObject.Find("Crates"));
        // Falling into a hole and below the ground ends the run. Turning down the continue then
        // reads GAME OVER, not OUT OF SHOTS.
        Run("enter Hole Player");
        Run("enter BelowGround Player");
        Frames(60);
        Run("press ContinueMenuController.OnPressRejectButton");
        Frames(60);
        Assert.Contains("gameOverText: GAME OVER", Texts());
    }

    void OutOfShots()
    {
        // Five quick shots spend every shot. The 600 frames let the ball come to rest so the run
        // can end.
        for (int i = 0; i < 5; i++) Shoot(60, 2);
        Frames(600);
        Assert.Equal(GameManager.GameState.GameOverState, GameManager.CurrentState);
    }

    [Fact]
    public void OutOfShotsOffersAContinueThatAnAdPays()
    {
        Play();
        OutOfShots();
        // The continue offers 3 shots, and paying for it with gems costs 10.
        Assert.Contains("subtitleText: 3 SHOTS", Texts());
        Assert.Contains("continueCostText: 10", Texts());
        Run("press ContinueMenuController.OnPressWatchAdsToContinue");
        Frames(60);
        Assert.Equal(GameManager.GameState.ContinueSuccessState, GameManager.CurrentState);
        // A tap on the table puts the ball back where it points, with the continue's three shots.
        Run("touch down 175 667");
        Run("touch up 175 667");
        Assert.Equal(GameManager.GameState.PlayState, GameManager.CurrentState);
        Assert.Equal(3, GameManager.CurrentLife);
        // The tap at screen x 175 puts the ball at world x -2, checked to 3 decimal places.
        Assert.Equal(-2, GameManager.instance.playerInstance.transform.position.x, 3);
        float z = PlayerZ;
        Shoot();
        Assert.Equal(2, GameManager.CurrentLife);
        Assert.True(PlayerZ > z + 2);
    }

    [Fact]
    public void GemsOrABoughtFreeContinuePayForAContinue()
    {
        Play();
        OutOfShots();
        Run("press ContinueMenuController.OnPressPayCoinToContinue");
        // With no gems the pay button only shows feedback, and the run stays in GameOverState.
        Assert.Contains("feedbackText: Not enough gems", Texts());
        Assert.Equal(GameManager.GameState.GameOverState, GameManager.CurrentState);
        ObscuredPrefs.SetInt("GemCollected", 15);
        // Play launches again from the saved prefs, so the 15 gems just set apply to this run.
        Play();
        OutOfShots();
        Run("press ContinueMenuController.OnPressPayCoinToContinue");
        // 15 gems minus the continue's cost of 10 leaves 5.
        Assert.Equal(5, GameManager.Gem);
        Assert.Equal(GameManager.GameState.ContinueSuccessState, GameManager.CurrentState);
        ObscuredPrefs.SetBool("HasPurchasedFreeContinue", true);
        Play();
        OutOfShots();
        // Once a free continue is owned, the third continue button is shown.
        Assert.True(Find<ContinueMenuController>().continueButtonList[2].activeSelf);
        Run("press ContinueMenuController.OnPressFreeToContinue");
        Assert.Equal(GameManager.GameState.ContinueSuccessState, GameManager.CurrentState);
    }

    [Fact]
    public void TurningDownTheContinueShowsTheResultAndRestartStartsOver()
    {
        Play();
        Shoot();
        Sink("TargetBallNormal(Clone)");
        OutOfShots();
        Run("press ContinueMenuController.OnPressRejectButton");
        Frames(60);
        Assert.Contains("gameOverText: OUT OF SHOTS", Texts());
        // The sunk ball's score of 1 is saved as the best score.
        Assert.Equal(1, ObscuredPrefs.GetInt("BestScore", 0));
        Run("press ResultMenuController.OnPressRestartButton");
        Frames(120);
        // Restart leads to the exterior shop, with the score back at 0 and the best of 1 shown.
        Assert.Equal(GameManager.GameState.ExteriorShopState, GameManager.CurrentState);
        Assert.Equal(0, GameManager.Score);
        Assert.Contains("Best: 1", Texts());
    }

    [Fact]
    public void TheResultScreenShowsTheShopsNextStepElseATip()
    {
        Play();
        OutOfShots();
        Run("press ContinueMenuController.OnPressRejectButton");
        Frames(60);
        // With nothing in stock, the result screen shows a tip.
        Assert.Contains("tipText: ", Texts());
        // One Costume01 in stock gives the shop a next step, which replaces the tip on the next
        // result screen.
        CostumeManager.IncreaseCostumeStock(CostumeManager.GetCostumeInfo(Costume.ID.Costume01));
        Run("press ResultMenuController.OnPressRestartButton");
        Frames(120);
        Run("press CanvasManager.OnPressPlayButton");
        Frames(150);
        OutOfShots();
        Run("press ContinueMenuController.OnPressRejectButton");
        Frames(60);
        string texts = Texts();
        Assert.Contains("readyToOpenText: Floor 1 is ready for business!", texts);
        Assert.DoesNotContain("tipText: ", texts);
    }

    [Fact]
    public void RunsBeforeTheFirstHatOfferNoContinue()
    {
        // Only these two tutorial flags are set, so the save is past the tutorials but has found
        // no hat yet.
        PlayerPrefsX.SetBool("TapToStopBall", true);
        PlayerPrefsX.SetBool("GameplayObjective", true);
        Launch();
        OutOfShots();
        // Running out of shots goes straight to OUT OF SHOTS, with no continue menu pressed.
        Assert.Contains("gameOverText: OUT OF SHOTS", Texts());
    }

    /// <summary>
    /// A ball on a table laid at z that rolls a hat, as the course's spawners do on a lucky roll;
    /// named after z here so that the commands reach it.
    /// </summary>
    static TargetBall BallWithAHat(float z)
    {
        // The spawner's position is where its ball appears. The table is laid at z and the spawner
        // sits inside it.
        Vector3 spot = Table("TableGroupNormal", z).GetComponentInChildren<BallTargetSpawner>().transform.position;
        // One step lets the spawner place its ball before the search.
        PlayerLoop.Step();
        // The ball is picked by standing exactly on the spawner's spot.
        TargetBall ball = Object.FindObjectsOfType<TargetBall>().First(b => b.transform.position == spot);
        ball.SpawnCostume();
        ball.name = "HatBall" + z;
        return ball;
    }

    [Fact]
    public void HatsWonInARunGoIntoStockAndANewHatShowsItsUnlockPage()
    {
        PlayerPrefsX.SetBool("TapToStopBall", true);
        PlayerPrefsX.SetBool("GameplayObjective", true);
        Launch();
        Shoot();
        TargetBall ball = BallWithAHat(300);
        Costume.ID hat = ball.costumeInfo.costumeID;
        Sink(ball.name);
        // The first hat sunk adds 1 to stock, unlocks it and pauses on its unlock page.
        Assert.Equal(1, Stock(hat));
        Assert.True(CostumeManager.IsCostumeUnlocked(hat));
        Assert.Equal(GameManager.GameState.PauseState, GameManager.CurrentState);
        Assert.Contains("nameText: " + CostumeManager.GetCostumeName(hat), Texts());
        Run("press UnlockPageController.OnPressPlayButton");
        Frames(30);
        Assert.Equal(GameManager.GameState.PlayState, GameManager.CurrentState);
        // Play on the unlock page also equips the new hat.
        Assert.Equal(hat, CostumeManager.GetMainCostumeID());
        ball = BallWithAHat(400);
        Costume.ID[] hats = { hat, ball.costumeInfo.costumeID };
        Sink(ball.name);
        // The same hat again only adds to its stock; another new one would open its own page.
        Assert.Equal(2, hats.Distinct().Sum(Stock));
        // Each distinct hat here is new, so the new-hat count equals the number of distinct hats.
        Assert.Equal(hats.Distinct().Count(), GameManager.NumberOfNewCostume);
        Launch();
        // Stock is still 2 after a relaunch, so it is saved.
        Assert.Equal(2, hats.Distinct().Sum(Stock));
    }

    [Fact]
    public void TheEquippedHatsAbilitiesApplyWhenARunStarts()
    {
        LaunchPastTutorials();
        // Costume01 is equipped before Play, and its abilities give the run 6 shots.
        CostumeManager.SetMainCostume(Costume.ID.Costume01);
        Play();
        Assert.Equal(6, GameManager.CurrentLife);
        GameManager.ExtraMaxShotPower = 0.2f; // as a hat with "Shots 20% stronger" sets it
        Shoot(250, 0);
        // Full power gives 50; with 0.2 extra it gives 50 × 1.2 = 60, checked to whole units.
        Assert.Equal(60, GameManager.instance.playerInstance.GetComponent<Rigidbody>().velocity.magnitude, 0); // 50 at full power
        Assert.Contains("maxLifeText: /6", Texts());
    }

    [Fact]
    public void FirstTimeTutorialsAdvanceAndAreRemembered()
    {
        // A fresh save with no prefs. 240 frames let the first tutorial appear.
        Frames(240);
        Run("press TutorialStopTheBallController.OnPressNextButton");
        Run("press TutorialStopTheBallController.OnPressOKButton");
        Frames(10);
        Assert.Equal(Tutorial.State.GameplayObjective, Find<FirstTimeFlowManager>().tutorialState);
        Launch();
        // After relaunch, the game waits in ReadyToPlayState and no longer shows the drag hint.
        Assert.Equal(GameManager.GameState.ReadyToPlayState, GameManager.CurrentState);
        Assert.DoesNotContain("Drag and release", Texts());
        Shoot();
        // A hat ball at z 30 lies within reach of a full-power shot, after which the objective
        // tutorial appears.
        BallWithAHat(30);
        Shoot(250, 360);
        Assert.Contains("Knock the balls with hats into the holes", Texts());
        Run("press TutorialGameObjectiveController.OnPressOKButton");
        Frames(10);
        Assert.Equal(Tutorial.State.HaveNotFoundAHat, Find<FirstTimeFlowManager>().tutorialState);
        // Unlocking a hat moves the save on to the found-hat tutorial, shown at the next launch.
        CostumeManager.UnlockCostumeWithID(Costume.ID.Costume01);
        Launch();
        Frames(120);
        Assert.Contains("You found a hat! Sell it in your shop", Texts());
        Run("press TutorialFoundHatController.OnPressShopButton");
        Frames(120);
        // A hat added through the ad gives the shop something to open with.
        Run("press ShopMenuController.OnPressAdAddhat");
        Frames(2);
        Run("press ShopMenuController.OnPressOpenShopButton");
        Frames(60);
        Assert.Equal(Tutorial.State.UpgradeHatsTutorial, Find<FirstTimeFlowManager>().tutorialState);
        // The glowing hat opens its panel, where the tutorial brings in the equip button.
        Run("press TutorialShopController.OnPressOkNotificationMessageButton");
        Frames(60);
        Run("press CostumeContentController.OnPressImageButton");
        Frames(120);
        // The equip button's holder is at full scale, so the tutorial has brought it in.
        Assert.Equal(Vector3.one, Find<UpgradeCostumeController>().equipButtonHolderTransform.localScale);
        Run("press UpgradeCostumeController.OnPressEquipButton");
        Assert.Equal(Costume.ID.Costume01, CostumeManager.GetMainCostumeID());
        Run("press UpgradeCostumeController.OnPressBackButton");
        Assert.Equal(Tutorial.State.MetaFlowTutorial, Find<FirstTimeFlowManager>().tutorialState);
        Launch();
        Frames(30);
        Run("press TutorialMetaFlowController.OnPressLetsGoButton");
        Launch();
        // The flow is finished only after Let's Go and another launch.
        Assert.Equal(Tutorial.State.Completed, Find<FirstTimeFlowManager>().tutorialState);
    }

    [Fact]
    public void PauseStopsTheRunUntilResumedAndItsSettingsAreRemembered()
    {
        Play();
        Shoot();
        Run("press CanvasManager.OnPressPauseButton");
        // Pause sets the time scale to 0, so the ball holds its z through the frames that follow.
        Assert.Equal(0, Time.timeScale);
        float z = PlayerZ;
        Frames(30);
        Assert.Equal(z, PlayerZ);
        Run("press PauseMenuController.OnPressSFXOnButton");
        Run("press PauseMenuController.OnPressMusicOnButton");
        // This handler takes an argument, passed here as False.
        Run("press PauseMenuController.OnPressVibrateButton False");
        Run("press PauseMenuController.OnPressAimButton");
        Run("press PauseMenuController.OnPressResumeGame");
        Assert.Equal(GameManager.GameState.PlayState, GameManager.CurrentState);
        // With aim off, the aim marker is hidden as soon as the run resumes.
        Assert.False(GameManager.instance.playerInstance.aimBallTransform.gameObject.activeSelf);
        Launch();
        // All four settings are still off after a relaunch, so the pause menu saved them.
        Assert.False(SoundManager.IsSFXOn || SoundManager.IsMusicOn || GameSingleton.IsVibrateOn || GameSingleton.IsAimeOn);
        Run("press CanvasManager.OnPressSettingButton");
        // The main menu's settings can switch music back on, and that setting is saved too.
        Run("press SettingManager.OnPressMusicButton True");
        Launch();
        Assert.True(SoundManager.IsMusicOn);
        Play();
        Shoot();
        Run("press CanvasManager.OnPressPauseButton");
        // The shop button on the pause menu leads to the interior shop.
        Run("press PauseMenuController.OnPressShopButton");
        Frames(120);
        Assert.Equal(GameManager.GameState.InteriorShopState, GameManager.CurrentState);
    }
}
