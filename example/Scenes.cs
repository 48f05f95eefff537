/*
 * Builds every scene in code. Register gives the host four named builder methods, and each builder
 * creates GameObjects, adds the game's components and fills their serialized fields by name
 * through Add and Host.Set. SampleScene wires the player, camera, HUD, menu, shops and weapon
 * generator together. It also builds the projectile, decoration and three room templates, which
 * are passed to Host.MarkPrefab and to the generators. Field names are plain strings, so they are
 * checked only when Host.Set runs.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The build list. Each scene is built from the game's own classes with blank placeholder sprites
/// and clips, its fields set as the inspector sets them.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Each scene name must match the string passed to SceneManager.LoadScene, as "Victory" is
        // in LevelGenerator.
        Host.SetScenes(("TitleScreen", TitleScreen), ("SampleScene", SampleScene), ("GameOver", GameOver), ("Victory", Victory));
    }

    private static void TitleScreen()
    {
        // The title camera is a root object; in SampleScene the camera is a child of the player
        // instead.
        MainCamera(null);

        // The transition, audio and music managers are built only here. AudioManager and
        // MusicManager keep their first instance across scene loads, and later scenes reach them
        // through Instance.
        GameObject transition = Make("SceneTransition");
        Image fade = Make("FadePanel", transition.transform).AddComponent<Image>();
        fade.color = new Color(0f, 0f, 0f);
        Add<SceneTransitionManager>(transition, ("fadePanel", fade));

        GameObject audio = Make("AudioManager");
        // Each name matches a serialized field of AudioManager. The effects share one AudioSource
        // on the same object.
        Add<AudioManager>(audio, ("sfxSource", audio.AddComponent<AudioSource>()), ("menuClick", Clip("menuClick")),
            ("playerShoot", Clip("playerShoot")), ("heal", Clip("heal")), ("playerHit", Clip("playerHit")),
            ("playerDeath", Clip("playerDeath")), ("footstep", Clip("footstep")), ("dash", Clip("dash")));

        GameObject music = Make("MusicManager");
        AudioSource musicSource = music.AddComponent<AudioSource>();
        // The music clip is set on the source itself; MusicManager.Start turns on looping and
        // plays it.
        musicSource.clip = Clip("music");
        Add<MusicManager>(music, ("musicSource", musicSource));

        GameObject menu = Make("StartMenu");
        StartMenu startMenu = menu.AddComponent<StartMenu>();
        // The listeners are bound to StartMenu's methods when the scene is built; the click
        // command invokes them by the button's name.
        AddButton("Start", menu.transform, startMenu.LoadNextScene);
        AddButton("Quit", menu.transform, startMenu.QuitGame);
    }

    private static void SampleScene()
    {
        GameObject player = Make("Player");
        // PermaShopNPC checks this tag when the player enters or leaves its trigger.
        player.tag = "Player";
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<BoxCollider2D>();
        SpriteRenderer playerSprite = AddSprite(player, "player");
        Animator animator = player.AddComponent<Animator>();
        PlayerMovement movement = player.AddComponent<PlayerMovement>();
        PlayerHealth health = player.AddComponent<PlayerHealth>();
        Inventory inventory = player.AddComponent<Inventory>();
        player.AddComponent<PlayerCurrency>();

        // The weapon sprite sits 0.6 units and the shoot point 1 unit along the pivot's x axis. As
        // children of the pivot, both move with it.
        GameObject pivot = Make("WeaponPivot", player.transform);
        SpriteRenderer weaponSprite = AddSprite(Make("Weapon", pivot.transform, 0.6f), null);
        WeaponAim aim = Add<WeaponAim>(pivot, ("weaponRenderer", weaponSprite), ("player", player.transform), ("weaponPivot", pivot.transform));
        PlayerCombat combat = Add<PlayerCombat>(player, ("weaponAim", aim));
        // owner and shootPoint are set directly rather than through Add's named fields.
        combat.owner = player;
        combat.shootPoint = Make("ShootPoint", pivot.transform, 1f).transform;

        // The camera is a child of the player, and MainCamera puts it at local z -10, so it
        // follows the player from behind the sprite plane.
        GameObject camera = MainCamera(player.transform);
        GameObject background = Make("Background");
        AddSprite(background, "background");
        Add<BackgroundScript>(camera, ("targetCamera", camera.transform), ("background", background.transform));

        GameObject hud = Make("HUD");
        // The slot icons are in the order HUDScript reads them: weapon 1, weapon 2, utility 1,
        // utility 2. utilityAmounts entries 0 and 1 belong to the two utility slots.
        Add<HUDScript>(hud, ("inventory", inventory), ("playerHealth", health),
            ("slotIcons", new[] { AddImage("HUDWeapon1", hud), AddImage("HUDWeapon2", hud), AddImage("HUDUtility1", hud), AddImage("HUDUtility2", hud) }),
            ("utilityAmounts", new[] { AddText("HUDUtility1Amount", hud), AddText("HUDUtility2Amount", hud) }),
            ("healthText", AddText("HUDHealth", hud)));
        Add<MinimapTimerUI>(hud, ("timerText", AddText("Timer", hud)));

        GameObject menuObject = Make("Menu");
        GameObject menuRoot = Make("MenuRoot", menuObject.transform);
        // MenuRoot starts inactive, so the tab buttons under it cannot be clicked until the menu
        // is shown.
        menuRoot.SetActive(false);
        GameObject inventoryPanel = Make("InventoryPanel", menuRoot.transform);
        var slotIcons = new Image[4];
        var slotNames = new TextMeshProUGUI[4];
        var slotAmounts = new TextMeshProUGUI[4];
        // Slots 1 to 4 follow the same weapon, weapon, utility, utility order that InventoryUI
        // indexes.
        for (int i = 0; i < 4; i++)
        {
            slotIcons[i] = AddImage("Slot" + (i + 1) + "Icon", inventoryPanel);
            slotNames[i] = AddText("Slot" + (i + 1) + "Name", inventoryPanel);
            slotAmounts[i] = AddText("Slot" + (i + 1) + "Amount", inventoryPanel);
        }
        InventoryUI inventoryUI = Add<InventoryUI>(inventoryPanel, ("inventory", inventory), ("slotIcons", slotIcons), ("slotNames", slotNames), ("slotAmounts", slotAmounts));
        MenuScript menu = Add<MenuScript>(menuObject, ("menuRoot", menuRoot), ("inventoryPanel", inventoryPanel),
            ("mapPanel", Make("MapPanel", menuRoot.transform)), ("settingsPanel", Make("SettingsPanel", menuRoot.transform)),
            ("navigationBarImage", AddImage("NavigationBar", menuRoot).gameObject), ("HUD", hud), ("inventoryUI", inventoryUI),
            ("inventorySprite", Blank("navInventory")), ("mapSprite", Blank("navMap")), ("settingsSprite", Blank("navSettings")),
            ("playerMovement", movement));
        AddButton("InventoryTab", menuRoot.transform, menu.ShowInventory);
        AddButton("MapTab", menuRoot.transform, menu.ShowMap);
        AddButton("SettingsTab", menuRoot.transform, menu.ShowSettings);

        // PlayerController is added only now because it needs the MenuScript built above.
        Add<PlayerController>(player, ("menuScript", menu), ("spriteRenderer", playerSprite), ("playerAnimator", animator));

        GameObject shopObject = Make("ShopUI");
        GameObject shopPanel = Make("ShopPanel", shopObject.transform);
        GameObject upgradePanel = Make("UpgradeShopPanel", shopObject.transform);
        // Both shop panels start hidden, so their buttons are unreachable by click until ShopUI
        // opens them.
        shopPanel.SetActive(false);
        upgradePanel.SetActive(false);
        ShopUI shop = Add<ShopUI>(shopObject, ("shopPanel", shopPanel), ("upgradeShopPanel", upgradePanel));
        AddButton("Close", shopPanel.transform, shop.CloseAll);
        UpgradeShopUI upgradeShop = Add<UpgradeShopUI>(upgradePanel, ("hud", hud));
        // coinsText is a public field and is set directly.
        upgradeShop.coinsText = AddText("Coins", upgradePanel);
        AddButton("BuyDamage", upgradePanel.transform, upgradeShop.BuyDamage);
        AddButton("BuyHealth", upgradePanel.transform, upgradeShop.BuyHealth);
        AddButton("BuySpeed", upgradePanel.transform, upgradeShop.BuySpeed);
        AddButton("CloseShop", upgradePanel.transform, upgradeShop.CloseShop);

        GameObject projectile = Make("Projectile");
        projectile.AddComponent<Rigidbody2D>();
        // A trigger collider, so projectiles raise trigger events instead of blocking movement.
        projectile.AddComponent<CircleCollider2D>().isTrigger = true;
        AddSprite(projectile, "projectile");
        projectile.AddComponent<Projectile>();
        Host.MarkPrefab(projectile);

        // One pool for each of the rarity values 0 to 4. Each pool holds a single blank sprite
        // whose name joins the rarity's name and "Weapon".
        var pools = new RaritySpritePool[5];
        for (int i = 0; i < pools.Length; i++)
        {
            pools[i] = new RaritySpritePool { rarity = (WeaponRarity)i, sprites = new[] { Blank((WeaponRarity)i + "Weapon") } };
        }
        Add<WeaponGenerator>(Make("WeaponGenerator"), ("projectilePrefab", projectile), ("spritesByRarity", pools));
        Make("WeaponManager").AddComponent<WeaponManager>();

        // LevelGenerator matches the candidate names against the prefabs' GameObject names, so
        // each string here must equal a name given in StartRoom, NormalRoom or BossRoom. A name
        // with no match logs an error and places no room.
        Add<LevelGenerator>(Make("LevelGenerator"), ("roomPrefabs", new[] { StartRoom(), NormalRoom(), BossRoom() }),
            ("startRooms", new[] { "StartRoom" }), ("normalRooms", new[] { "NormalRoom" }), ("bossRooms", new[] { "BossRoom" }),
            ("player", player.transform));
    }

    /// <summary>Shop keeper left, chest right, potion below, spikes above, a wall far right.</summary>
    private static GameObject StartRoom()
    {
        GameObject room = Make("StartRoom");
        // Marks this object as the root of the room.
        room.AddComponent<RoomDefiniton>();

        // The keeper's trigger lets PermaShopNPC register itself with the player's
        // PlayerController on contact.
        GameObject keeper = Make("ShopKeeper", room.transform, -3f);
        AddSprite(keeper, "shopKeeper");
        AddTrigger(keeper);
        // Both makes Interact call ShopUI.OpenBoth.
        Add<PermaShopNPC>(keeper, ("shopOpenType", ShopOpenType.Both));

        GameObject chest = Make("WeaponChest", room.transform, 3f);
        AddTrigger(chest);
        // The field name "Chest" is capitalized because that is how WeaponChest's field is
        // spelled.
        Add<WeaponChest>(chest, ("Chest", AddSprite(chest, "chestClosed")), ("openedChest", Blank("chestOpened")));

        // The potion's item data is created in code: it stacks up to 3 and heals 3.
        UtilityItemData potion = ScriptableObject.CreateInstance<UtilityItemData>();
        potion.name = potion.itemID = "HealthPotion";
        potion.itemName = "Health Potion";
        potion.icon = Blank("potion");
        potion.itemType = ItemType.Utility;
        potion.isStackable = true;
        potion.maxStackSize = 3;
        potion.healAmount = 3;
        GameObject pickup = Make("ItemPickup", room.transform, 0f, -3f);
        AddSprite(pickup, null);
        AddTrigger(pickup);
        Add<ItemPickkup>(pickup, ("item", potion));

        GameObject decorations = Make("Decorations", room.transform);
        var points = new Transform[4];
        for (int i = 0; i < points.Length; i++)
        {
            // This puts the four points at the room's corners: i=0 gives (-6,-4), 1 gives (-6,4),
            // 2 gives (6,-4) and 3 gives (6,4).
            points[i] = Make("DecorationPoint", decorations.transform, i < 2 ? -6f : 6f, i % 2 == 0 ? -4f : 4f).transform;
        }
        Add<DecorationPointSpawner>(decorations, ("decorationPrefabs", new[] { Decoration("Plant"), Decoration("Rock") }),
            ("decorationPoints", points), ("randomRotation", true));

        GameObject wall = Make("Wall", room.transform, 7f);
        // The layer is looked up by name, so queries that filter by a layer mask can tell walls
        // apart.
        wall.layer = LayerMask.NameToLayer("Wall");
        wall.AddComponent<BoxCollider2D>().size = new Vector2(1f, 8f);
        AddSprite(wall, "wall");

        GameObject crate = Make("Crate", room.transform, -6f, -1f);
        // The next two lines read a SpriteRenderer and a BoxCollider2D that are not added here, so
        // they must arrive with FitSpriteToBoxCollider2D.
        crate.AddComponent<FitSpriteToBoxCollider2D>();
        crate.GetComponent<SpriteRenderer>().sprite = Blank("crate");
        crate.GetComponent<BoxCollider2D>().size = new Vector2(2f, 1f);

        // Spikes three units above the centre that deal 2 damage.
        AddHazard("Spikes", room, 3f, 2);

        Host.MarkPrefab(room);
        return room;
    }

    private static GameObject NormalRoom()
    {
        GameObject room = Make("NormalRoom");
        room.AddComponent<RoomDefiniton>();
        AddSprite(room, "floor");
        // A pit that deals 10 damage, four units above the centre of the floor.
        AddHazard("Pit", room, 4f, 10);
        Host.MarkPrefab(room);
        return room;
    }

    private static GameObject BossRoom()
    {
        GameObject room = Make("BossRoom");
        room.AddComponent<RoomDefiniton>();

        GameObject boss = Make("Boss", room.transform, 3f);
        boss.tag = "Boss";
        AddSprite(boss, "boss");
        boss.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
        // The boss takes 10 damage to kill. BossDeathNotifier then raises OnDied and destroys the
        // boss.
        Add<BossDeathNotifier>(boss, ("health", 10));

        GameObject exit = Make("Exit", room.transform, 6f);
        AddSprite(exit, null);
        AddTrigger(exit);
        // The exit starts with no sprite. NextLevelScript receives both the locked and unlocked
        // sprites.
        Add<NextLevelScript>(exit, ("lockedSprite", Blank("exitLocked")), ("unlockedSprite", Blank("exitUnlocked")));

        Host.MarkPrefab(room);
        return room;
    }

    private static void GameOver()
    {
        MainCamera(null);
        RespawnScript respawn = Make("GameOverScreen").AddComponent<RespawnScript>();
        // Retry and Exit are bound to RespawnScript's methods.
        AddButton("Retry", respawn.transform, respawn.LoadNextScene);
        AddButton("Exit", respawn.transform, respawn.ExitGame);
    }

    private static void Victory()
    {
        MainCamera(null);
        VictoryScreenUI victory = Make("VictoryScreen").AddComponent<VictoryScreenUI>();
        // Title and Quit are bound to VictoryScreenUI's methods.
        AddButton("Title", victory.transform, victory.ExitToTitle);
        AddButton("Quit", victory.transform, victory.QuitGame);
    }

    private static GameObject Make(string name, Transform parent = null, float x = 0f, float y = 0f)
    {
        var go = new GameObject(name);
        // Passing false keeps the local values, so x and y are offsets from the parent. A null
        // parent makes a root object, and z always starts at 0.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0f);
        return go;
    }

    /// <summary>Adds a component and sets its serialized fields by name.</summary>
    private static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component
    {
        T component = go.AddComponent<T>();
        // Fields are set in the order given, each by one Host.Set call. The component is returned
        // so callers can set public fields or bind buttons to it.
        foreach ((string field, object value) in fields) Host.Set(component, field, value);
        return component;
    }

    private static GameObject MainCamera(Transform parent)
    {
        GameObject camera = Make("Main Camera", parent);
        camera.tag = "MainCamera";
        // This overwrites the zero position Make gave, putting the camera 10 units back.
        camera.transform.localPosition = new Vector3(0f, 0f, -10f);
        camera.AddComponent<Camera>();
        return camera;
    }

    private static GameObject Decoration(string name)
    {
        GameObject decoration = Make(name);
        AddSprite(decoration, name.ToLowerInvariant());
        Host.MarkPrefab(decoration);
        return decoration;
    }

    private static Sprite Blank(string name)
    {
        // 32 by 32 pixels with a centred pivot; at the default 100 pixels per unit, the sprite is
        // 0.32 units on each side.
        Sprite sprite = Sprite.Create(new Texture2D(32, 32), new Rect(0f, 0f, 32f, 32f), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    private static AudioClip Clip(string name) => new AudioClip { name = name };

    private static SpriteRenderer AddSprite(GameObject go, string sprite)
    {
        SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
        // A null name leaves the renderer without a sprite, as for the weapon, the pickup and the
        // exit.
        renderer.sprite = sprite == null ? null : Blank(sprite);
        return renderer;
    }

    /// <summary>A long-lived projectile with no owner: it hurts the player who walks into it, once.</summary>
    private static void AddHazard(string name, GameObject room, float y, int damage)
    {
        GameObject hazard = Make(name, room.transform, 0f, y);
        AddSprite(hazard, name.ToLowerInvariant());
        hazard.AddComponent<CircleCollider2D>().isTrigger = true;
        // A lifetime of 100000 seconds keeps the hazard for the rest of any realistic session.
        Add<Projectile>(hazard, ("lifetime", 100000f), ("damage", damage));
    }

    private static void AddTrigger(GameObject go) => go.AddComponent<BoxCollider2D>().isTrigger = true;
    private static Image AddImage(string name, GameObject parent) => Make(name, parent.transform).AddComponent<Image>();
    private static TextMeshProUGUI AddText(string name, GameObject parent) => Make(name, parent.transform).AddComponent<TextMeshProUGUI>();

    private static void AddButton(string name, Transform parent, Action onClick)
    {
        Make(name, parent).AddComponent<Button>().onClick.AddListener(onClick);
    }
}
