// The start: does the Unity host's part on the stand-in in stubs/. It builds the two scenes that
// the game loads by name, plays frames, presses keys and buttons as a player would, and sends the
// trigger and collision messages that the engine would. One line is printed per job.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

GameObject Find(string name) => GameObject.Find(name);
string On(Component c) => c.gameObject.activeSelf ? "shown" : "hidden";
string At(Component c) => $"({c.transform.position.x:0.##}, {c.transform.position.y:0.##}, {c.transform.position.z:0.##})";
string Gone(string name) => Find(name) == null ? "gone" : "there";
// Counts Enemy components on active objects only; a destroyed enemy has left the scene list and no
// longer counts.
int Enemies() => UnityEngine.Object.FindObjectsOfType<Enemy>().Length;

// Must come before the first LoadScene, which looks the scene name up among the registered
// builders and throws on an unknown one.
Scenes.Register();
SceneManager.LoadScene("StartScreenScene");
var start = Scenes.Get<StartScreenController>("StartScreen");
// Flags in the order start menu, level select, credits, title; it reads start at each call, so it
// follows the reassignment after the goal.
string Menus() => $"start menu {On(start.startMenu)}, level select {On(start.levelSelectMenu)}, credits {On(start.credits)}, title {On(start.title.transform)}";
Console.Write($"first launch: {Menus()}, title at {At(start.title.transform)}");
// 35 frames of 0.1 s; the tests show the start menu appearing on the 35th frame of a first launch,
// when CameFromLVL is 0.
Scenes.Play(3.5f);
Console.WriteLine($"; 3.5 s later: {Menus()}");
start.OnCreditsButton();
Console.Write($"Credits: {Menus()}");
start.OnBackButton();
Console.Write($"; Back: {Menus()}");
start.OnPlayButton();
Console.WriteLine($"; Play: {Menus()}");

// After one frame, Game.Start has moved the player to levelSpawnPoints[ChosenLVL], built at x 100
// times that zero-based index.
start.OnLVL2Button();
Scenes.Play(0.1f);
var game = Scenes.Get<Game>("Game");
var player = Scenes.Get<Player>("Player");
var platform = Find("MovingPlatform").transform;
Console.WriteLine($"level 2: ChosenLVL {PlayerPrefs.GetInt("ChosenLVL")}, scene {SceneManager.GetActiveScene().name}, player at {At(player)}, Game initialized {game.isInitialized}");
Console.Write($"platform (points x 40, 44) after one frame at {At(platform)}");
// The named object is a and the player b, so each receives the other's collider, wrapped in a
// Collision2D for collision messages.
void Meet(string name, string message = "OnTriggerEnter2D") => Scenes.Meet(message, Find(name), player.gameObject);
// With seconds 0 no frame runs and the player is only placed, as Move(0, 0, 0) does before the
// exit message.
void Move(float x, float y, float seconds) { player.transform.position = new Vector3(x, y, 0); Scenes.Play(seconds); }

// 0.75 is the platform's half height 0.25 plus the player's half height 0.5, so the boxes meet
// edge to edge, which Physics2D.IsTouching counts as touching.
player.transform.position = platform.position + new Vector3(0, 0.75f, 0);
Meet("MovingPlatform", "OnCollisionEnter2D");
for (int second = 1; second <= 3; second++)
{
    Scenes.Play(1f);
    Console.Write($"; {second} s: at {At(platform)}, player at {At(player)}");
}
Move(0, 0, 0);
Meet("MovingPlatform", "OnCollisionExit2D");
Scenes.Play(1f);
Console.WriteLine($"; off it, player stays at {At(player)}");

// Held for the next frame only: Player.Update reads -1, faces left and sets x velocity -5, and
// that frame's rigidbody step moves it by -5 × 0.1 = -0.5.
Input.Press("Horizontal", -1);
Scenes.Play(0.1f);
Console.Write($"left: player at {At(player)}, facing {player.GetDirection()}");
// Player.Update copies the inactive Shot prefab at the player's position; the copy is active and
// named Shot(Clone).
Input.Press("Fire1");
Scenes.Play(0.2f);
var shot = Find("Shot(Clone)").transform;
Console.Write($"; Fire1: shot at {At(shot)}, turned {shot.rotation.eulerAngles.y}, x speed {shot.GetComponent<Rigidbody2D>().velocity.x}");
Scenes.Play(2f);
Console.Write($", after its lifetime {Gone("Shot(Clone)")}");
Input.Press("Fire1");
Scenes.Play(0.1f);
Scenes.Meet("OnTriggerEnter2D", Find("Shot(Clone)"), Find("Ground"));
Console.WriteLine($"; a shot touching Ground: {Gone("Shot(Clone)")}");

// Ground is not the player, so the unchanged counter shows that the pickup ignores other
// colliders.
Scenes.Meet("OnTriggerEnter2D", Find("HealthPotion"), Find("Ground"));
Console.Write($"Ground touches the potion: potions {player.potionCounter}");
Meet("HealthPotion");
Console.WriteLine($"; the player: potions {player.potionCounter}, pickup {Gone("HealthPotion")}");

var bed = Find("SpikeBed").GetComponent<CapsuleCollider2D>();
// The tests expect x 30 to 34, size (5, 1) and offset (2, 0): five spikes one unit apart from the
// bed at x 30, whose centre 32 lies 2 from it.
Console.Write($"spikes at x {string.Join(" ", UnityEngine.Object.FindObjectsOfType<SpikeHazard>().Select(s => s.transform.position.x))}, collider size ({bed.size.x}, {bed.size.y}) offset ({bed.offset.x}, {bed.offset.y})");
Meet("SpikeBed");
Console.WriteLine($"; touched: health {player.health}");
Meet("InvincibilityPotato");
Console.Write($"potato: invincible {player.isInvincible}, pickup {Gone("InvincibilityPotato")}");
Meet("SpikeBed");
Console.Write($"; spike bed: health {player.health}");
// 150 frames, past the potato's 15 s, after which the tests expect a spike touch to hurt again.
Scenes.Play(15f);
Meet("SpikeBed");
Console.WriteLine($"; 15 s later: invincible {player.isInvincible}, spike bed: health {player.health}");

Meet("Room2");
Scenes.Meet("OnTriggerEnter2D", Find("Room1"), Find("Ground"));
Console.WriteLine($"player entered Room2, then Ground entered Room1: current room {Scenes.Get<Map>("Map").currentRoom.gameObject.name}");

// x 14 is 6 from the spawner at x 20, inside its radius 8; x 0 below is 20 away, outside it.
Move(14, 0, 0.2f);
var enemy = Scenes.Get<Enemy>("Enemy(Clone)");
Console.Write($"player near the spawner: {Enemies()} enemy, child of {enemy.transform.parent.gameObject.name}, x speed {enemy.GetComponent<Rigidbody2D>().velocity.x}, Game handed {enemy.gameScrpt == game}");
Move(0, 0, 0.1f);
Console.Write($"; away: {Enemies()}");
Move(14, 0, 0.1f);
Console.WriteLine($"; back: {Enemies()}");

// Looked up again, since the first enemy left the scene while the player was away.
enemy = Scenes.Get<Enemy>("Enemy(Clone)");
Input.Press("Fire1");
Scenes.Play(0.1f);
// The shot's damage is 1 and the enemy's health 2, so the second hit reaches 0 and DamageEnemy
// leaves an explosion at its position and destroys it.
Scenes.Meet("OnTriggerEnter2D", Find("Shot(Clone)"), enemy.gameObject);
Console.Write($"shot hits the enemy: health {enemy.health}, at {At(enemy)}");
Scenes.Meet("OnTriggerEnter2D", Find("Shot(Clone)"), enemy.gameObject);
var explosion = Find("Explosion(Clone)");
Console.Write($"; again: health {enemy.health}, enemy {Gone("Enemy(Clone)")}, explosion at {At(explosion.transform)}");
// Sent by hand, as there is no animation to call End.
explosion.SendMessage("End");
Console.Write($"; End: explosion {Gone("Explosion(Clone)")}");
Move(0, 0, 0.1f);
Move(14, 0, 0.1f);
Console.WriteLine($"; player away and back: {Enemies()} enemy");

var passThrough = Find("PassThroughPlatform").GetComponent<Collider2D>();
// 6 + 0.25 + 0.5: the platform's y, its half height and the player's half height, so the two boxes
// touch.
player.transform.position = new Vector3(35, 6.75f, 0);
Meet("PassThroughPlatform", "OnCollisionEnter2D");
Input.Press("Vertical", -1);
Scenes.Play(0.1f);
Console.Write($"down on the pass-through platform: collider enabled {passThrough.enabled}");
Scenes.Play(1f);
Console.WriteLine($"; 1 s later: {passThrough.enabled}");

var camera = Find("Main Camera").transform;
camera.position = new Vector3(8, 0, 0);
Scenes.Play(0.1f);
Console.Write($"camera x 8: layer x {Find("Background").transform.position.x}");
camera.position = new Vector3(50, 0, 0);
Scenes.Play(0.2f);
// The expected 65 is half of 50, for parallaxEffect 0.5, plus two lengths of 20.
Console.WriteLine($"; camera x 50: layer x {Find("Background").transform.position.x} (startPos moved two lengths)");

Move(10, 0, 0);
Meet("Door");
Input.Press("W");
Scenes.Play(0.1f);
var animations = player.GetComponent<Animator>().triggers;
Console.Write($"W at the door: animations {string.Join(" ", animations)}, enteringDoor {player.enteringDoor}");
Scenes.Play(0.3f);
Console.Write($"; 0.3 s: {string.Join(" ", Scenes.Get<Animator>("SceneController").triggers)}");
// At 0.8 s the tests expect the player at (50, 2, 0) and roomIndex 1, the door's nextRoomIndx.
Scenes.Play(0.5f);
Console.WriteLine($"; 0.8 s: player at {At(player)}, room index {game.roomIndex}, enteringDoor {player.enteringDoor}");

Meet("Door", "OnTriggerExit2D");
Meet("DeathZone", "OnCollisionEnter2D");
Console.WriteLine($"death zone: health {player.health}, player {player.state}");

Meet("Goal");
Input.Press("W");
// 24 frames: the tests expect the start screen by 2.4 s after the first W, loaded with CameFromLVL
// 1 so level select shows.
Scenes.Play(2.4f);
// LoadScene rebuilt the start screen, so the old controller is destroyed and must be fetched
// again.
start = Scenes.Get<StartScreenController>("StartScreen");
Console.WriteLine($"W at the goal, 2.3 s later: animations {string.Join(" ", animations)}, CameFromLVL {PlayerPrefs.GetInt("CameFromLVL")}, scene {SceneManager.GetActiveScene().name}, {Menus()}");

start.OnQuitButton();
Console.WriteLine($"Quit: CameFromLVL {PlayerPrefs.GetInt("CameFromLVL")}, application quit {Application.hasQuit}");

/// <summary>The two scenes, with the values their scene files would hold, and the host's helpers.</summary>
public static class Scenes
{
    public static void Register()
    {
        SceneManager.Register("StartScreenScene", BuildStartScreen);
        SceneManager.Register("GameScene", BuildGame);
    }

    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static void Play(float seconds)
    {
        // Frames are always 0.1 s; seconds × 10 is rounded, so 3.5 gives 35 frames and 0 or 0.04
        // gives none.
        for (int i = 0; i < Math.Round(seconds * 10); i++) Engine.Frame(0.1f);
    }

    /// <summary>What the engine sends to both objects when they meet, each given the other's collider.</summary>
    public static void Meet(string message, GameObject a, GameObject b)
    {
        // The first Collider2D of the other object is used; a Collision2D wraps it for collision
        // messages, and trigger messages get it bare.
        object Other(GameObject o) => message.Contains("Collision") ? new Collision2D(o.GetComponent<Collider2D>()) : o.GetComponent<Collider2D>();
        a.SendMessage(message, Other(b));
        b.SendMessage(message, Other(a));
    }

    static GameObject New(string name, float x = 0, float y = 0, float z = 0, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.position = new Vector3(x, y, z);
        return o;
    }

    static T Box<T>(GameObject o, float width = 1, float height = 1) where T : Component, new()
    {
        o.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return o.AddComponent<T>();
    }

    static GameObject Prefab(GameObject o)
    {
        // Inactive, so Find, Frame and FindObjectsOfType skip it, and only its Instantiate copies
        // run.
        o.SetActive(false);
        return o;
    }

    static void BuildStartScreen()
    {
        var controller = New("SceneController", tag: "SceneController");
        controller.AddComponent<Animator>();
        var start = New("StartScreen").AddComponent<StartScreenController>();
        start.sceneController = controller.AddComponent<SceneController>();
        start.title = New("Title", 0, 4);
        start.startMenu = New("StartMenu").AddComponent<Canvas>();
        start.levelSelectMenu = New("LevelSelect").AddComponent<Canvas>();
        start.credits = New("Credits").AddComponent<Canvas>();
        start.credits.gameObject.SetActive(false);
        // Gives every public Button field a new object named after the field, however many there
        // are.
        foreach (var field in typeof(StartScreenController).GetFields().Where(f => f.FieldType == typeof(Button)))
            field.SetValue(start, New(field.Name).AddComponent<Button>());
    }

    static void BuildGame()
    {
        New("SceneController", tag: "SceneController").AddComponent<Animator>().gameObject.AddComponent<SceneController>();
        var game = New("Game").AddComponent<Game>();
        // Level1Spawn to Level4Spawn at x 0, 100, 200 and 300, y 1; Game.Start indexes them by
        // ChosenLVL.
        Engine.Set(game, "levelSpawnPoints", Enumerable.Range(0, 4).Select(i => New("Level" + (i + 1) + "Spawn", 100 * i, 1).AddComponent<SpawnPoint>()).ToArray());

        var shot = Prefab(New("Shot"));
        shot.AddComponent<Rigidbody2D>();
        var projectile = Box<PlayerProjectile>(shot, 0.5f, 0.5f);
        Engine.Set(projectile, "movementSpeed", 10f);
        Engine.Set(projectile, "lifetime", 2f);
        projectile.damage = 1;
        var player = New("Player", tag: "Player");
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        var playerScrpt = Box<Player>(player);
        Engine.Set(playerScrpt, "movementSpeed", 5f);
        Engine.Set(playerScrpt, "projectile", shot);
        New("Ground", 0, -1, tag: "Ground").AddComponent<BoxCollider2D>().size = new Vector2(200, 1);

        var map = New("Map").AddComponent<Map>();
        // The parent is set after the position, so setting it moves nothing; the rooms are 40 × 20
        // at x 0 and 50.
        Box<Room>(New("Room1", 0), 40, 20).transform.parent = map.transform;
        Box<Room>(New("Room2", 50), 40, 20).transform.parent = map.transform;
        var door = Box<DoorWay>(New("Door", 10));
        door.destination = New("DoorDestination", 50, 2, 1).transform;
        door.nextRoomIndx = 1;
        Box<GoalDoorWay>(New("Goal", 60));

        var explosion = Prefab(New("Explosion"));
        explosion.AddComponent<EventExplosion>();
        var enemy = Prefab(New("Enemy", tag: "Enemy"));
        enemy.AddComponent<Rigidbody2D>();
        var enemyScrpt = Box<Enemy>(enemy);
        enemyScrpt.health = 2;
        Engine.Set(enemyScrpt, "movementSpeed", 1f);
        Engine.Set(enemyScrpt, "explosion", explosion);
        var spawner = New("EnemySpawner", 20).AddComponent<EnemySpawner>();
        spawner.enemyToSpawn = enemy;
        spawner.radius = 8;
        spawner.direction = -1;

        Box<HealthPotionPickup>(New("HealthPotion", 2));
        Box<InvincibilityPotatoPickup>(New("InvincibilityPotato", 3));
        var spike = Prefab(New("Spike"));
        spike.AddComponent<EdgeCollider2D>();
        spike.AddComponent<SpikeHazard>();
        var bed = New("SpikeBed", 30);
        bed.AddComponent<CapsuleCollider2D>();
        var spikeBed = bed.AddComponent<SpikeBedGenerate>();
        spikeBed.numOfSpikes = 5;
        spikeBed.spikePrefab = spike;
        Engine.Set(spikeBed, "damage", 1);
        Box<InstantDeathZone>(New("DeathZone", 0, -20), 200, 1);

        // Starts at the origin with speed 2; the tests expect it at (40.2, 3) after the first
        // frame.
        var moving = Box<MovingPlatform>(New("MovingPlatform", 0, 0), 2, 0.5f);
        moving.gameObject.AddComponent<Rigidbody2D>();
        moving.speed = 2;
        moving.points = new[] { New("PlatformPoint1", 40, 3).transform, New("PlatformPoint2", 44, 3).transform };
        Box<PassThroughPlatform>(New("PassThroughPlatform", 35, 6), 3, 0.5f);
        var parallax = New("Background").AddComponent<ParallaxController>();
        parallax.cam = New("Main Camera");
        parallax.parallaxEffect = 0.5f;
        Engine.Set(parallax, "length", 20f);
    }
}
