/*
 * Builds by hand the objects each scene needs. Register maps scene names to builder methods in
 * Host.Scenes, and the host runs a builder when that scene loads, with waking held off until the
 * builder returns. Each builder creates objects with Obj, hides pages with Hidden and sets the
 * references a script reads. It then calls Fill, so any public reference field still null gets a
 * blank object of its type. Fill touches only null fields, so the explicit assignments must come
 * before it.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// The host's part of Unity's scenes: a builder for each scene the code loads, making the objects
/// and wiring the inspector's references (a blank object of its type for each one a script uses).
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Host.Scenes["IntroScene"] = Intro;
        Host.Scenes["LoadingScene"] = () => Obj("Loading").AddComponent<LoadingScreenHandler>();
        Host.Scenes["MenuScene"] = Menu;
        // Both themes share one builder, so Theme01 and Theme02 produce identical levels.
        Host.Scenes["Theme01"] = Level;
        Host.Scenes["Theme02"] = Level;
    }

    /// <summary>A new object named <paramref name="name"/> under <paramref name="parent"/>;
    /// a UI object (RectTransform) when <paramref name="ui"/> is set or its parent is one.</summary>
    public static GameObject Obj(string name, GameObject parent = null, bool ui = false)
    {
        GameObject go = new GameObject(name);
        // A child of a UI object gets a RectTransform too, so everything under a canvas made with
        // ui set stays a UI object.
        if (ui || (parent != null && parent.GetComponent<RectTransform>() != null)) go.AddComponent<RectTransform>();
        // Passing false keeps the new object's local position, rotation and scale as they are
        // rather than preserving its world placement.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>Gives every public reference field of <paramref name="c"/> still unset a blank
    /// object of its type (GameObjects and components as children named after the field).</summary>
    public static void Fill(Component c)
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // Value-type fields box to non-null and are skipped here. A null string or array field
            // matches none of the cases below and stays null, which is why builders set arrays
            // themselves with Many.
            if (f.GetValue(c) != null) continue;
            Type t = f.FieldType;
            if (t == typeof(GameObject)) f.SetValue(c, Obj(f.Name, c.gameObject));
            else if (t == typeof(Transform)) f.SetValue(c, Obj(f.Name, c.gameObject).transform);
            else if (typeof(Component).IsAssignableFrom(t)) f.SetValue(c, Obj(f.Name, c.gameObject).AddComponent(t));
            else if (t == typeof(Sprite) || t == typeof(AudioClip)) f.SetValue(c, Activator.CreateInstance(t));
        }
    }

    /// <summary>
    /// Hidden at once; after a build the host wakes only active trees, so such an object is first
    /// woken when something activates it.
    /// </summary>
    static GameObject Hidden(string name, GameObject parent)
    {
        GameObject go = Obj(name, parent);
        go.SetActive(false);
        return go;
    }

    static T Hidden<T>(string name, GameObject parent) where T : Component => Hidden(name, parent).AddComponent<T>();

    /// <summary>
    /// Builds an array of n items from make(index) for indexes 0 to n-1.
    /// </summary>
    static T[] Many<T>(int n, Func<int, T> make)
    {
        T[] a = new T[n];
        for (int i = 0; i < n; i++) a[i] = make(i);
        return a;
    }

    /// <summary>
    /// Names start at 1: n = 3 gives Page1, Page2 and Page3, all inactive.
    /// </summary>
    static GameObject[] Pages(GameObject parent, int n) =>
        Many(n, i => Hidden("Page" + (i + 1), parent));

    /// <summary>The intro: the story pages, and the objects kept across scenes.</summary>
    public static void Intro()
    {
        Fill(Obj("SoundsHandler").AddComponent<SoundsHandler>());
        Obj("RewardConditions").AddComponent<RewardConditions>()._StarConditions = new[] { 100, 200, 300 };
        Obj("ExternalInterfaceHandler").AddComponent<ExternalInterfaceHandler>();

        // The story board is made a UI root so its pages and their Text children get
        // RectTransforms.
        StoryBoard sb = Obj("StoryBoard", null, true).AddComponent<StoryBoard>();
        sb._StoryBoard = Pages(sb.gameObject, 3);
        foreach (GameObject p in sb._StoryBoard)
        {
            p.AddComponent<CanvasGroup>();
            Obj("Text", p).AddComponent<Text>().text = "Story of " + p.name;
        }
        sb._BGs = Many(3, i => new Sprite());
        // Fill runs last so the pages and backgrounds set above are kept.
        Fill(sb);
    }

    /// <summary>The menu: every page of MenuPageHandler, hidden until shown.</summary>
    public static void Menu()
    {
        GameObject canvas = Obj("Canvas", null, true);
        // The handler sits under the canvas with every page as a sibling, and each page starts
        // hidden.
        MenuPageHandler m = Obj("MenuPageHandler", canvas).AddComponent<MenuPageHandler>();
        m.obj_Menu = Hidden<MenuPageAnimation>("Menu", canvas).gameObject;
        m.obj_LS = Hidden<MenuPageAnimation>("LevelSelection", canvas).gameObject;
        m.obj_CS = Hidden<MenuPageAnimation>("WeaponSelection", canvas).gameObject;
        m.obj_Settings = Hidden<MenuPageAnimation>("Settings", canvas).gameObject;
        m.obj_Store = Hidden<MenuPageAnimation>("Store", canvas).gameObject;
        m.obj_Store.AddComponent<StoreHandler>();
        m.obj_Shop = Hidden<MenuPageAnimation>("Shop", canvas).gameObject;
        m.obj_Credits = Hidden<MenuPageAnimation>("Credits", canvas).gameObject;
        m.obj_DailyBous = Hidden<PopUpAnimationHandler>("DailyBonus", canvas).gameObject;
        m.obj_DailyBous.AddComponent<DailyBonusScript>();
        m.obj_FirstTimeBonus = Hidden<PopUpAnimationHandler>("FirstTimeBonus", canvas).gameObject;
        m.obj_FreeCash = Hidden<PopUpAnimationHandler>("FreeCash", canvas).gameObject;
        m.obj_DiscountPopUp = Hidden<PopUpAnimationHandler>("DiscountPopUp", canvas).gameObject;

        // Both lists sit inside the hidden level-selection page, so their buttons stay inactive
        // until that page is shown.
        m.obj_LevelContent = Obj("LevelContent", m.obj_LS).transform;
        m.obj_ChainContent = Obj("ChainContent", m.obj_LS).transform;
        // Thirty buttons, numbered 1 to 30, which the level command finds by iLevelNo; each gets a
        // Lock child.
        for (int i = 1; i <= 30; i++)
        {
            LSLevelDetails l = Obj("Level" + i, m.obj_LevelContent.gameObject).AddComponent<LSLevelDetails>();
            l.iLevelNo = i;
            l.obj_Lock = Obj("Lock", l.gameObject);
        }
        m._BGs = Many(2, i => new Sprite());
        Fill(m);

        // The weapon-selection page: the shop's tabs and the prisoner holding the chosen weapon.
        UpgradeHandler u = m.obj_CS.AddComponent<UpgradeHandler>();
        // The prisoner carries an Animator and seven weapon children, indexes 0 to 6, matching the
        // seven weapon sprites.
        u.scr_PlayerAnim = Obj("Prisoner", m.obj_CS).AddComponent<PrisonerAnimationHandler>();
        u.scr_PlayerAnim.gameObject.AddComponent<Animator>();
        u.Weapons_Player = Many(7, i => Obj("Weapon" + i, u.scr_PlayerAnim.gameObject));
        u.UI_Weapons = Many(7, i => new Sprite());
        u.img_HealthUpgradedDisplay = Many(4, i => Obj("HealthUpgraded" + i, m.obj_CS).AddComponent<Image>());
        u.img_PacksUpgradedDisplay = Many(4, i => Obj("PacksUpgraded" + i, m.obj_CS).AddComponent<Image>());
        // Both upgrade rows of four images start disabled.
        for (int i = 0; i < 4; i++) u.img_HealthUpgradedDisplay[i].enabled = u.img_PacksUpgradedDisplay[i].enabled = false;
        Fill(u);

        Fill(Obj("Coins", canvas).AddComponent<UpdateCoinCount>());
    }

    /// <summary>A level (Theme01 and Theme02 alike): managers, the UI's screens, the player, a
    /// plain door at z=3 and the end point at z=8.</summary>
    public static void Level()
    {
        Fill(Obj("GameManager").AddComponent<GameManager>());
        Obj("LevelManager").AddComponent<LevelManager>();

        GameObject canvas = Obj("Canvas", null, true);
        UIManager ui = Obj("UIManager", canvas).AddComponent<UIManager>();
        LevelCompleteHandler complete = Hidden<LevelCompleteHandler>("LevelComplete", canvas);
        complete.stars = Many(3, i => Obj("Star" + (i + 1), complete.gameObject));
        Fill(complete);
        ui.obj_LevelComplete = complete.gameObject;
        ui.obj_LevelFail = Hidden<LevelFailedHandler>("LevelFail", canvas).gameObject;
        ui.obj_Pause = Hidden<PauseHandler>("Pause", canvas).gameObject;
        // Plain hidden objects with no script, for screens that the UI only toggles.
        ui.obj_ReteriveLevel = Hidden("ReteriveLevel", canvas);
        ui.obj_SkipLevel = Hidden("SkipLevel", canvas);
        ui.obj_LockGamePlay = Hidden("LockGamePlay", canvas);
        ui.obj_InsFade = Hidden("InsFade", canvas);
        InstructionsHandler ins = Hidden<InstructionsHandler>("Instructions", canvas);
        ins.obj_Pages = Pages(ins.gameObject, 9);
        ui.obj_Instructions = ins.gameObject;
        // Help pages of levels 1, 3, 5, 6, 8, 9 in order: 3, 2, 4, 1, 4, 1.
        HelpHandler help = Hidden<HelpHandler>("Help", canvas);
        help.obj_Pages = Pages(help.gameObject, 15);
        ui.obj_Help = help.gameObject;

        NumberGameController ng = Hidden<NumberGameController>("NumberGamePlay", canvas);
        ui.obj_NumberGamePlay = ng.gameObject;
        // Four entries each, indexes 0 to 3, for the entered digits, the shown digits and their
        // images.
        ng.txt_No = Many(4, i => Obj("No" + i, ng.gameObject).AddComponent<Text>());
        ng.txt_ShowNo = Many(4, i => Obj("ShowNo" + i, ng.gameObject).AddComponent<Text>());
        ng.Img_ShowNo = Many(4, i => Obj("ImgShowNo" + i, ng.gameObject).AddComponent<Image>());
        Fill(ng);

        ui.btn_HealthPack = PackButton("HealthPack", canvas);
        ui.btn_ShieldPack = PackButton("ShieldPack", canvas);
        ui.obj_WeaponDestroyUI = Obj("WeaponDestroy", canvas);
        ui.obj_WeaponDestroyUI.AddComponent<CanvasGroup>();
        Fill(ui);

        Fill(Obj("GameTimer", canvas).AddComponent<GameTimerHandler>());

        GameObject player = Obj("Player");
        // The player and its hand both carry the Player tag, so a check on the tag treats either
        // collider as the player.
        player.tag = "Player";
        player.AddComponent<Rigidbody>();
        player.AddComponent<BoxCollider>();
        ThirdPersonCharacter body = player.AddComponent<ThirdPersonCharacter>();
        player.AddComponent<ThirdPersonUserControl>();
        player.AddComponent<PlayerCollisionHandler>();
        GameObject hand = Obj("Hand", player);
        hand.tag = "Player";
        BoxCollider handBox = hand.AddComponent<BoxCollider>();
        handBox.isTrigger = true;
        // The hand's trigger box starts disabled, so it touches nothing until a script enables it.
        handBox.enabled = false;
        // Only the focal point is wired into ThirdPersonCharacter; AITargetObj and AITargetShoot
        // are plain children that no field here refers to.
        body.obj_cameraFocalPoint = Obj("obj_cameraFocalPoint", player);
        Obj("AITargetObj", player);
        Obj("AITargetShoot", player);

        // With the player at the origin, the door trigger at z=3 comes before the end point at z=8
        // along the forward axis.
        DoorOpenAnimationHandler door = Trigger("Door", "Interactable", 3).AddComponent<DoorOpenAnimationHandler>();
        door.DoorObj = Obj("DoorObj", door.gameObject);

        CheckPointScript end = Trigger("EndPoint", "EndPoint", 8).AddComponent<CheckPointScript>();
        end.obj_Prisoner = Obj("Prisoner", end.gameObject);
        end.obj_Prisoner.AddComponent<Animator>();
        end.obj_Prisoner.AddComponent<PrisonerAnimationHandler>();

        // Tagged MainCamera and left enabled, so Camera.main finds it.
        GameObject cam = Obj("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
    }

    /// <summary>
    /// A pack button: an Image and a Button with a CanvasGroup beside them.
    /// </summary>
    static GameObject PackButton(string name, GameObject parent)
    {
        GameObject b = Obj(name, parent);
        b.AddComponent<CanvasGroup>();
        b.AddComponent<Image>();
        b.AddComponent<Button>();
        return b;
    }

    /// <summary>
    /// A root object at (0, 0, z) with the given tag and a trigger BoxCollider, for spots the
    /// player walks into.
    /// </summary>
    static GameObject Trigger(string name, string tag, float z)
    {
        GameObject go = Obj(name);
        go.tag = tag;
        go.transform.position = new Vector3(0, 0, z);
        go.AddComponent<BoxCollider>().isTrigger = true;
        return go;
    }
}
