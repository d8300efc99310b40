using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The stand-in's scene is shared state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job of the game, then the rules they rest on, on the example's scenes.</summary>
public class JobTests
{
    readonly Player player;

    public JobTests()
    {
        PlayerPrefs.DeleteAll();
        Scenes.Register();
        SceneManager.LoadScene("GameScene");
        player = Scenes.Get<Player>("Player");
        // One frame runs every Start, so Game has placed the player before any test begins.
        Scenes.Play(0.1f);
    }

    static GameObject Find(string name) => GameObject.Find(name);
    void Touch(string name, string message = "OnTriggerEnter2D") => Scenes.Meet(message, Find(name), player.gameObject);
    void PressW() { Input.Press("W"); Scenes.Play(0.1f); }
    void Move(float x, float y, float seconds) { player.transform.position = new Vector3(x, y, 0); Scenes.Play(seconds); }
    static Enemy[] Enemies() => UnityEngine.Object.FindObjectsOfType<Enemy>();

    static StartScreenController StartScreen(int cameFromLevel)
    {
        // Set before loading so the start screen's scripts see it when they wake and start.
        PlayerPrefs.SetInt("CameFromLVL", cameFromLevel);
        SceneManager.LoadScene("StartScreenScene");
        return Scenes.Get<StartScreenController>("StartScreen");
    }

    /// <summary>
    /// Flags in the order start menu, level select, credits, title.
    /// </summary>
    static bool[] Shown(StartScreenController s) =>
        new Component[] { s.startMenu, s.levelSelectMenu, s.credits, s.title.transform }.Select(c => c.gameObject.activeSelf).ToArray();

    [Fact]
    public void StartScreenPlaysTheIntroOnFirstLaunchAndLevelSelectOnReturn()
    {
        var start = StartScreen(0);
        Assert.Equal(new[] { false, false, false, true }, Shown(start));
        Assert.Equal(new Vector2(0, 9), (Vector2)start.title.transform.position);
        Scenes.Play(3.4f);
        Assert.False(start.startMenu.gameObject.activeSelf);
        // The start menu appears on the 35th frame, 3.5 s in, and not before.
        Scenes.Play(0.1f);
        Assert.True(start.startMenu.gameObject.activeSelf);
        Assert.Equal(new[] { false, true, false, false }, Shown(StartScreen(1)));
    }

    [Fact]
    public void MenuButtonsSwitchCanvases()
    {
        var start = StartScreen(0);
        start.OnCreditsButton();
        Assert.Equal(new[] { false, false, true, false }, Shown(start));
        start.OnBackButton();
        Assert.Equal(new[] { true, false, false, true }, Shown(start));
        start.OnPlayButton();
        Assert.Equal(new[] { false, true, false, false }, Shown(start));
    }

    [Fact]
    public void LevelButtonLoadsGameSceneAtThatLevelsSpawn()
    {
        // The third level button stores the zero-based 2, and the player lands on Level3Spawn at
        // (200, 1).
        StartScreen(0).OnLVL3Button();
        Scenes.Play(0.1f);
        Assert.Equal(2, PlayerPrefs.GetInt("ChosenLVL"));
        Assert.Equal(Find("Level3Spawn").transform.position, Find("Player").transform.position);
        Assert.True(Scenes.Get<Game>("Game").isInitialized);
    }

    [Fact]
    public void QuitClearsPrefsAndQuits()
    {
        StartScreen(1).OnQuitButton();
        Assert.Equal(0, PlayerPrefs.GetInt("CameFromLVL"));
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void DoorLocksThePlayerAndMovesItAfterTheTransition()
    {
        // The same list object keeps filling, so later asserts see triggers added after this line.
        var transition = Scenes.Get<Animator>("SceneController").triggers;
        Touch("Door");
        PressW();
        Assert.True(player.enteringDoor);
        Assert.Equal(new[] { "EnterDoor" }, player.GetComponent<Animator>().triggers);
        var before = player.transform.position;
        // Held while the position is locked, so the unchanged position below shows the lock.
        Input.Press("Horizontal", 1);
        Scenes.Play(0.2f);
        Assert.Empty(transition);
        // The transition trigger comes on the third frame after W, the teleport on the eighth.
        Scenes.Play(0.1f);
        Assert.Equal(new[] { "RoomTransition" }, transition);
        Scenes.Play(0.4f);
        Assert.Equal(before, player.transform.position);
        Scenes.Play(0.1f);
        Assert.Equal(new Vector3(50, 2, 0), player.transform.position);
        Assert.Equal(1, Scenes.Get<Game>("Game").roomIndex);
        Assert.False(player.enteringDoor);
        Input.Press("Horizontal", 1);
        Scenes.Play(0.1f);
        Assert.True(player.transform.position.x > 50);
    }

    [Fact]
    public void DoorIgnoresWAfterLeavingAndWhileEntering()
    {
        Touch("Door");
        // Leaving before W is pressed means W no longer counts.
        Touch("Door", "OnTriggerExit2D");
        PressW();
        Assert.False(player.enteringDoor);
        Touch("Door");
        PressW();
        Scenes.Play(0.1f);
        // A second W while entering changes nothing: each Animator keeps a single trigger.
        PressW();
        Scenes.Play(1f);
        Assert.Single(player.GetComponent<Animator>().triggers);
        Assert.Single(Scenes.Get<Animator>("SceneController").triggers);
    }

    [Fact]
    public void GoalDoorReturnsToLevelSelectAfterTheAnimations()
    {
        var animations = player.GetComponent<Animator>().triggers;
        Touch("Goal");
        PressW();
        Assert.Equal(new[] { "LevelFinished" }, animations);
        PressW();
        // Second W ignored: by 2.0 s only LevelFinished is recorded, then EnterDoor at 2.1 s, and
        // the scene changes between 2.3 s and 2.4 s.
        Scenes.Play(1.8f);
        Assert.Single(animations);
        Scenes.Play(0.1f);
        Assert.Equal("EnterDoor", animations[1]);
        Scenes.Play(0.2f);
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        Scenes.Play(0.1f);
        Assert.Equal(1, PlayerPrefs.GetInt("CameFromLVL"));
        Assert.True(Scenes.Get<StartScreenController>("StartScreen").levelSelectMenu.gameObject.activeSelf);
    }

    [Fact]
    public void RoomEnteredByThePlayerBecomesCurrent()
    {
        Touch("Room2");
        Scenes.Meet("OnTriggerEnter2D", Find("Room1"), Find("Ground"));
        Assert.Equal(Find("Room2"), Scenes.Get<Map>("Map").currentRoom.gameObject);
    }

    [Fact]
    public void SpawnerKeepsOneEnemyWhileThePlayerIsNear()
    {
        // x 14 lies 6 from the spawner at x 20, inside radius 8; x 0 lies 20 away, outside it.
        Move(14, 0, 0.2f);
        var enemy = Assert.Single(Enemies());
        Assert.Equal(Find("EnemySpawner").transform, enemy.transform.parent);
        Assert.True(enemy.GetComponent<Rigidbody2D>().velocity.x < 0);
        Assert.Equal(Scenes.Get<Game>("Game"), enemy.gameScrpt);
        Move(0, 0, 0.1f);
        Assert.Empty(Enemies());
        Move(14, 0, 0.1f);
        Assert.Single(Enemies());
    }

    [Fact]
    public void SpawnerSpawnsAgainAfterItsEnemyWasKilled()
    {
        Move(14, 0, 0.1f);
        // Health 2 minus 2 is 0, so the enemy is destroyed right away.
        Enemies()[0].DamageEnemy(2);
        Scenes.Play(0.1f);
        Assert.Empty(Enemies());
        Move(0, 0, 0.1f);
        Move(14, 0, 0.1f);
        Assert.Single(Enemies());
    }

    [Fact]
    public void PlayerMovesAndFiresTheWayItFaces()
    {
        Input.Press("Horizontal", -1);
        Scenes.Play(0.1f);
        // Precision 3 absorbs float error in -5 × 0.1.
        Assert.Equal(-0.5f, player.transform.position.x, 3);
        Input.Press("Fire1");
        Scenes.Play(0.1f);
        var shot = Find("Shot(Clone)");
        Assert.Equal(player.transform.position, shot.transform.position);
        Assert.Equal(180, shot.transform.rotation.eulerAngles.y);
        Scenes.Play(0.1f);
        Assert.Equal(-10, shot.GetComponent<Rigidbody2D>().velocity.x);
        // With the 0.2 s already played, the shot still exists at 1.9 s after firing and is gone
        // by 2.1 s, around its 2 s lifetime.
        Scenes.Play(1.8f);
        Assert.NotNull(Find("Shot(Clone)"));
        Scenes.Play(0.2f);
        Assert.Null(Find("Shot(Clone)"));
        Input.Press("Fire1");
        Scenes.Play(0.1f);
        Scenes.Meet("OnTriggerEnter2D", Find("Shot(Clone)"), Find("Ground"));
        Assert.Null(Find("Shot(Clone)"));
    }

    [Fact]
    public void EnemyExplodesAtZeroHealth()
    {
        Move(14, 0, 0.2f);
        var enemy = Enemies()[0];
        Input.Press("Fire1");
        Scenes.Play(0.1f);
        Scenes.Meet("OnTriggerEnter2D", Find("Shot(Clone)"), enemy.gameObject);
        Assert.Equal(1, enemy.health);
        var at = enemy.transform.position;
        enemy.DamageEnemy(1);
        // Compared with the overloaded ==, which treats a destroyed object as null; Assert.Null
        // tests only the reference, which is still set.
        Assert.True(enemy == null);
        var explosion = Find("Explosion(Clone)");
        Assert.Equal(at, explosion.transform.position);
        explosion.SendMessage("End");
        Assert.Null(Find("Explosion(Clone)"));
    }

    [Fact]
    public void HealthPotionIsCollectedByThePlayerOnly()
    {
        Scenes.Meet("OnTriggerEnter2D", Find("HealthPotion"), Find("Ground"));
        Assert.Equal(0, player.potionCounter);
        Touch("HealthPotion");
        Assert.Equal(1, player.potionCounter);
        Assert.Null(Find("HealthPotion"));
    }

    [Fact]
    public void PotatoShieldsFromSpikesFor15Seconds()
    {
        Touch("InvincibilityPotato");
        Assert.Null(Find("InvincibilityPotato"));
        Touch("SpikeBed");
        // The spike touch above did no harm; invincibility still holds at 14.9 s and has ended by
        // 15.1 s, so the second touch takes 6 to 5.
        Scenes.Play(14.9f);
        Assert.True(player.isInvincible);
        Scenes.Play(0.2f);
        Touch("SpikeBed");
        Assert.Equal(5, player.health);
    }

    [Fact]
    public void SpikeBedPlacesSpikesAndHurtsThePlayer()
    {
        var col = Find("SpikeBed").GetComponent<CapsuleCollider2D>();
        // FindObjectsOfType only sees active objects, so the inactive spike prefab is not among
        // the five.
        Assert.Equal(new float[] { 30, 31, 32, 33, 34 }, UnityEngine.Object.FindObjectsOfType<SpikeHazard>().Select(s => s.transform.position.x));
        Assert.Equal(new Vector2(5, 1), col.size);
        Assert.Equal(new Vector2(2, 0), col.offset);
        Touch("SpikeBed");
        Assert.Equal(5, player.health);
    }

    [Fact]
    public void DeathZoneKillsEvenAnInvinciblePlayer()
    {
        Touch("InvincibilityPotato");
        // Health 6 reaches 0 although the potato was taken just before.
        Touch("DeathZone", "OnCollisionEnter2D");
        Assert.Equal(0, player.health);
        Assert.Equal(playerState.dead, player.state);
    }

    [Fact]
    public void MovingPlatformLoopsItsPointsAndCarriesThePlayer()
    {
        var platform = Find("MovingPlatform").transform;
        Assert.Equal(new Vector2(40.2f, 3), (Vector2)platform.position);
        player.transform.position = platform.position + new Vector3(0, 0.75f, 0);
        Touch("MovingPlatform", "OnCollisionEnter2D");
        Scenes.Play(2f);
        // From 40.2 at speed 2, nineteen frames of 0.2 reach 44, and the twentieth turns back to
        // 43.8.
        Assert.Equal(43.8f, platform.position.x, 3);
        Assert.Equal(platform.position.x, player.transform.position.x, 3);
        Move(0, 0, 0);
        Touch("MovingPlatform", "OnCollisionExit2D");
        Scenes.Play(1f);
        Assert.Equal(new Vector3(0, 0, 0), player.transform.position);
    }

    [Fact]
    public void PassThroughPlatformDropsThePlayerStandingOnItFor1Second()
    {
        var col = Find("PassThroughPlatform").GetComponent<Collider2D>();
        Input.Press("Vertical", -1);
        Scenes.Play(0.1f);
        Assert.True(col.enabled);
        Move(35, 6.75f, 0);
        Touch("PassThroughPlatform", "OnCollisionEnter2D");
        Input.Press("Vertical", -1);
        // The press frame and nine more make 1 s, all with the collider off; it is back on the
        // frame after.
        Scenes.Play(1f);
        Assert.False(col.enabled);
        Scenes.Play(0.1f);
        Assert.True(col.enabled);
    }

    [Fact]
    public void ParallaxFollowsTheCameraAndWrapsBothWays()
    {
        var layer = Find("Background").transform;
        var camera = Find("Main Camera").transform;
        camera.position = new Vector3(8, 0, 0);
        Scenes.Play(0.1f);
        Assert.Equal(4, layer.position.x);
        camera.position = new Vector3(50, 0, 0);
        Scenes.Play(0.2f);
        // 25, half of camera x 50, plus two lengths of 20; at -50 it mirrors to -65.
        Assert.Equal(65, layer.position.x);
        camera.position = new Vector3(-50, 0, 0);
        Scenes.Play(0.3f);
        Assert.Equal(-65, layer.position.x);
    }
}
