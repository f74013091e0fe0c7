/*
 * Builds the whole menu scene in one fixed pass, for Program to load and then drive. A Services
 * object gets the backend components, and the account is logged in between adding PlayFabServer
 * and the rest. Weapon and reward templates go under an inactive Prefabs root. Every manager,
 * menu, panel and popup goes under an inactive UI root, and their fields are wired to the child
 * objects the small helpers create. Once the wiring is done, UI is switched on and the store is
 * requested. Object names matter: Program prints state by name path and finds tap targets by name.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Plays the part of Unity's scene loading, since engine scenes are not shipped: logs the player
/// in through the backend, builds the menu scene with every component's fields set as the scene
/// file would, then wakes it. Art is blank sprites and meshes.
/// </summary>
public static class Scene
{
    public static void Build(string accountFile)
    {
        Engine.Reset();

        // The services come first: the player is logged in before any menu wakes.
        GameObject services = new GameObject("Services");
        services.AddComponent<PlayFabServer>();
        PlayFabServer.Get.LoginWithAccount(accountFile);
        services.AddComponent<Sound>();
        services.AddComponent<AdsManager>();
        services.AddComponent<Login>();
        services.AddComponent<Matchmaking>();
        services.AddComponent<SocialManager>();
        services.AddComponent<AnalyticsEvents>();
        services.AddComponent<AnalyticsManager>();
        services.AddComponent<PadInputUnity>();
        IAPManager iap = services.AddComponent<IAPManager>();

        // Prefabs stays switched off, so the weapon, medal, gem and skin templates made under it
        // are never awake in the scene itself. In Program's output they show under the Prefabs
        // path as off.
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);

        // The menu wakes once every field is set.
        GameObject ui = new GameObject("UI");
        // Children made later with Obj's default active flag are only on in themselves. They stay
        // asleep inside this inactive root until the SetActive(true) near the end, so no script
        // under UI wakes with a field still unset.
        ui.SetActive(false);

        #region MANAGERS
        // Managers is a plain holder. Each manager component below is reached through the local
        // kept from AddComponent, not by looking it up.
        GameObject managers = Obj(ui, "Managers");
        WeaponsManager weapons = managers.AddComponent<WeaponsManager>();
        // List order is relied on below. Index 0 is Pistol and index 1 is Smg, read back for the
        // starting primary and secondary weapons and for the weapon card. Reordering the list
        // changes all three.
        weapons.Weapons = new List<GameObject>
        {
            WeaponPrefab(prefabs, "Pistol", RewardRarity.Common, Weapon.WeaponType.Secondary, false, 12, 2, 4, 12),
            WeaponPrefab(prefabs, "Smg", RewardRarity.Common, Weapon.WeaponType.Primary, false, 8, 1.5f, 10, 30),
            WeaponPrefab(prefabs, "Shotgun", RewardRarity.Rare, Weapon.WeaponType.Primary, false, 40, 5, 1.2f, 6),
            WeaponPrefab(prefabs, "Sniper", RewardRarity.Epic, Weapon.WeaponType.Primary, false, 90, 10, 0.8f, 5),
            WeaponPrefab(prefabs, "Minigun", RewardRarity.Legendary, Weapon.WeaponType.Primary, false, 10, 2, 20, 100),
            WeaponPrefab(prefabs, "Railgun", RewardRarity.Epic, Weapon.WeaponType.Primary, true, 120, 12, 0.5f, 3)
        };
        // Upgrades reads its numbers as (cards, medals) pairs. Common gives five entries: 10/20,
        // 20/50, 50/120, 100/300 and a closing 0/0. Rare gives four, Epic three and Legendary two,
        // each ending in 0/0.
        weapons.CommonWeapons = Upgrades(10, 20, 20, 50, 50, 120, 100, 300, 0, 0);
        weapons.RareWeapons = Upgrades(5, 50, 10, 120, 20, 300, 0, 0);
        weapons.EpicWeapons = Upgrades(2, 200, 5, 500, 0, 0);
        weapons.LegendaryWeapons = Upgrades(1, 1000, 0, 0);
        // Smg has WeaponType.Primary and Pistol has WeaponType.Secondary, so each slot gets a
        // weapon of its own type.
        weapons.PrimaryWeapon = weapons.Weapons[1];
        weapons.SecondaryWeapon = weapons.Weapons[0];

        SkinsManager skins = managers.AddComponent<SkinsManager>();
        // The last argument is the perk's name, and SkinData also names that perk's icon after it.
        // Only Robot is locked.
        skins.Skins = new List<Skin>
        {
            SkinData("Soldier", RewardRarity.Common, false, "PERK_SPEED"),
            SkinData("Ninja", RewardRarity.Rare, false, "PERK_STEALTH"),
            SkinData("Robot", RewardRarity.Epic, true, "PERK_ARMOR")
        };
        // One icon per skin, taken in Skins order, so PassiveAbilities[i] belongs to Skins[i].
        skins.PassiveAbilities = skins.Skins.ConvertAll(s => s.Perk.Icon);
        skins.DeadIcon = Art("Dead");
        skins.FacebookIcon = Art("Facebook");

        // Components added to an object that is inactive in the hierarchy stay asleep. These wake
        // together when UI is switched on.
        managers.AddComponent<PoolManager>();
        managers.AddComponent<MobileNativePopup>();
        managers.AddComponent<Cheats>();
        RewardsManager rewards = managers.AddComponent<RewardsManager>();
        MenuManager menus = managers.AddComponent<MenuManager>();
        NotificationManager notifications = managers.AddComponent<NotificationManager>();
        #endregion

        #region 3D CAMERA
        // Camera3D carries both the listener and the camera animator. The chest model is a child
        // with its own Animator.
        GameObject camera = Obj(ui, "Camera3D");
        camera.AddComponent<AudioListener>();
        CameraChestRewards cameraMoves = camera.AddComponent<CameraChestRewards>();
        cameraMoves.CameraAnimator = camera.AddComponent<Animator>();
        RewardChestFX chestModel = Add<RewardChestFX>(camera, "ChestModel");
        chestModel.ChestAnimator = chestModel.gameObject.AddComponent<Animator>();
        #endregion

        #region MAIN MENU
        // MainPanel starts as a root with no parent. MakeMenu moves it under the MainMenu object,
        // so it ends up inside UI.
        GameObject main = Obj(null, "MainPanel");
        Menu mainMenu = MakeMenu(ui, "MainMenu", main);

        MainMenu chestButton = Add<MainMenu>(main, "ChestButton");
        chestButton.ChestButtonAnimator = chestButton.gameObject.AddComponent<Animator>();
        // The out argument writes the badge's Count text straight into the ChestCount field. The
        // badge object itself is not kept.
        Badge(chestButton.gameObject, "Badge", out chestButton.ChestCount);

        PlayMode playMode = Add<PlayMode>(main, "PlayMode");
        playMode.ModeImage = playMode.gameObject.AddComponent<Image>();
        // Two mode sprites in a fixed order: solo at index 0, squad at index 1.
        playMode.ModeSprites = new[] { Art("ModeSolo"), Art("ModeSquad") };

        // The XP fill is the third child of the third child.
        PlayerSlot playerSlot = Add<PlayerSlot>(main, "PlayerSlot");
        playerSlot.PlayerName = Tmp(playerSlot.gameObject, "Name");
        playerSlot.ProfilePic = Add<Image>(playerSlot.gameObject, "Picture");
        GameObject level = Obj(playerSlot.gameObject, "Level");
        playerSlot.LevelText = Tmp(level, "LevelText");
        // XpBack is created only to sit between LevelText and XpFill, which puts XpFill at child
        // index 2 of Level. Level is also index 2 of PlayerSlot, after Name and Picture. Adding or
        // reordering a child before either one moves the fill.
        Obj(level, "XpBack");
        Add<Image>(level, "XpFill");
        playerSlot.Medals = Tmp(playerSlot.gameObject, "Medals");
        playerSlot.Gems = Tmp(playerSlot.gameObject, "Gems");
        // The XP thresholds start as an empty list. Nothing here fills it.
        playerSlot.XpNeeded = new List<int>();

        // The top bar stands beside the menus, so it follows the player whichever menu is shown.
        TopBar topBar = Add<TopBar>(ui, "TopBar");
        // Each badge is a child of TopBar holding a Text named Count. The call returns the badge
        // object and hands back its text through out, filling two fields per tab.
        topBar.SkinsNotifications = Badge(topBar.gameObject, "Skins", out topBar.SkinsNotificationsText);
        topBar.WeaponsNotifications = Badge(topBar.gameObject, "Weapons", out topBar.WeaponsNotificationsText);
        topBar.WeaponsUpgradeNotifications = Badge(topBar.gameObject, "Upgrades", out topBar.WeaponsUpgradeNotificationsText);
        topBar.SocialNotifications = Badge(topBar.gameObject, "Social", out topBar.SocialNotificationsText);
        topBar.ShopNotifications = Badge(topBar.gameObject, "Shop", out topBar.ShopNotificationsText);

        // The Version text is made as a sibling under MainPanel, not inside SocialLinks, and is
        // only referenced from there.
        Add<SocialMediaLinks>(main, "SocialLinks").Version = Add<Text>(main, "Version");

        UIChestsBox chestBox = Add<UIChestsBox>(main, "ChestBox");
        // Four slots whose index matches slotNames: 0 Free, 1 Bronze, 2 Silver, 3 Gold.
        chestBox.Chests = new ChestOnClick[4];
        string[] slotNames = { "FreeChest", "BronzeChest", "SilverChest", "GoldChest" };
        for (int i = 0; i < chestBox.Chests.Length; i++)
        {
            ChestOnClick chest = Add<ChestOnClick>(chestBox.gameObject, slotNames[i]);
            // Button and slot script share one object. Count is a child text that the slot hides
            // when it holds no chests.
            chest.Button = chest.gameObject.AddComponent<Button>();
            chest.CountText = Tmp(chest.gameObject, "Count");
            chestBox.Chests[i] = chest;
        }
        chestBox.FreeChestTimerObject = Obj(chestBox.gameObject, "FreeChestTimer");
        chestBox.FreeChestTimerTxt = Tmp(chestBox.FreeChestTimerObject, "Text");

        // The play box gets the chest box's GameObject, not its UIChestsBox component.
        Add<UIPlayBox>(main, "PlayBox").ChestBox = chestBox.gameObject;
        UILittleNotification notification = Add<UILittleNotification>(main, "Notification");
        notification.Label = Add<Text>(notification.gameObject, "Label");
        Add<SwitchOnOffToggle>(main, "Toggle");
        // The new-skin mark is a sibling under MainPanel, not a child of the card.
        Add<SkinNew>(main, "SkinCard").IsNew = Obj(main, "SkinNewMark");

        // The progress bar's fill is its first child.
        ProgressBar weaponCard = Add<ProgressBar>(main, "WeaponCard");
        // Fill is added before Count, Level and New so that it stays the card's first child.
        Add<SpriteRenderer>(weaponCard.gameObject, "Fill");
        // Weapons[1] is the Smg template, an object under the inactive Prefabs root.
        weaponCard.Weapon = weapons.Weapons[1].GetComponent<Weapon>();
        weaponCard.CurrentCount = Add<TextMesh>(weaponCard.gameObject, "Count");
        weaponCard.Level = Add<TextMesh>(weaponCard.gameObject, "Level");
        weaponCard.IsNew = Obj(weaponCard.gameObject, "New");
        // The two bar colours, as RGB in 0 to 1.
        weaponCard.DefaultProgressBarColor = new Color(0.2f, 0.6f, 1f);
        weaponCard.FullProgressBarColor = new Color(0.3f, 0.9f, 0.3f);

        UnlockReward unlock = Add<UnlockReward>(main, "UnlockReward");
        unlock.MainSprite = Add<Image>(unlock.gameObject, "Main");
        // Skin and weapon details live in two separate tooltip objects. Each field below is a
        // child of its own tooltip, not of UnlockReward.
        unlock.SkinTooltip = Obj(unlock.gameObject, "SkinTooltip");
        unlock.Skin = Add<Image>(unlock.SkinTooltip, "Skin");
        unlock.PerkName = Add<Text>(unlock.SkinTooltip, "PerkName");
        unlock.PerkDesc = Add<Text>(unlock.SkinTooltip, "PerkDesc");
        unlock.SkinName = Add<Text>(unlock.SkinTooltip, "SkinName");
        unlock.PerkSprite = Add<Image>(unlock.SkinTooltip, "Perk");
        unlock.WeaponTooltip = Obj(unlock.gameObject, "WeaponTooltip");
        unlock.Weapon = Add<Image>(unlock.WeaponTooltip, "Weapon");
        unlock.Damage = Add<Text>(unlock.WeaponTooltip, "Damage");
        unlock.FireRate = Add<Text>(unlock.WeaponTooltip, "FireRate");
        unlock.Ammo = Add<Text>(unlock.WeaponTooltip, "Ammo");
        unlock.WeaponName = Add<Text>(unlock.WeaponTooltip, "WeaponName");

        UIAvatar avatar = Avatar(main, "FriendAvatar", AvatarType.FRIEND);
        // The ready check starts hidden. Only the friend avatar gets a ready mark and a tooltip.
        avatar.CheckYes = Obj(avatar.gameObject, "Ready", false);
        avatar.Tooltip = Add<Text>(avatar.gameObject, "Tooltip");
        // The group avatar gets only what Avatar builds.
        Avatar(main, "GroupAvatar", AvatarType.GROUP);

        // The tutorial's steps are its children.
        Tutorial tutorial = Add<Tutorial>(main, "Tutorial");
        tutorial.gameObject.AddComponent<Image>();
        // Five steps in child order: GoToChests, OpenChest, Play, Weapons, Upgrade.
        tutorial.GoToChests = Obj(tutorial.gameObject, "GoToChests");
        tutorial.OpenChest = Obj(tutorial.gameObject, "OpenChest");
        tutorial.Play = Obj(tutorial.gameObject, "Play");
        tutorial.Weapons = Obj(tutorial.gameObject, "Weapons");
        tutorial.Upgrade = Obj(tutorial.gameObject, "Upgrade");
        #endregion

        #region SHOP
        ShopMenu shop = Add<ShopMenu>(ui, "Shop");
        shop.MedalTiles = new List<UIMedalShop>();
        // Two medal tiles. Their icons are named Medals0 and Medals1, and the i == 1 test shows
        // BestValue on the second tile only.
        for (int i = 0; i < 2; i++)
        {
            UIMedalShop tile = Add<UIMedalShop>(shop.gameObject, "MedalTile" + i);
            tile.Name = Tmp(tile.gameObject, "Name");
            tile.Price = Tmp(tile.gameObject, "Price");
            tile.MedalAmount = Tmp(tile.gameObject, "Medals");
            tile.MedalImage = Add<Image>(tile.gameObject, "Icon");
            tile.MedalImage.sprite = Art("Medals" + i);
            tile.BestValue = Obj(tile.gameObject, "BestValue", i == 1);
            shop.MedalTiles.Add(tile);
        }
        // The little bundle starts hidden, and its texts and images are children of it.
        shop.LittleBundle = Add<UILittleBundleShop>(shop.gameObject, "LittleBundle", false);
        shop.LittleBundle.Text = Tmp(shop.LittleBundle.gameObject, "Title");
        shop.LittleBundle.Price = Tmp(shop.LittleBundle.gameObject, "Price");
        shop.LittleBundle.Description = Tmp(shop.LittleBundle.gameObject, "Description");
        shop.LittleBundle.TimeLeft = Tmp(shop.LittleBundle.gameObject, "TimeLeft");
        shop.LittleBundle.SkinImage = Add<Image>(shop.LittleBundle.gameObject, "Skin");
        shop.LittleBundle.ItemImage = Add<Image>(shop.LittleBundle.gameObject, "Item");
        // The false here is IsPopup, not an active flag. The shop's big bundle object is made
        // active.
        shop.BigBundle = BigBundle(shop.gameObject, false);
        shop.VideoGem = Add<UIResultAd>(shop.gameObject, "VideoGem", false);
        // Both watch-ad entries in this scene are set to 10 gems.
        shop.VideoGem.Gems = 10;
        #endregion

        #region GAME AND CHEST MENUS
        // The game menu's panel starts hidden and holds only the scroll area MakeMenu adds.
        Menu gameMenu = MakeMenu(ui, "GameMenu", Obj(null, "GamePanel", false));

        GameObject chestPanel = Obj(null, "ChestPanel", false);
        Menu chestMenu = MakeMenu(ui, "ChestMenu", chestPanel);
        // Five chest sprites: the four slot rarities in chest-box order, then Daily.
        rewards.ChestsSprites = new[] { Art("ChestFree"), Art("ChestBronze"), Art("ChestSilver"), Art("ChestGold"), Art("ChestDaily") };
        rewards.MedalPrefab = Obj(prefabs, "Medal");
        rewards.GemPrefab = Obj(prefabs, "Gem");
        rewards.SkinPrefab = Obj(prefabs, "SkinModel");
        // Torso and Legs are mesh holders under the skin template, which itself sits under the
        // inactive Prefabs root.
        Add<MeshFilter>(rewards.SkinPrefab, "Torso");
        Add<MeshFilter>(rewards.SkinPrefab, "Legs");
        rewards.BottomBoxAnimator = Add<Animator>(chestPanel, "BottomBox");
        rewards.ChestRewardsCamMovement = cameraMoves;
        rewards.GetAnotherChestButton = Add<UIResultAd>(chestPanel, "GetAnotherChest", false).gameObject;

        // A slot per reward: the reward's model goes in its first child.
        rewards.RewardsTransform = Obj(chestPanel, "Rewards").transform;
        rewards.UIRewards = new List<UIReward>();
        for (int i = 0; i < 4; i++)
        {
            UIReward reward = Add<UIReward>(rewards.RewardsTransform.gameObject, "Reward" + i, false);
            // Model is added first so it is child 0. Background is a component on the slot itself,
            // not a child, so it does not shift the children.
            Obj(reward.gameObject, "Model");
            reward.Background = reward.gameObject.AddComponent<Image>();
            reward.Name = Tmp(reward.gameObject, "Name");
            reward.Count = Tmp(reward.gameObject, "Count");
            reward.NewMark = Obj(reward.gameObject, "New");
            reward.DuplicateMark = Obj(reward.gameObject, "Duplicate");
            rewards.UIRewards.Add(reward);
        }
        #endregion

        #region RESULTS
        // The results panel starts as an inactive root. It is moved under Results before any of
        // its texts are added.
        GameObject resultsPanel = Obj(null, "ResultsPanel", false);
        UIResults results = Add<UIResults>(ui, "Results");
        resultsPanel.transform.SetParent(results.transform);
        results.ObjectsToDeactivate = new[] { resultsPanel };
        // An empty array, unlike MakeMenu, which gives each menu one scroll area.
        results.ScrollRectsToDeactivate = new ScrollRect[0];
        results.KilledBy = Tmp(resultsPanel, "KilledBy");
        results.Kills = Tmp(resultsPanel, "Kills");
        results.Score = Tmp(resultsPanel, "Score");
        results.TimeAlive = Tmp(resultsPanel, "TimeAlive");
        results.LeaderboardTime = Tmp(resultsPanel, "LeaderboardTime");
        results.ExperienceGain = Tmp(resultsPanel, "ExperienceGain");
        results.ExperienceCount = Tmp(resultsPanel, "ExperienceCount");
        results.CurrentLevel = Tmp(resultsPanel, "CurrentLevel");
        results.NextLevel = Tmp(resultsPanel, "NextLevel");
        results.MedalsWon = Tmp(resultsPanel, "MedalsWon");
        results.ExperienceBarFill = Add<Image>(resultsPanel, "XpFill");
        results.NextChest = Add<Image>(resultsPanel, "NextChest");
        results.DoubleMedals = Add<UIResultAd>(resultsPanel, "DoubleMedals").gameObject;
        // ResultBundle starts hidden, and WatchAd and TryWeapon inside it start hidden too. The
        // popup big bundle is active itself but stays unseen while its parent is off.
        results.ResultBundle = Obj(resultsPanel, "ResultBundle", false);
        results.WatchAd = Add<UIResultAd>(results.ResultBundle, "WatchAd", false);
        results.WatchAd.Gems = 10;
        results.TryWeapon = Add<UITryVideo>(results.ResultBundle, "TryWeapon", false);
        results.TryWeapon.WeaponImage = Add<Image>(results.TryWeapon.gameObject, "Weapon");
        results.TryWeapon.WeaponName = Tmp(results.TryWeapon.gameObject, "Name");
        results.BigBundle = BigBundle(results.ResultBundle, true);
        #endregion

        #region POPUPS
        // The level-up and shop popups start hidden. The friend notification starts shown.
        UILevelUpNotif levelUp = Add<UILevelUpNotif>(ui, "LevelUpPopup", false);
        levelUp.Chest = Add<Image>(levelUp.gameObject, "Chest");
        levelUp.LevelText = Tmp(levelUp.gameObject, "Level");

        UIShopPopup shopPopup = Add<UIShopPopup>(ui, "ShopPopup", false);
        shopPopup.Title = Tmp(shopPopup.gameObject, "Title");
        shopPopup.Price = Tmp(shopPopup.gameObject, "Price");
        shopPopup.Icon = Add<Image>(shopPopup.gameObject, "Icon");

        // The request panel shows who asks.
        UIFriendNotif friendNotif = Add<UIFriendNotif>(ui, "FriendNotif");
        friendNotif.NotificationAnim = friendNotif.gameObject.AddComponent<Animator>();
        friendNotif.Message = Add<Text>(friendNotif.gameObject, "Message");
        friendNotif.FriendOnline = Obj(friendNotif.gameObject, "FriendOnline");
        // The requester's name and picture live on a UIInfo object. NotificationManager's friend
        // panel only stores that object's GameObject.
        UIInfo requester = Add<UIInfo>(friendNotif.gameObject, "FriendRequest");
        requester.Name = Add<Text>(requester.gameObject, "Name");
        requester.Avatar = Add<Image>(requester.gameObject, "Picture");
        friendNotif.FriendRequest = requester.gameObject;
        friendNotif.FriendNewRequestSent = Obj(friendNotif.gameObject, "FriendNewRequestSent");

        Add<UIDailyRewards>(ui, "DailyRewards");

        // LevelUp takes the GameObject, while ShopPopup and FriendNotif take the components.
        notifications.LevelUp = levelUp.gameObject;
        notifications.ShopPopup = shopPopup;
        notifications.FriendNotif = friendNotif;
        #endregion

        menus.MenuBars = Add<Image>(ui, "MenuBars");
        menus.Shop = shop;
        menus.IAP = iap;
        menus.ResultsScreen = results;
        menus.UI3DCamera = camera;
        // The snapshot is only given the name Menu.
        menus.MenuSnapshot = new AudioMixerSnapshot { name = "Menu" };
        // Menus are listed in the order built: main, game, chest.
        menus.Menus = new[] { mainMenu, gameMenu, chestMenu };
        menus.WaitingPanel = Obj(ui, "WaitingPanel", false);
        menus.LoginPopup = Obj(ui, "LoginPopup", false);

        // Switching UI on wakes, in the same pass, every component created under it that is active
        // in itself.
        ui.SetActive(true);

        // The store arrives once the play box listens for it.
        PlayFabServer.Get.GetStoreItems();
    }

    #region HELPERS
    /// <summary>
    /// A null parent leaves the object as a scene root. Activity is set last and only sets the
    /// object's own flag: it still sleeps while any parent is off.
    /// </summary>
    private static GameObject Obj(GameObject parent, string name, bool active = true)
    {
        GameObject gameObject = new GameObject(name);
        if (parent != null)
            gameObject.transform.SetParent(parent.transform);
        gameObject.SetActive(active);
        return gameObject;
    }

    /// <summary>
    /// Makes a named child and puts one new component of T on it. When active is false, the
    /// component is created on a switched-off object.
    /// </summary>
    private static T Add<T>(GameObject parent, string name, bool active = true) where T : Component, new()
    {
        return Obj(parent, name, active).AddComponent<T>();
    }

    /// <summary>
    /// TextMeshProUGUI text is what Program reads second, after any UI Text on the same object.
    /// </summary>
    private static TextMeshProUGUI Tmp(GameObject parent, string name)
    {
        return Add<TextMeshProUGUI>(parent, name);
    }

    /// <summary>
    /// A badge: an object shown or hidden, holding its count.
    /// </summary>
    private static GameObject Badge(GameObject parent, string name, out Text count)
    {
        // The badge is made active, so it is shown by default.
        GameObject badge = Obj(parent, name);
        count = Add<Text>(badge, "Count");
        return badge;
    }

    /// <summary>
    /// An avatar: its picture, the waiting dots and the leader mark.
    /// </summary>
    private static UIAvatar Avatar(GameObject parent, string name, AvatarType type)
    {
        // The image starts on the default sprite, so Program prints "sprite DefaultAvatar" until
        // something changes it. The waiting dots and leader mark start hidden.
        UIAvatar avatar = Add<UIAvatar>(parent, name);
        avatar.Type = type;
        avatar.Avatar = avatar.gameObject.AddComponent<Image>();
        avatar.DefaultAvatar = Art("DefaultAvatar");
        avatar.Avatar.sprite = avatar.DefaultAvatar;
        avatar.WaitingAnim = Obj(avatar.gameObject, "Waiting", false);
        Add<Animator>(avatar.WaitingAnim, "Dots");
        avatar.LeaderSprite = Obj(avatar.gameObject, "Leader", false);
        return avatar;
    }

    /// <summary>
    /// Each call makes a new blank Sprite carrying only a name. Two calls with the same name give
    /// separate objects that print the same, since Program prints sprites by name.
    /// </summary>
    private static Sprite Art(string name)
    {
        return new Sprite { name = name };
    }

    /// <summary>
    /// A menu that swipes its panel, and the panel's scroll area, in and out.
    /// </summary>
    private static Menu MakeMenu(GameObject parent, string name, GameObject panel)
    {
        // The panel moves under the menu before the Scroll child is added to it. The panel is the
        // only object the menu switches and Scroll the only scroll area.
        Menu menu = Add<Menu>(parent, name);
        panel.transform.SetParent(menu.transform);
        menu.ObjectsToDeactivate = new[] { panel };
        menu.ScrollRectsToDeactivate = new[] { Add<ScrollRect>(panel, "Scroll") };
        return menu;
    }

    /// <summary>
    /// Each template is an object under Prefabs. Its sprites are named after the weapon, plus "ISO"
    /// for the second one. It gets a BulletAnchor child with a LaserSight and an Effects child.
    /// </summary>
    private static GameObject WeaponPrefab(GameObject prefabs, string name, RewardRarity rarity, Weapon.WeaponType type, bool locked, float damage, float damageByLevel, float fireRate, int ammo)
    {
        Weapon weapon = Add<Weapon>(prefabs, name);
        weapon.Rarity = rarity;
        weapon.Type = type;
        weapon.Config = new WeaponConfig { Locked = locked, Damage = damage, DamageByLevel = damageByLevel, FireRate = fireRate, Ammo = ammo };
        weapon.WeaponSprite = Art(name);
        weapon.WeaponISOSprite = Art(name + "ISO");
        weapon.BulletAnchor = Add<LaserSight>(weapon.gameObject, "BulletAnchor").gameObject;
        weapon.ParticleEffects = Obj(weapon.gameObject, "Effects");
        return weapon.gameObject;
    }

    /// <summary>
    /// Pairs of cards and medals, a pair per level.
    /// </summary>
    private static List<WeaponUpgrade> Upgrades(params int[] cardsAndMedals)
    {
        // Needs an even count. With an odd one, the last cardsAndMedals[i + 1] falls outside the
        // array and the indexer throws. For example, (5, 50, 10, 120) gives two entries, 5/50 and
        // 10/120.
        List<WeaponUpgrade> upgrades = new List<WeaponUpgrade>();
        for (int i = 0; i < cardsAndMedals.Length; i += 2)
        {
            upgrades.Add(new WeaponUpgrade { CardsRequired = cardsAndMedals[i], MedalsRequired = cardsAndMedals[i + 1] });
        }
        return upgrades;
    }

    private static Skin SkinData(string name, RewardRarity rarity, bool locked, string perk)
    {
        // The perk is named by the id passed in, and its icon sprite uses the same name. The two
        // meshes are named after the skin plus Torso or Legs, for example SoldierTorso.
        return new Skin
        {
            Name = name,
            Sprite = Art(name),
            Perk = new Perk { Name = perk, Icon = Art(perk) },
            Rarity = rarity,
            Locked = locked,
            TorsoMenu = new Mesh { name = name + "Torso" },
            Legs = new Mesh { name = name + "Legs" }
        };
    }

    private static UIBigBundleShop BigBundle(GameObject parent, bool isPopup)
    {
        // Each of the four item images is a child of the bundle, and each quantity text is a child
        // of its image, not of the bundle. The Disabled image starts hidden.
        UIBigBundleShop bundle = Add<UIBigBundleShop>(parent, "BigBundle");
        bundle.IsPopup = isPopup;
        bundle.SoftSprite = Art("Medals");
        bundle.Button = bundle.gameObject.AddComponent<Button>();
        bundle.Disabled = Add<Image>(bundle.gameObject, "Disabled", false);
        bundle.Price = Tmp(bundle.gameObject, "Price");
        bundle.Images = new Image[4];
        bundle.Quantities = new TextMeshProUGUI[4];
        for (int i = 0; i < 4; i++)
        {
            bundle.Images[i] = Add<Image>(bundle.gameObject, "Item" + i);
            bundle.Quantities[i] = Tmp(bundle.Images[i].gameObject, "Quantity");
        }
        return bundle;
    }
    #endregion
}
