/*
 * Plays the game through the Play helpers the way a player would. Each test loads a scene with
 * Title or Level, sends input steps such as "press d", "wait 0.5" and "tap e" through Run, and
 * then checks scene names, component state, sprite names and HUD text. The static helpers below
 * share the scene lookups and the walks to the chest and the shop keeper. Host reaches private
 * fields with Set, lists live objects and reports quit requests, and Read reads private fields.
 * Nearly every test starts by loading a fresh scene, so game state seldom carries from one test to
 * the next.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>One test for each job in shared/jobs.md, played as a player plays it.</summary>
public class JobTests
{
    /// <summary>
    /// Reads the active scene on every access, so it reflects any load that has finished by the
    /// time of the call.
    /// </summary>
    private static string Scene => SceneManager.GetActiveScene().name;
    /// <summary>
    /// FindAnyObjectByType returns null when no generator exists, so this helper only works once a
    /// level scene with a WeaponGenerator has been loaded.
    /// </summary>
    private static WeaponData NewWeapon() => UnityEngine.Object.FindAnyObjectByType<WeaponGenerator>().Generate(WeaponRarity.COMMON);

    /// <summary>
    /// The chest tests rely on the chest being in reach after half a second of walking right from
    /// the spawn point; the final tap interacts with it.
    /// </summary>
    private static void OpenChest() => Run("press d", "wait 0.5", "release d", "tap e");
    /// <summary>
    /// The shop tests rely on the same kind of walk: half a second to the left from the spawn
    /// point, then one interact tap.
    /// </summary>
    private static void GoToShopKeeper() => Run("press a", "wait 0.5", "release a", "tap e");

    [Fact]
    public void TitleScreenStartsAndQuits()
    {
        Title();
        Run("click Start");
        Assert.Equal("SampleScene", Scene);
        Title();
        Run("click Quit");
        // The Quit button is expected to raise Host.QuitRequested rather than end the test run.
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void PlayerWalksSprintsCrouchesDashesAndStopsInTheMenu()
    {
        Level();
        var body = Get<Rigidbody2D>("Player");
        var animator = Get<Animator>("Player");
        Run("press d", "wait 0.5");
        // Walking at 5 units a second for 0.5 s gives 2.5 units; the 0.15 tolerance absorbs frame
        // timing and the first frame of movement.
        Assert.Equal(2.5f, Player.transform.position.x, 0.15f);
        // In this overload the last argument is a number of decimal places to round to, not a
        // tolerance.
        Assert.Equal(5f, body.linearVelocity.x, 3);
        Assert.True(animator.GetBool("Walking"));
        Assert.False(animator.GetBool("Running"));
        Run("press leftShift", "wait 0.1");
        Assert.Equal(10f, body.linearVelocity.x, 3);
        Assert.True(animator.GetBool("Running"));
        // Crouching gives half the walk speed: 5 becomes 2.5.
        Run("release leftShift", "press leftCtrl", "wait 0.1");
        Assert.Equal(2.5f, body.linearVelocity.x, 3);
        Run("release leftCtrl", "tap space", "wait 0.1");
        // A dash moves at three times the walk speed, 15, and the player is invulnerable while it
        // lasts.
        Assert.Equal(15f, body.linearVelocity.x, 3);
        Assert.True(Get<PlayerHealth>("Player").IsInvulnerable);
        // Half a second later the dash and its invulnerability have ended, and the speed falls
        // back to 5 because d is still held.
        Run("wait 0.5");
        Assert.False(Get<PlayerHealth>("Player").IsInvulnerable);
        Assert.Equal(5f, body.linearVelocity.x, 3);
        // Opening the menu stops movement even though d is still held.
        Run("tap escape", "wait 0.1");
        Assert.Equal(0f, body.linearVelocity.x);
    }

    [Fact]
    public void WeaponTurnsToThePointerAndSpritesFlip()
    {
        Level();
        // The point (1500, 1000) lies right of and above the screen centre at (960, 540) that the
        // next comment measures from.
        Run("mouse 1500 1000", "wait 0.05");
        // The pivot's right vector points along the aim, so its angle must equal the angle from
        // the centre to the pointer.
        Vector3 right = Find("WeaponPivot").transform.right;
        // 540 and 460 pixels from the centre, at 108 pixels a unit.
        Assert.Equal(MathF.Atan2(460f, 540f), MathF.Atan2(right.y, right.x), 3);
        Assert.False(Get<SpriteRenderer>("Weapon").flipY);
        Assert.False(Get<SpriteRenderer>("Player").flipX);
        // A pointer left of centre makes the player flip horizontally and the weapon flip
        // vertically.
        Run("mouse 200 540", "wait 0.05");
        Assert.True(Get<SpriteRenderer>("Weapon").flipY);
        Assert.True(Get<SpriteRenderer>("Player").flipX);
    }

    [Fact]
    public void WalkingOntoAPickupTakesItUnlessTheInventoryIsFull()
    {
        Level();
        // Walking down for 0.6 s reaches the pickup; the short wait after the release lets the HUD
        // refresh.
        Run("press s", "wait 0.6", "release s", "wait 0.05");
        Assert.Equal("Health Potion", Get<Inventory>("Player").utilitySlot1.item.itemName);
        Assert.Equal("potion", Get<Image>("HUDUtility1").sprite.name);
        Assert.Equal("1", Text("HUDUtility1Amount"));
        Assert.Null(Find("ItemPickup"));

        Level();
        // The two adds of this new item end up in separate slots, as the last assertion shows, so
        // both utility slots are taken and the potion on the floor has nowhere to go.
        var other = ScriptableObject.CreateInstance<UtilityItemData>();
        Get<Inventory>("Player").TryAddUtility(other);
        Get<Inventory>("Player").TryAddUtility(other);
        Run("press s", "wait 0.6", "release s", "wait 0.05");
        Assert.NotNull(Find("ItemPickup"));
        Assert.Same(other, Get<Inventory>("Player").utilitySlot2.item);

        // With the first stack full, the pickup stacks onto the second one.
        Level();
        // Reads the pickup's private item field, so the inventory gets the same potion instance
        // that the pickup holds.
        var potion = (ItemData)Read(Get<ItemPickkup>("ItemPickup"), "item");
        // Four potions fill the first stack and put one in slot 2; after the pickup that slot
        // holds 2, so by these assertions a potion stack holds three.
        for (int i = 0; i < 4; i++) Get<Inventory>("Player").TryAddUtility(potion);
        Run("press s", "wait 0.6", "release s", "wait 0.05");
        Assert.Null(Find("ItemPickup"));
        Assert.Equal(2, Get<Inventory>("Player").utilitySlot2.amount);
    }

    [Fact]
    public void ChestGivesAWeaponUnlessBothSlotsAreFull()
    {
        Level();
        OpenChest();
        // The chest places its weapon in the first weapon slot, and the HUD shows that weapon's
        // icon.
        var weapon = (WeaponData)Get<Inventory>("Player").weaponSlot1.item;
        Assert.Equal("chestOpened", Sprite("WeaponChest"));
        Assert.Equal(weapon.icon, Get<Image>("HUDWeapon1").sprite);

        Level();
        // With both weapon slots filled, the chest refuses to open and keeps its closed sprite.
        Get<Inventory>("Player").TryAddWeapon(NewWeapon());
        Get<Inventory>("Player").TryAddWeapon(NewWeapon());
        OpenChest();
        Assert.Equal("chestClosed", Sprite("WeaponChest"));
        // Emptying a slot lets the same chest open on the next tap, because the player is still
        // standing in reach.
        Get<Inventory>("Player").weaponSlot2.Clear();
        Run("tap e");
        Assert.Equal("chestOpened", Sprite("WeaponChest"));
    }

    [Fact]
    public void GeneratorRollsRarityStatsTraitsAndName()
    {
        Level();
        var generator = UnityEngine.Object.FindAnyObjectByType<WeaponGenerator>();
        WeaponData weapon = generator.Generate(WeaponRarity.RARE);
        Assert.Equal(ItemType.rangedWeapon, weapon.itemType);
        Assert.Equal("RAREWeapon", weapon.icon.name);
        // RARE weapons have between 1 and 5 traits and at most 30 trait points, the same cap and
        // budget that RuleTests lists for this rarity.
        Assert.InRange(weapon.traits.Length, 1, 5);
        Assert.InRange(weapon.traits.Sum(t => t.points), 1, 30);
        Assert.All(weapon.traits, t => Assert.True(t.IsAllowedFor(WeaponRarity.RARE)));
        // Damage is 1 plus 2 for RARE plus each trait's bonus; with traits worth +1 and +2, for
        // example, damage is 6.
        Assert.Equal(1 + 2 + weapon.traits.Sum(t => t.damageBonus), weapon.damage);
        // Speed is 10 times the RARE factor 1.15, times every trait's multiplier, so a single 1.2
        // trait gives 13.8.
        Assert.Equal(10f * 1.15f * weapon.traits.Aggregate(1f, (m, t) => m * t.projectileSpeedMultiplier), weapon.projectileSpeed, 3);
        // The name uses only the first trait, wrapped in the rarity and "Generated Weapon".
        Assert.Equal("RARE " + weapon.traits[0].traitName + " Generated Weapon", weapon.itemName);

        // With a single weighted entry, every random roll must land on UNIQUE.
        Host.Set(generator, "rarityWeights", new[] { new RarityWeight(WeaponRarity.UNIQUE, 1) });
        Assert.Equal(WeaponRarity.UNIQUE, generator.GenerateRandom().rarity);
    }

    [Fact]
    public void NumberKeysSwitchToTheSlotsWeapon()
    {
        Level();
        WeaponData first = NewWeapon(), second = NewWeapon();
        Get<Inventory>("Player").AddItem(first);
        // Tapping 2 while slot 2 is empty leaves the first weapon in hand.
        Run("tap 1", "tap 2");
        Assert.Same(first, Get<PlayerCombat>("Player").currentWeapon);
        Assert.Equal(first.icon, Get<SpriteRenderer>("Weapon").sprite);
        Get<Inventory>("Player").AddItem(second);
        Run("tap 2");
        Assert.Same(second, Get<PlayerCombat>("Player").currentWeapon);
    }

    [Fact]
    public void HoldingTheButtonShootsAlongTheAim()
    {
        Level();
        WeaponData weapon = NewWeapon();
        Get<Inventory>("Player").AddItem(weapon);
        Run("tap 1");
        // Standing at x = 57, near the boss room at x = 60, with the pointer level with the screen
        // centre, the shot flies straight right, so all of its speed is along x.
        Teleport(57f, 0f);
        Run("mouse 1500 540", "wait 0.05", "press leftButton", "wait 0.25", "release leftButton");
        Assert.Equal(weapon.projectileSpeed, Get<Rigidbody2D>("Projectile(Clone)").linearVelocity.x, 3);
        Run("wait 1");
        // One hit costs the boss the weapon's damage out of its 10 health, and the projectile is
        // removed on the hit.
        Assert.Equal(10 - weapon.damage, Get<BossDeathNotifier>("Boss").Health);
        Assert.Null(Find("Projectile(Clone)"));

        // One shot per half second; each lasts three seconds.
        Run("mouse 200 540", "wait 0.05", "press leftButton", "wait 1.1", "release leftButton");
        // Holding for 1.1 s fires at about 0, 0.5 and 1.0 s, which gives three projectiles aimed
        // left, away from the boss.
        Assert.Equal(3, Host.Objects().Count(o => o.name == "Projectile(Clone)"));
        Run("wait 2.5");
        // About 3.65 s after the first shot, the shots from 0 and 0.5 s are past their three
        // seconds and only the last one remains.
        Assert.Equal(1, Host.Objects().Count(o => o.name == "Projectile(Clone)"));
    }

    [Fact]
    public void UtilityKeyHealsAndUsesUpTheStack()
    {
        Level();
        Run("press s", "wait 0.6", "release s");
        var inventory = Get<Inventory>("Player");
        // Adds the same potion instance a second time, so slot 1 holds a stack of 2.
        inventory.AddItem(inventory.utilitySlot1.item);
        var health = Get<PlayerHealth>("Player");
        health.Health = 5;
        Run("tap 3");
        // Each use heals 3: 5 becomes 8 and the stack drops to 1.
        Assert.Equal(8, health.Health);
        Assert.Equal("1", Text("HUDUtility1Amount"));
        Run("tap 3");
        // The second use would reach 11, but health stops at the maximum of 10, and the empty
        // stack clears the slot's text and icon.
        Assert.Equal(10, health.Health);
        Assert.True(inventory.utilitySlot1.IsEmpty);
        Assert.Equal("", Text("HUDUtility1Amount"));
        Assert.Null(Get<Image>("HUDUtility1").sprite);
    }

    [Fact]
    public void HazardsHurtAndDeathFadesToGameOver()
    {
        Level();
        // Walking up for 0.6 s reaches a hazard that takes 2 health.
        Run("press w", "wait 0.6", "release w");
        Assert.Equal(8, Get<PlayerHealth>("Player").Health);
        Assert.Equal("8/10", Text("HUDHealth"));
        // Waiting 1 s lets the hit cooldown pass before the player is moved to (20, 4), where the
        // tests expect the player to die.
        Run("wait 1");
        Teleport(20f, 4f);
        Run("wait 1.5");
        Assert.Equal("GameOver", Scene);
        // An alpha partway between 0 and 1 shows the Game Over scene loaded while the fade is
        // still running.
        Assert.InRange(Get<Image>("FadePanel").color.a, 0.1f, 0.9f);
    }

    [Fact]
    public void MenuKeyTogglesTheMenuAndTabsSwitchPanels()
    {
        Level();
        // While time is stopped, the menu key does nothing.
        Time.timeScale = 0f;
        Run("tap escape");
        Assert.False(Find("MenuRoot").activeSelf);
        Time.timeScale = 1f;

        WeaponData weapon = NewWeapon();
        Get<Inventory>("Player").AddItem(weapon);
        Run("tap escape");
        Assert.True(Find("MenuRoot").activeSelf);
        Assert.False(Find("HUD").activeSelf);
        Assert.False(Get<PlayerMovement>("Player").canMove);
        // An open menu hides the HUD, stops movement and lowers the music to 0.3 of full volume.
        Assert.Equal(0.3f, Get<AudioSource>("MusicManager").volume);
        Assert.Equal("navInventory", Get<Image>("NavigationBar").sprite.name);
        Assert.Equal(weapon.itemName, Text("Slot1Name"));
        // The inventory panel shows the weapon in slot 1 with an amount of 1, and slot 3 stays
        // blank.
        Assert.Equal("1", Text("Slot1Amount"));
        Assert.Equal("", Text("Slot3Name"));
        Run("click MapTab");
        Assert.True(Find("MapPanel").activeSelf);
        Assert.False(Find("InventoryPanel").activeSelf);
        Assert.Equal("navMap", Get<Image>("NavigationBar").sprite.name);
        Run("click SettingsTab");
        Assert.True(Find("SettingsPanel").activeSelf);
        Assert.Equal("navSettings", Get<Image>("NavigationBar").sprite.name);
        Run("tap escape");
        Assert.False(Find("MenuRoot").activeSelf);
        Assert.True(Find("HUD").activeSelf);
        Assert.True(Get<PlayerMovement>("Player").canMove);
        // Closing the menu undoes every change that opening it made.
        Assert.Equal(1f, Get<AudioSource>("MusicManager").volume);

        // Turned off and on again, the player still toggles the menu once a press.
        Player.SetActive(false);
        Player.SetActive(true);
        // A single tap must open the menu; if re-enabling the player made the key act twice, the
        // menu would end up closed.
        Run("tap escape");
        Assert.True(Find("MenuRoot").activeSelf);
    }

    [Fact]
    public void ShopKeeperOpensTheShopsItsTypeSays()
    {
        Level();
        GoToShopKeeper();
        // With its default type, the shop keeper opens both panels.
        Assert.True(Find("ShopPanel").activeSelf && Find("UpgradeShopPanel").activeSelf);
        // Changing the private type and interacting again, while the player still stands in reach,
        // opens only the panels that type names.
        Host.Set(Get<PermaShopNPC>("ShopKeeper"), "shopOpenType", ShopOpenType.Shop);
        Run("tap e");
        Assert.True(Find("ShopPanel").activeSelf && !Find("UpgradeShopPanel").activeSelf);
        Host.Set(Get<PermaShopNPC>("ShopKeeper"), "shopOpenType", ShopOpenType.UpgradeShop);
        Run("tap e");
        Assert.True(!Find("ShopPanel").activeSelf && Find("UpgradeShopPanel").activeSelf);
    }

    [Fact]
    public void UpgradeShopSpendsCoinsOnUpgradesWhilePaused()
    {
        Level();
        GoToShopKeeper();
        // The open shop stops time, and the coin label shows the 500 coins the player starts with.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("Coins: 500", Text("Coins"));
        var wallet = Get<PlayerCurrency>("Player");
        // Exactly the sum of the three prices, so buying one of each leaves 0.
        wallet.currency = 100 + 75 + 50;
        Run("click BuyDamage", "click BuyHealth", "click BuySpeed");
        Assert.Equal(0, wallet.currency);
        Assert.Equal("Coins: 0", Text("Coins"));
        Assert.Equal(2, Get<PlayerCombat>("Player").meleeDamage);
        // The health upgrade raises the maximum from 10 to 11 and refills health to the new
        // maximum.
        Assert.Equal(11, Get<PlayerHealth>("Player").MaxHealth);
        Assert.Equal(11, Get<PlayerHealth>("Player").Health);
        Run("click BuyDamage");
        // With 0 coins, the second purchase changes nothing.
        Assert.Equal(2, Get<PlayerCombat>("Player").meleeDamage);
        Run("click CloseShop", "press d", "wait 0.1");
        Assert.Equal(1f, Time.timeScale);
        // The speed upgrade raises walking from 5 to 5.25, five percent more, and sprinting still
        // works afterwards.
        Assert.Equal(5.25f, Get<Rigidbody2D>("Player").linearVelocity.x, 3);
        Run("press leftShift", "wait 0.1");
        Assert.True(Get<Animator>("Player").GetBool("Running"));
    }

    [Fact]
    public void ExitOpensOnceTheBossDiesAndStartsTheNextLevel()
    {
        Level();
        Teleport(65.5f, 0f);
        // The locked exit ignores the interact key, and the player stays where it was placed.
        Run("tap e");
        Assert.Equal("exitLocked", Sprite("Exit"));
        Assert.Equal(65.5f, Player.transform.position.x, 1);
        // Ten damage takes all of the boss's 10 health and unlocks the exit.
        Get<BossDeathNotifier>("Boss").Damage(10);
        Assert.Equal("exitUnlocked", Sprite("Exit"));
        Run("tap e", "wait 0.05");
        Assert.Equal(0f, Player.transform.position.x);
        Assert.Equal("exitLocked", Sprite("Exit"));
        // Going through the open exit builds level 2, puts the player back at the origin and
        // relocks the exit.
        Assert.Equal(2, Read(LevelGenerator.Instance, "currentLevel"));
    }

    [Fact]
    public void GeneratorPlacesALevelOfRoomsThenTheVictoryScene()
    {
        Level();
        var rooms = Host.Objects().Where(o => o.GetComponent<RoomDefiniton>() != null).ToList();
        Assert.Equal(new[] { "StartRoom(Clone)", "NormalRoom(Clone)", "NormalRoom(Clone)", "BossRoom(Clone)" }, rooms.Select(r => r.name));
        // The rooms sit 20 units apart in a line, from the start room to the boss room.
        Assert.Equal(new[] { 0f, 20f, 40f, 60f }, rooms.Select(r => r.transform.position.x));
        Assert.Equal(Vector3.zero, Player.transform.position);
        // With a level count of 1, asking for the next level loads the Victory scene instead of
        // building rooms.
        Host.Set(LevelGenerator.Instance, "levelCount", 1);
        LevelGenerator.Instance.GenerateNextLevel();
        Run("wait 0.05");
        Assert.Equal("Victory", Scene);
    }

    [Fact]
    public void DecorationsFillTheirPointsAndReplaceTheOldOnes()
    {
        Level();
        var spawner = Get<DecorationPointSpawner>("Decorations");
        // A chance of 1 fills every decoration point; two spawn calls still leave 4 decorations,
        // so each call first removes the ones it made before.
        Host.Set(spawner, "spawnChancePerPoint", 1f);
        Host.Set(spawner, "decorationScale", new Vector3(2f, 2f, 1f));
        spawner.SpawnDecorations();
        spawner.SpawnDecorations();
        // Destroyed objects are removed only at the end of the frame, so the short wait keeps old
        // decorations out of the count.
        Run("wait 0.05");
        var decorations = Host.Objects().Where(o => o.name.StartsWith("GeneratedDecoration_")).ToList();
        Assert.Equal(4, decorations.Count);
        Assert.All(decorations, d => Assert.Equal(2f, d.transform.localScale.x));
        Assert.Equal(new[] { -6f, -6f, 6f, 6f }, decorations.Select(d => d.transform.position.x).OrderBy(x => x));

        // A null prefab leaves its point empty.
        Host.Set(spawner, "decorationPrefabs", new GameObject[] { null });
        // The old decorations are removed, and no new ones replace them.
        spawner.SpawnDecorations();
        Run("wait 0.05");
        Assert.DoesNotContain(Host.Objects(), o => o.name.StartsWith("GeneratedDecoration_"));
    }

    [Fact]
    public void TimerShowsMinutesAndSeconds()
    {
        Level();
        Run("wait 2");
        Assert.Equal("00:02", Text("Timer"));
        // 125.7 seconds is 2 minutes and 5.7 seconds; the fraction is dropped, so the label reads
        // 02:05.
        Host.Set(Get<MinimapTimerUI>("HUD"), "elapsedTime", 125.7f);
        Run("wait 0.05");
        Assert.Equal("02:05", Text("Timer"));
    }

    [Fact]
    public void BackgroundFollowsTheCameraByItsStrength()
    {
        Level();
        Teleport(10f, 5f);
        // When the camera follows the player to (10, 5), the background moves one fifth as far, to
        // (2, 1).
        Assert.Equal(2f, Find("Background").transform.position.x, 3);
        Assert.Equal(1f, Find("Background").transform.position.y, 3);
    }

    [Fact]
    public void SpriteIsScaledToFillOrFitItsBox()
    {
        Level();
        GameObject crate = Find("Crate");
        // A 0.32-unit sprite in a 2 by 1 box.
        Assert.Equal(6.25f, crate.transform.localScale.x, 3);
        Assert.Equal(3.125f, crate.transform.localScale.y, 3);
        // The collider scales with the transform, and its box in the world stays 2 by 1.
        Vector2 box = crate.GetComponent<BoxCollider2D>().size;
        Assert.Equal(2f, box.x * crate.transform.localScale.x, 3);
        Assert.Equal(1f, box.y * crate.transform.localScale.y, 3);
        Host.Set(crate.GetComponent<FitSpriteToBoxCollider2D>(), "keepAspectRatio", true);
        // The copy sizes itself as it is created, with keepAspectRatio set, so it takes the
        // smaller factor, 3.125, on both axes and fits inside the box.
        GameObject copy = UnityEngine.Object.Instantiate(crate, Vector3.zero, Quaternion.identity);
        Assert.Equal(3.125f, copy.transform.localScale.x, 3);
        Assert.Equal(3.125f, copy.transform.localScale.y, 3);
    }

    [Fact]
    public void FadeOutLoadsTheSceneAndFadesIn()
    {
        Title();
        SceneTransitionManager.Instance.LoadSceneWithFade("GameOver");
        // The second request comes while the first fade is running, so it is ignored and Victory
        // never loads.
        SceneTransitionManager.Instance.LoadSceneWithFade("Victory");
        Run("wait 0.5");
        Assert.Equal("TitleScreen", Scene);
        // Halfway through a fade-out of about one second, the panel is half dark and the old scene
        // is still active.
        Assert.InRange(Get<Image>("FadePanel").color.a, 0.3f, 0.7f);
        Run("wait 0.6");
        Assert.Equal("GameOver", Scene);
        Run("wait 1.1");
        Assert.Equal(0f, Get<Image>("FadePanel").color.a);
        // After the fade-in the panel is clear and no longer catches clicks.
        Assert.False(Get<Image>("FadePanel").raycastTarget);
        Assert.Equal("GameOver", Scene);
    }

    [Fact]
    public void GameOverRetriesOrExits()
    {
        Title();
        SceneManager.LoadScene("GameOver");
        // The short wait lets the scene load finish before its button is clicked.
        Run("wait 0.05", "click Retry");
        Assert.Equal("SampleScene", Scene);
        SceneManager.LoadScene("GameOver");
        Run("wait 0.05", "click Exit");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void VictoryReturnsToTheTitleOrQuitsWithTimeRunning()
    {
        Title();
        SceneManager.LoadScene("Victory");
        Run("wait 0.05");
        Time.timeScale = 0f;
        Run("click Quit");
        Assert.True(Host.QuitRequested);
        // Both Victory buttons set time back to full speed, even when it had been stopped.
        Assert.Equal(1f, Time.timeScale);
        Time.timeScale = 0f;
        Run("click Title");
        Assert.Equal("TitleScreen", Scene);
        Assert.Equal(1f, Time.timeScale);
        // The title's second transition manager and audio managers give way to the kept ones.
        Run("wait 0.05");
        Assert.Equal(1, Host.Objects().Count(o => o.GetComponent<SceneTransitionManager>() != null));
        Assert.Equal(1, Host.Objects().Count(o => o.GetComponent<MusicManager>() != null));
    }

    [Fact]
    public void LevelGraphLinksNodesAndChoosesRooms()
    {
        var a = new BasicLevelNode();
        var b = new BasicLevelNode(new[] { "Boss" });
        // A link made with false is added in both directions, and removing it from one end removes
        // it from the other.
        a.addConnection(b, false);
        Assert.Same(b, a.GetNodeAt(0));
        Assert.Same(a, b.GetNodeAt(0));
        a.removeConnection(a.GetConnection(0));
        Assert.Empty(a.GetAllConnections());
        Assert.Empty(b.GetAllConnections());
        a.addConnection(b, true);
        // A link made with true goes one way only, so b gets no nodes.
        Assert.Empty(b.GetAllNodes());

        a.addPotentialRooms(new[] { "Start", "Cave" });
        string room = a.getRandomizedRoom();
        Assert.Contains(room, a.seePotentialRooms());
        // The randomly chosen room is one of the potential rooms and is remembered as the selected
        // room.
        Assert.Equal(room, a.getSelectedRoom());
        a.removePotentialRooms();
        Assert.Null(a.seePotentialRooms());
    }

    [Fact]
    public void GameEventsPlayTheirClips()
    {
        // Sound calls are observed through their "[sound]" console lines; the finally block
        // restores the console even when a call throws.
        var output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            Title();
            Run("wait 0.05");
            AudioManager audio = AudioManager.Instance;
            audio.PlayMenuClick();
            audio.PlayPlayerShoot();
            audio.PlayHeal();
            audio.PlayPlayerHit();
            audio.PlayPlayerDeath();
            audio.PlayDash();
            audio.PlayFootstep();
            audio.PlayFootstep();
        }
        finally
        {
            Console.SetOut(console);
        }
        string[] sounds = output.ToString().Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("[sound]")).ToArray();
        // Substring(8) removes "[sound]" and the space after it. The title music is logged first,
        // and two footsteps in a row give only one line.
        Assert.Equal(new[] { "music (loop)", "menuClick", "playerShoot", "heal", "playerHit", "playerDeath", "dash", "footstep" }, sounds.Select(s => s.Substring(8)));
    }
}
