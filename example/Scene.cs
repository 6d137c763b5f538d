/*
 * Builds the game's object graph in code and wires the components' fields to what it creates.
 * Build resets the host, makes the manager object, then the rate dialog, splash, menu, playground
 * and how-to-play layouts, and only then calls Host.Begin, so each component's fields are filled
 * before it starts. Make is the shared factory for positioned objects with optional sprites, and
 * Touchable, Trigger, Layout and Button add colliders, tags, controllers and button sprites to
 * what Make returns. BuildMenu hands back the purchase button, which Build gives to ManagerGoogle.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds in code, once, what Unity would load from the game's scene: every object a field of the
/// game's components names, with placeholder sprites and clips, tags, the touch layer and prefabs.
/// Raycasts pick the lowest z, so z orders what a tap reaches first.
/// </summary>
public static class Scene
{
    /// <summary>
    /// InputManager's mask selects this layer: 1 &lt;&lt; 8 is 256, so colliders on any other layer
    /// are left out of the mask. Touchable and the item prefab put objects here.
    /// </summary>
    public const int TouchLayer = 8;

    /// <summary>Empties the engine, seeds Random, builds the scene and runs Awake; no frame runs yet.</summary>
    public static void Build(int seed)
    {
        // Comes before any object is made, so everything created below lands in the emptied engine
        // and Random is already seeded.
        Host.Reset(seed);

        // The managers share this one object at the origin, and none of them gets a sprite or a
        // collider.
        GameObject managers = Make("GameManager", null, 0, 0);
        GameManager game = managers.AddComponent<GameManager>();
        managers.AddComponent<InputManager>().touchInputMask = 1 << TouchLayer;
        managers.AddComponent<Languages>();
        managers.AddComponent<LanguageAudio>();
        ManagerGoogle google = managers.AddComponent<ManagerGoogle>();
        // The fade screen has the lowest z in the scene, -9.5 against -8.5 for the rate dialog's
        // buttons, but it gets no collider, so raycasts from taps do not stop at it.
        game.fadeScreen = Make("FadeScreen", null, 0, 0, -9.5f, "fade");
        game.fadeScreen.GetComponent<SpriteRenderer>().color = Color.black;

        BuildRateDialog();
        Layout<SplashController>("Splash");
        // GameObject.Find needs the Splash root made on the line above, so these two lines keep
        // their order. The logo becomes its child at the origin.
        Make("Logo", GameObject.Find("Splash").transform, 0, 0, 0, "splash");
        // BuildMenu returns the Purchase button's object, and google was made above so it can take
        // it here.
        google.purchase_btn = BuildMenu();
        BuildPlayground();
        BuildHowToPlay();

        // Called only after all the builders above have set their fields, so no component starts
        // with a reference still unset.
        Host.Begin();
    }

    /// <summary>
    /// The parent is set first, and transform.position is a world position, so x, y and z are world
    /// coordinates, not offsets from the parent. A child made at (0, 0) under a parent at (0, 8)
    /// sits 8 units below it.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x, float y, float z = 0, string sprite = null)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = new Vector3(x, y, z);
        // An empty name gives a renderer whose sprite the game sets later.
        if (sprite != null)
        {
            go.AddComponent<SpriteRenderer>().sprite = sprite == "" ? null : new Sprite(sprite);
        }
        return go;
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip(name);
    }

    static AudioClip[] Clips(params string[] names)
    {
        return names.Select(Clip).ToArray();
    }

    static Sprite[] Sprites(params string[] names)
    {
        return names.Select(n => new Sprite(n)).ToArray();
    }

    /// <summary>A collider on the touch layer; with nothing that takes input it blocks what lies behind.</summary>
    static GameObject Touchable(GameObject go, float width, float height)
    {
        go.layer = TouchLayer;
        go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return go;
    }

    /// <summary>
    /// Sets the tag, adds a trigger collider of type T and returns it so the caller can size it.
    /// The glove's collider is never sized and keeps whatever size it starts with.
    /// </summary>
    static T Trigger<T>(GameObject go, string tag) where T : Collider2D, new()
    {
        go.tag = tag;
        T collider = go.AddComponent<T>();
        collider.isTrigger = true;
        return collider;
    }

    /// <summary>
    /// The controller sits on the root it creates, so self and the controller's gameObject are one
    /// object, at the origin with no parent.
    /// </summary>
    static T Layout<T>(string name) where T : BaseController, new()
    {
        GameObject root = Make(name, null, 0, 0);
        T controller = root.AddComponent<T>();
        controller.self = root;
        return controller;
    }

    /// <summary>
    /// Makes a 1 by 1 touchable with the "button" sprite, then takes the button's own sprites from
    /// the type name in lower case. Button.RateNow uses "button_ratenow" and "button_ratenow_down",
    /// and a radio button uses four: "_on", "_on_down", "_off" and "_off_down".
    /// </summary>
    static ButtonController Button(ButtonController.Button type, string name, Transform parent, float x, float y, float z, bool radio = false)
    {
        GameObject go = Touchable(Make(name, parent, x, y, z, "button"), 1, 1);
        ButtonController button = go.AddComponent<ButtonController>();
        button.type = type;
        button.radio = radio;
        string image = "button_" + type.ToString().ToLower();
        button.sprites = radio ? Sprites(image + "_on", image + "_on_down", image + "_off", image + "_off_down")
            : Sprites(image, image + "_down");
        button.click_sound = Clip("click");
        return button;
    }

    static void BuildRateDialog()
    {
        RateMeDialog rate = Make("RateDialog", null, 0, 0).AddComponent<RateMeDialog>();
        rate.package_name = "com.example.catchitems";
        // The dialog's 6 by 4 collider at z -8 blocks what lies behind it. Its buttons sit lower,
        // at -8.5, so a tap on a button reaches the button first.
        rate.dialog = Touchable(Make("Dialog", rate.transform, 0, 0, -8, "rate_dialog"), 6, 4);
        Button(ButtonController.Button.RateNow, "RateNow", rate.dialog.transform, -1.2f, -1, -8.5f);
        Button(ButtonController.Button.RateLater, "RateLater", rate.dialog.transform, 1.2f, -1, -8.5f);
    }

    static GameObject BuildMenu()
    {
        MenuController menu = Layout<MenuController>("Menu");
        Transform root = menu.transform;
        // z sets the menu's stacking: the background at 5, the menu buttons and dog at -1, the
        // settings panel at -6 with its buttons at -6.5, and the chooser panel at -8 with its
        // entries and back button at -8.5. While a panel is shown, its collider covers the buttons
        // behind it.
        Make("MenuBackground", root, 0, 0, 5, "menu_background");
        menu.player = menu.gameObject.AddComponent<AudioSource>();
        menu.music = Clip("menu_music");
        // Spanish has no play button of its own: the menu falls back to English.
        menu.lang_sprites = new[] { Languages.Language.English, Languages.Language.Russian, Languages.Language.German }
            .Select(l => new MenuController.LangSprites { lang = l, sprites = Sprites("play_" + l, "play_" + l + "_down") }).ToArray();
        menu.play_btn = Button(ButtonController.Button.Play, "Play", root, 0, -0.5f, -1);
        menu.settings_btn = Button(ButtonController.Button.Settings, "Settings", root, 3, 4.5f, -1).gameObject;
        menu.tutorial_btn = Button(ButtonController.Button.Training, "Training", root, -3, 4.5f, -1).gameObject;

        Dog dog = Touchable(Make("Dog", root, -2, -3.5f, -1, "dog"), 1.5f, 1.5f).AddComponent<Dog>();
        dog.barking = Clips("bark_1", "bark_2");

        SettingsController settings = Make("SettingsController", root, 0, 0).AddComponent<SettingsController>();
        settings.settings_1 = Touchable(Make("SettingsPanel", root, 0, 0, -6, "settings_panel"), 7, 9);
        Transform panel = settings.settings_1.transform;
        Button(ButtonController.Button.Sounds, "Sounds", panel, -1.5f, 2.5f, -6.5f, true);
        Button(ButtonController.Button.Music, "Music", panel, 1.5f, 2.5f, -6.5f, true);
        Button(ButtonController.Button.Languages, "Languages", panel, -1.5f, 0.5f, -6.5f);
        Button(ButtonController.Button.Items, "Items", panel, 1.5f, 0.5f, -6.5f);
        settings.languages_icon = Make("LanguageIcon", panel, -1.5f, 1.4f, -6.5f, "flag").GetComponent<SpriteRenderer>();
        settings.items_icon = Make("ItemsIcon", panel, 1.5f, 1.4f, -6.5f, "items_icon").GetComponent<SpriteRenderer>();
        GameObject purchase = Button(ButtonController.Button.Purchase, "Purchase", panel, -1.5f, -1.5f, -6.5f).gameObject;
        Button(ButtonController.Button.Rate, "Rate", panel, 1.5f, -1.5f, -6.5f);
        Button(ButtonController.Button.Back, "SettingsBack", panel, 0, -3.5f, -6.5f);

        settings.settings_2 = Touchable(Make("ChooserPanel", root, 0, 0, -8, "chooser_panel"), 7, 10);
        Transform chooser = settings.settings_2.transform;
        settings.languages = Make("LanguageList", chooser, 0, 0, -8);
        settings.items = Make("ItemList", chooser, 0, 0, -8);
        Button(ButtonController.Button.Back, "ChooserBack", chooser, 0, -4.2f, -8.5f);

        // Makes one entry per Language value, in enum order, stacked 1.5 apart downward from y 3:
        // English 3, Russian 1.5, German 0, Spanish -1.5. languages_sprite is filled at the same
        // index.
        Languages.Language[] languages = (Languages.Language[])Enum.GetValues(typeof(Languages.Language));
        settings.languages_sprite = new SettingsController.LanguagesSprites[languages.Length];
        for (int i = 0; i < languages.Length; i++)
        {
            string name = languages[i].ToString();
            ChooseLanguage choose = Touchable(Make(name, settings.languages.transform, 0, 3 - i * 1.5f, -8.5f, "flag_" + name), 2, 1.2f)
                .AddComponent<ChooseLanguage>();
            choose.language = languages[i];
            choose.click = Clip("click");
            settings.languages_sprite[i] = new SettingsController.LanguagesSprites { lang = languages[i], sprite = new Sprite("flag_" + name) };
        }

        // Item icons fill a grid three wide, left to right and then down: x = -1.5 + (i % 3) * 1.5
        // and y = 3.5 - (i / 3) * 1.8 with integer division, so i = 4 lands at (0, 1.7).
        // items_sprites is filled at the same index.
        ItemsController.ItemType[] types = (ItemsController.ItemType[])Enum.GetValues(typeof(ItemsController.ItemType));
        settings.items_sprites = new SettingsController.ItemsSprites[types.Length];
        for (int i = 0; i < types.Length; i++)
        {
            string name = types[i].ToString();
            ChooseItems choose = Touchable(Make(name, settings.items.transform, -1.5f + i % 3 * 1.5f, 3.5f - i / 3 * 1.8f, -8.5f, "icon_" + name), 1.2f, 1.2f)
                .AddComponent<ChooseItems>();
            choose.type = types[i];
            choose.click = Clip("click");
            settings.items_sprites[i] = new SettingsController.ItemsSprites { item = types[i], sprite = new Sprite("icon_" + name) };
        }
        return purchase;
    }

    /// <summary>
    /// Nine sets of six sprite names. BuildPlayground pairs set i with the ItemType whose value is
    /// i, so the rows follow ItemType's order.
    /// </summary>
    static readonly string[][] names =
    {
        new[] { "cat", "cow", "duck", "horse", "pig", "sheep" },
        new[] { "apple", "banana", "cherry", "grape", "lemon", "pear" },
        new[] { "red", "green", "blue", "yellow", "orange", "purple" },
        new[] { "drum", "guitar", "piano", "trumpet", "violin", "flute" },
        new[] { "one", "two", "three", "four", "five", "six" },
        new[] { "carrot", "tomato", "potato", "onion", "pepper", "cabbage" },
        new[] { "letter_a", "letter_b", "letter_c", "letter_d", "letter_e", "letter_f" },
        new[] { "aries", "taurus", "gemini", "cancer", "leo", "virgo" },
        new[] { "hat", "shirt", "dress", "sock", "shoe", "scarf" },
    };

    static void BuildPlayground()
    {
        PlaygroundController play = Layout<PlaygroundController>("Playground");
        Transform root = play.transform;
        // Both backgrounds sit at z 5, behind everything else in the playground.
        play.backgrounds = new[] { Make("BackgroundForest", root, 0, 0, 5, "forest"), Make("BackgroundCity", root, 0, 0, 5, "city") };
        play.music_player = play.gameObject.AddComponent<AudioSource>();
        play.music = Clip("playground_music");
        play.move_down = Clips("screen_down");
        play.move_up = Clips("screen_up");
        play.winner_sound = Clip("win");
        // The hint objects are made without a parent and handed to Host.Prefab as templates.
        play.hint_left_right_prefab = Host.Prefab(Make("HintLeftRight", null, 0, 0, -1, "arrows_left_right"));
        play.hint_down_prefab = Host.Prefab(Make("HintDown", null, 0, 0, -1, "arrow_down"));

        // Three 20-unit-wide triggers cross the field at y -5.8, -2.5 and -0.5. Each carries its
        // own tag: ground, changer, monkey_steal.
        Trigger<BoxCollider2D>(Make("Ground", root, 0, -5.8f), "ground").size = new Vector2(20, 0.5f);
        Trigger<BoxCollider2D>(Make("Changer", root, 0, -2.5f), "changer").size = new Vector2(20, 0.3f);
        Trigger<BoxCollider2D>(Make("MonkeySteal", root, 0, -0.5f), "monkey_steal").size = new Vector2(20, 1);

        BuildCharacter(root);
        BuildMonkey(root);

        ItemsController items = play.gameObject.AddComponent<ItemsController>();
        items.container = Make("Container", root, 0, 0);
        items.lose_sound = Clip("lose");
        items.objects = new SpriteRenderer[0];
        items.sprites = names.Select((set, i) => new ItemsController.Sprites
        {
            type = (ItemsController.ItemType)i,
            // Animal and instrument sounds are the same in every language.
            multilanguage = i != 0 && i != 3,
            sprites = Sprites(set),
        }).ToArray();

        // The item prefab is put on the touch layer directly because it takes a circle collider
        // instead of Touchable's box. A gravityScale of 0.1 gives it a tenth of normal gravity,
        // and render points at its own renderer.
        GameObject item = Make("Item", null, 0, 0, 0, "item");
        item.layer = TouchLayer;
        item.AddComponent<CircleCollider2D>();
        item.AddComponent<Rigidbody2D>().gravityScale = 0.1f;
        Item falling = item.AddComponent<Item>();
        falling.render = item.GetComponent<SpriteRenderer>();
        falling.accelerate_sound = Clip("accelerate");
        falling.explosion_sound = Clip("explosion");
        falling.explosion_prefab = Host.Prefab(Make("Explosion", null, 0, 0, 0, "explosion"));
        items.item_prefab = Host.Prefab(item);

        // The touch locker has no sprite. Its 8 by 11 collider at z -3.5 lies in front of the
        // field (items at 0, gameplay buttons at -2) and behind the helpers at -4.5, so while it
        // is shown it takes taps aimed at the field but not those aimed at the helpers.
        play.touch_locker = Touchable(Make("TouchLocker", root, 0, 0, -3.5f), 8, 11);

        play.second_screen = Make("SecondScreen", root, 0, 0, -4, "second_screen");
        Transform second = play.second_screen.transform;
        items.target_items = new TargetItem[12];
        items.helpers = new HelpItem[12];
        // Twelve targets in three rows of four. x = -2.7 + (i % 4) * 1.8 gives -2.7, -0.9, 0.9 and
        // 2.7; target rows sit at y 4, 2.8 and 1.6, and helper rows at -1, -2.2 and -3.4. So i = 5
        // puts Target6 at (-0.9, 2.8) and Helper6 at (-0.9, -2.2).
        for (int i = 0; i < 12; i++)
        {
            float x = -2.7f + i % 4 * 1.8f;
            TargetItem target = Make("Target" + (i + 1), second, x, 4 - i / 4 * 1.2f, -4).AddComponent<TargetItem>();
            // Dark and Lit share one position, with Lit at -4.1 in front of Dark. Both start with
            // a renderer but no sprite.
            target.render_1 = Make("Dark", target.transform, x, target.transform.position.y, -4, "").GetComponent<SpriteRenderer>();
            target.render_2 = Make("Lit", target.transform, x, target.transform.position.y, -4.1f, "").GetComponent<SpriteRenderer>();
            target.render_2.gameObject.AddComponent<Rigidbody2D>();
            items.target_items[i] = target;
            // Helpers at z -4.5 sit in front of the second screen at -4, so a tap reaches them
            // first.
            items.helpers[i] = Touchable(Make("Helper" + (i + 1), second, x, -1 - i / 4 * 1.2f, -4.5f, ""), 1, 1).AddComponent<HelpItem>();
        }

        GameObject gameplay = Make("GameplayInterface", root, 0, 0, -2);
        play.gameplay_interface = gameplay;
        Button(ButtonController.Button.Pause, "Pause", gameplay.transform, 3.2f, 4.6f, -2);
        Button(ButtonController.Button.Hint, "Hint", gameplay.transform, -3.2f, 4.6f, -2);
        items.gameplay_icon = Make("GameplayIcon", gameplay.transform, 0, 4.6f, -2, "").GetComponent<SpriteRenderer>();

        play.pause_interface = Make("PauseInterface", root, 0, 0, -6, "pause_panel");
        Button(ButtonController.Button.Resume, "Resume", play.pause_interface.transform, 0, 1.5f, -6.5f);
        Button(ButtonController.Button.Menu, "PauseMenu", play.pause_interface.transform, 0, 0, -6.5f);
        Button(ButtonController.Button.Restart, "PauseRestart", play.pause_interface.transform, 0, -1.5f, -6.5f);
        // HintBack hangs from the playground root, not from the pause or winner interface, at z
        // -6.
        play.back_hint_btn = Button(ButtonController.Button.Back, "HintBack", root, 3.2f, -4.6f, -6).gameObject;

        // The winner screen at -5 lies behind the winner buttons and cup at -6.5.
        play.winner_screen = Make("WinnerScreen", root, 0, 0, -5, "winner");
        play.winner_interface = Make("WinnerInterface", root, 0, 0, -6);
        Transform winner = play.winner_interface.transform;
        Button(ButtonController.Button.Menu, "WinnerMenu", winner, -2.2f, -4.2f, -6.5f);
        Button(ButtonController.Button.Restart, "WinnerRestart", winner, 0, -4.2f, -6.5f);
        play.facebook_btn = Button(ButtonController.Button.Facebook, "Facebook", winner, 2.2f, -4.2f, -6.5f).gameObject;
        Touchable(Make("Cup", winner, 0, -2, -6.5f, "cup"), 1.5f, 1.5f).AddComponent<Cup>();

        Balloons balloons = play.gameObject.AddComponent<Balloons>();
        // The balloon prefab's z of -5.5 falls between the winner screen and the winner buttons.
        balloons.balloon_prefab = Host.Prefab(Make("Balloon", null, 0, 0, -5.5f, "balloon"));
        balloons.sprites = Sprites("balloon_red", "balloon_blue", "balloon_green");
    }

    /// <summary>
    /// Positions are world positions, so with the character at y -4 the basket sits at -3.4 and the
    /// head at -2.8. HeadHurt at -0.7 lies just in front of Head at -0.6, and renders holds the
    /// body first, then the head.
    /// </summary>
    static void BuildCharacter(Transform root)
    {
        CharacterAI ai = Make("CharacterAI", root, 0, 0).AddComponent<CharacterAI>();
        ai.character = Make("Character", root, 0, -4, -0.5f, "character");
        ai.character.AddComponent<Animator>();
        Transform character = ai.character.transform;
        Trigger<BoxCollider2D>(Make("Basket", character, 0, -3.4f, -0.6f, "basket"), "basket").size = new Vector2(1.4f, 0.4f);
        ai.head = Make("Head", character, 0, -2.8f, -0.6f, "head");
        ai.head_hurn = Make("HeadHurt", character, 0, -2.8f, -0.7f, "head_hurt");
        ai.folding = Make("Folding", character, 0, -4, -0.7f, "folding");
        ai.renders = new[] { ai.character.GetComponent<SpriteRenderer>(), ai.head.GetComponent<SpriteRenderer>() };
        ai.folding_sound = Clip("folding");
        ai.hurt_sound = Clip("hurt");
        ai.happy_sound = Clip("happy");
        ai.caught_sound = Clips("caught_1", "caught_2");
    }

    static void BuildMonkey(Transform root)
    {
        // The monkey hangs 8 units below its pivot, so turning the pivot swings it across the field.
        GameObject pivot = Make("Monkey", root, 0, 8, -1);
        // The pivot's body is kinematic, so physics does not move it.
        Rigidbody2D body = pivot.AddComponent<Rigidbody2D>();
        body.isKinematic = true;
        Monkey monkey = pivot.AddComponent<Monkey>();
        monkey.monkey = Make("MonkeyBody", pivot.transform, 0, 0, -1, "monkey");
        monkey.monkey.AddComponent<Animator>();
        Trigger<CircleCollider2D>(monkey.monkey, "monkey").radius = 0.8f;
        monkey.renders = new[] { monkey.monkey.GetComponent<SpriteRenderer>() };
        // The hurt monkey hangs from the playground root, not from the pivot, so turning the pivot
        // does not carry it. It gets its own Rigidbody2D and Animator.
        monkey.monkey_hurted = Make("MonkeyHurt", root, 0, 0, -1, "monkey_hurt");
        monkey.monkey_hurted.AddComponent<Rigidbody2D>();
        monkey.monkey_hurted_anim = monkey.monkey_hurted.AddComponent<Animator>();
        monkey.monkey_show = Clip("monkey_show");
        monkey.monkey_hurt = Clip("monkey_hurt");
        monkey.monkey_take = Clip("monkey_take");
        monkey.monkey_laught = Clip("monkey_laugh");

        // The surprise box stands at x 3.84 with a kinematic body. Its glove is made at world x
        // 2.64, 1.2 units to its left, as an unsized trigger tagged "boxing_glove".
        SurpriseBox box = Make("Box", root, 3.84f, 0, -1, "surprise_box").AddComponent<SurpriseBox>();
        box.box = box.gameObject;
        box.anim = box.gameObject.AddComponent<Animator>();
        box.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
        Trigger<BoxCollider2D>(Make("Glove", box.transform, 2.64f, 0, -1, "glove"), "boxing_glove");
    }

    static void BuildHowToPlay()
    {
        HowToPlayController how = Layout<HowToPlayController>("HowToPlay");
        Transform root = how.transform;
        Make("TutorialBackground", root, 0, 0, 5, "tutorial_background");
        Make("DogWithBasket", root, 0, -3.5f, 1, "dog_with_basket");
        // The tutorial basket shares the "basket" tag with the character's basket but is a wider 2
        // by 0.5 trigger.
        Trigger<BoxCollider2D>(Make("TutorialBasket", root, 0, -3.5f), "basket").size = new Vector2(2, 0.5f);
        // The dog's item is an apple with a down-arrow hint and down set. The monkey's item is a
        // banana with a tap hint and down cleared.
        how.item_for_dog = TutorialItem("DogItem", root, "apple", "arrow_down", true);
        how.item_for_monkey = TutorialItem("MonkeyItem", root, "banana", "tap_hint", false);
        // As in the playground, the monkey body is made at (0, 0) under a pivot at (0, 8), 8 units
        // below it. This pivot has no Rigidbody2D.
        how.monkey = Make("TutorialMonkey", root, 0, 8, -1).transform;
        Trigger<CircleCollider2D>(Make("TutorialMonkeyBody", how.monkey, 0, 0, -1, "monkey"), "monkey").radius = 0.8f;
        how.monkey_show = Clip("monkey_show");
        how.monkey_take = Clip("monkey_take");
        Button(ButtonController.Button.Menu, "TutorialMenu", root, -3.2f, 4.6f, -2);
    }

    static HowToPlayItem TutorialItem(string name, Transform root, string sprite, string hint, bool down)
    {
        // Each tutorial item starts at the origin as a 1 by 1 touchable with a Rigidbody2D. Its
        // hint hangs 0.9 below it at z -0.1, just in front.
        GameObject go = Touchable(Make(name, root, 0, 0, 0, sprite), 1, 1);
        go.AddComponent<Rigidbody2D>();
        HowToPlayItem item = go.AddComponent<HowToPlayItem>();
        item.down = down;
        item.hint = Make(name + "Hint", go.transform, 0, -0.9f, -0.1f, hint);
        item.swype_sound = Clip("swipe");
        return item;
    }
}
