/*
 * Builds the game's prefabs and scenes in code, and steps the engine for the start and the tests.
 * Register must run before any scene loads. It resets quit, the prefab table and the item table,
 * builds the equipment pieces and the other prefabs, then gives Engine one builder each for Title,
 * Opening and Stage1, which Engine runs when a load is carried out. The builders share the small
 * helpers below (Obj, Trigger, Inform, Chest, Portal), and every chest built after a Register gets
 * the one item table that Piece fills by code. Put and Play are how the start and the tests move
 * objects and hold keys.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scenes and prefabs, built in code from its scripts and wired as they expect; art is
/// a blank placeholder (a named Sprite).
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Keyed by object name, so a second prefab with the same name replaces the first; Put reads
    /// this and throws KeyNotFoundException for an unknown name, which the start's loop catches.
    /// </summary>
    public static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    /// <summary>
    /// Set by the Application.quitting handler and cleared by Register; Play stops stepping frames
    /// once it is true.
    /// </summary>
    public static bool quit;
    /// <summary>
    /// Indexed by item code, so every code must be below 40 or Piece throws
    /// IndexOutOfRangeException.
    /// </summary>
    static GameObject[] items;

    static Scenes()
    {
        // The static constructor runs once per process, so calling Register again does not add a
        // second handler.
        Application.quitting += () => quit = true;
    }

    public static void Register()
    {
        quit = false;
        prefabs.Clear();
        // A fresh array each Register, so chests built afterwards never see pieces from an earlier
        // run.
        items = new GameObject[40];
        // Codes come in tens per slot: head 1–2, chest 10–11, weapon 20–21, shoes 30–31. The plain
        // pieces carry no bonus and match the player's starting codes set in Opening.
        Piece("Cap", 1, 0, 0, 0);
        Piece("Helmet", 2, 1, 1, 2);
        Piece("Shirt", 10, 0, 0, 0);
        Piece("Armor", 11, 0, 0, 5);
        Piece("Stick", 20, 0, 0, 0);
        Piece("Sword", 21, 3, 0, 0);
        Piece("Sandals", 30, 0, 0, 0);
        Piece("Boots", 31, 0, 1, 1);

        // Goblin and Doll both take this prefab, so it must be registered before them.
        Prefab(Obj("Deal Text", 0, 0)).AddComponent<TextMeshPro>();
        var damageText = Prefab(Obj("Damage Text", 0, 0));
        damageText.AddComponent<Text>();
        damageText.AddComponent<Damage_Text>();

        // The goblin's hit zone reaches 3 units either side.
        var zone = Prefab(Trigger(Obj("Goblin Attack", 0, 0), 6, 1));
        // The goblin is given the prefab itself, not a scene instance; the zone only acts once
        // copied.
        zone.AddComponent<DamageZomeforMons>();
        var goblin = Prefab(Obj("Goblin", 0, 0));
        goblin.AddComponent<Rigidbody2D>();
        goblin.AddComponent<BoxCollider2D>();
        // The Animator stub builds its state hash from this controller name plus the current bool,
        // for example "Base Layer.Goblin_idle".
        goblin.AddComponent<Animator>().controller = "Goblin";
        var g = goblin.AddComponent<Goblin>();
        g.attack_range = zone;
        // Indexing throws if Deal Text is not registered yet, which is why the text prefabs come
        // first.
        g.deal_text = prefabs["Deal Text"];

        // The "monster" tag and the "Damage" and "Skill" tags below are what the slime, strike and
        // skill scripts are given to tell each other apart.
        var slime = Prefab(Obj("Slime", 0, 0, "monster"));
        slime.AddComponent<BoxCollider2D>();
        slime.AddComponent<SpriteRenderer>().sprite = new Sprite("Slime");
        Prefab(Trigger(Obj("Attack", 0, 0, "Damage"))).AddComponent<AttackScript>();
        // A 3 × 3 trigger overlaps a 1 × 1 box whose centre is less than 2 units away on each
        // axis, so one skill can reach several monsters.
        Prefab(Trigger(Obj("Skill", 0, 0, "Skill"), 3, 3)).AddComponent<Skill1>();

        Engine.Scene("Title", () =>
        {
            var title = Obj("Title", 0, 0);
            var text = title.AddComponent<Text>();
            text.text = "아무 키나 누르세요";
            title.AddComponent<Title>().Class_text = text;
        });
        Engine.Scene("Opening", Opening);
        Engine.Scene("Stage1", Stage1);
    }

    static void Opening()
    {
        // On a second entry into Opening with the player still active, the player and its UI are
        // not built again; only the scene's own objects below are.
        if (GameObject.FindGameObjectWithTag("Player") == null)
        {
            // The "Player" tag is how Player_HP, the start's Print and the tests find this object.
            var player = Obj("Player", 0, 0, "Player");
            player.AddComponent<CapsuleCollider2D>();
            var p = player.AddComponent<PlayerMove>();
            p.class_name = "전사";
            p.attack = 2;
            p.magic = 3;
            p.health = 10;
            p.head_item_code = 1;
            p.chest_item_code = 10;
            p.weapon_item_code = 20;
            p.shoes_item_code = 30;

            var ui = Obj("UI Canvas", 0, 0, "UI Canvas");
            var deal = ui.AddComponent<Deal>();
            deal.canvas = ui.AddComponent<Canvas>();
            deal.dmgTxt = prefabs["Damage Text"];
            var hp = Obj("HP bar", 0, 0, parent: ui).AddComponent<Player_HP>();
            hp.hpbar = hp.gameObject.AddComponent<Image>();
            // Seeding hp from health makes the bar start full: 10 / 10 gives a fill of 1.
            hp.player_hp = p.health;
            var exp = Obj("EXP bar", 0, 0, parent: ui).AddComponent<Player_EXP>();
            exp.hpbar = exp.gameObject.AddComponent<Image>();

            var stat = Obj("Check_stat_empty", 0, 0, parent: ui).AddComponent<Stat_UI>();
            // The stat texts and the four slot images hang under this panel, so hiding it hides
            // them all.
            var panel = stat.STpanel = Obj("Check_Stat", 0, 0, parent: stat.gameObject);
            stat.Class_Text = Obj("Class_Text", 0, 0, parent: panel).AddComponent<Text>();
            stat.Attack_Text = Obj("Attack_Text", 0, 0, parent: panel).AddComponent<Text>();
            stat.Magic_Text = Obj("Magic_Text", 0, 0, parent: panel).AddComponent<Text>();
            stat.Health_Text = Obj("Health_Text", 0, 0, parent: panel).AddComponent<Text>();
            var panel2 = Obj("Panel2", 0, 0, parent: panel);
            // Each slot gets a child named "Image", found through its parent's name when a piece
            // is worn.
            foreach (var slot in new[] { "Head", "Body", "Weapon", "Shoes" })
                Obj("Image", 0, 0, parent: Obj(slot, 0, 0, parent: panel2)).AddComponent<Image>();
            panel.SetActive(false);

            Obj("Count_Chest", 0, 0).AddComponent<Count_Chest>();
        }
        // A new Start_Point is made in each scene and given to its portal as the arrival point.
        var start = Obj("Start_Point", 0, 0);
        // Positions along x keep the triggers apart: NPC 3, chest 6, doll 9, detector 12, portal
        // 15. With 1 × 1 boxes, touching two at once would need them closer than 1 unit.
        var npc = Trigger(Obj("NPC", 3, 0)).AddComponent<Interact>();
        npc.Inform_Text = Inform(npc.gameObject);
        npc.speech = new[] { "어서 오세요, 모험가님.", "상자를 열면 장비가 나옵니다.", "포탈에서 ↑키를 누르면 다음 스테이지로 갑니다." };
        Chest(6);
        var doll = Obj("Doll", 9, 0);
        doll.AddComponent<BoxCollider2D>();
        doll.AddComponent<Doll>().deal_text = prefabs["Deal Text"];
        Trigger(Obj("Detector", 12, 0)).AddComponent<Detector>();
        Portal(15, "Stage1", start);
    }

    static void Stage1()
    {
        var start = Obj("Start_Point", 0, 0);
        Chest(6);
        // The spawner sits at x 20, away from the chest at 6 and the return portal at -6.
        var spawner = Obj("Spawner", 20, 0).AddComponent<Spawner>();
        spawner.monster = prefabs["Slime"];
        spawner.monster2 = prefabs["Goblin"];
        Portal(-6, "Opening", start);
    }

    static void Chest(float x)
    {
        var chest = Trigger(Obj("IronChest", x, 0)).AddComponent<Item_Chest>();
        chest.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite("Chest");
        chest.OpenImage = new Sprite("OpenChest");
        chest.Inform_Text = Inform(chest.gameObject);
        // The same array reference goes to every chest, so a piece registered later is still
        // visible to them.
        chest.Items = items;
    }

    static void Portal(float x, string stage, GameObject start)
    {
        var portal = Trigger(Obj("Portal", x, 0)).AddComponent<Stage>();
        portal.stage_name = stage;
        portal.Start_Point = start;
        portal.Inform_Text = Inform(portal.gameObject);
        // This line must come after Inform, which is what adds the TextMeshPro it writes to.
        portal.Inform_Text.GetComponent<TextMeshPro>().text = "↑키를 눌러 " + stage + "(으)로 이동하세요.";
    }

    // An equipment piece, kept in the chest's Items at the index of its code.
    static void Piece(string name, int code, float attack, float magic, float health)
    {
        var o = Prefab(Trigger(Obj(name, 0, 0)));
        o.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
        var item = o.AddComponent<Item>();
        item.Item_code = code;
        item.imp_attack = attack;
        item.imp_magic = magic;
        item.imp_health = health;
        // The slot image takes this sprite when the piece is worn, so its name is the piece's
        // name.
        item.ItemImage = new Sprite(name);
        // The item is handed its own object as col.
        item.col = o;
        item.Inform_Text = Inform(o);
        // 90 degrees per second about y; after 50 frames of 0.02 s the piece has turned about 90
        // degrees.
        o.AddComponent<itemRotate>().Y_Rotation = 90;
        // A duplicate code overwrites the earlier piece in the table.
        items[code] = o;
    }

    static GameObject Obj(string name, float x, float y, string tag = "Untagged", GameObject parent = null)
    {
        var o = new GameObject(name) { tag = tag };
        // The parent is set before the position, so x and y end up as world coordinates even under
        // a moved parent.
        o.transform.parent = parent?.transform;
        o.transform.position = new Vector3(x, y, 0);
        return o;
    }

    static GameObject Trigger(GameObject o, float width = 1, float height = 1)
    {
        var c = o.AddComponent<BoxCollider2D>();
        c.isTrigger = true;
        // Engine treats two colliders as overlapping when their centres are closer than half their
        // summed sizes on both axes.
        c.size = new Vector2(width, height);
        return o;
    }

    // The object's own text, hidden until a script shows it.
    static GameObject Inform(GameObject owner)
    {
        // The text sits one unit above its owner and is its child, so it moves and hides with it.
        var text = Obj("Inform_Text", owner.transform.position.x, owner.transform.position.y + 1, parent: owner);
        text.AddComponent<TextMeshPro>();
        text.SetActive(false);
        return text;
    }

    /// <summary>
    /// Engine.Prefab takes the object out of the scene, so prefabs are never found, counted or
    /// updated until copied.
    /// </summary>
    static GameObject Prefab(GameObject o) => prefabs[o.name] = Engine.Prefab(o);

    // Puts the active object of that name at (x, y), standing in for walking; with none, a copy
    // of the prefab of that name appears there.
    public static GameObject Put(string name, float x, float y)
    {
        // Only active objects are found, and copies are named "NAME(Clone)". So Put("Goblin", …)
        // twice makes two goblins; moving the first copy needs the name "Goblin(Clone)".
        var o = GameObject.Find(name);
        if (o == null) return Object.Instantiate(prefabs[name], new Vector3(x, y, 0), Quaternion.identity);
        o.transform.position = new Vector3(x, y, 0);
        return o;
    }

    // Holds the keys for that many frames, stopping when the game quits, then lets them go.
    public static void Play(int frames, params KeyCode[] keys)
    {
        // Engine.held is empty at this point, so each key counts as pressed down on the first
        // frame only. For example, Play(20, UpArrow) gives one key-down followed by 19 frames of
        // holding.
        Engine.keys.UnionWith(keys);
        // A count of zero or less plays no frame, but the keys are still cleared.
        for (int i = 0; i < frames && !quit; i++) Engine.Frame();
        Engine.keys.Clear();
        Engine.held.Clear();
    }
}
