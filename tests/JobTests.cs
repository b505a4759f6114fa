/*
 * Checks each game job by driving the real scene builders through the stubbed engine, then asserts
 * on names, positions, texts and counts. Each test starts from Engine.Reset and Scenes.Register,
 * so objects, prefabs, keys and the frame count start empty. Load queues a scene and plays one
 * frame, because Engine builds the scene at the end of that frame and wakes its behaviours; they
 * start on the next frame. Objects are moved with Scenes.Put and keys held with Scenes.Play.
 * Copies carry the "(Clone)" suffix, and prefabs are absent from Engine.objects.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The tests share the stand-in's one world, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of shared/JOBS.md, through the start's scene builders, then the rules they rest on.
public class JobTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this reset runs before every test.
    /// </summary>
    public JobTests()
    {
        Engine.Reset();
        Scenes.Register();
    }

    /// <summary>
    /// After this, the scene's objects exist and are awake, but Start has not run yet.
    /// </summary>
    static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Scenes.Play(1);
    }

    /// <summary>
    /// Throws NullReferenceException when no active object carries the Player tag.
    /// </summary>
    static PlayerMove Player => GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMove>();
    static string Inform(GameObject o) => o.transform.Find("Inform_Text").GetComponent<TextMeshPro>().text;
    /// <summary>
    /// Counts active and inactive objects; destroyed ones have left Engine.objects and prefabs
    /// never entered it.
    /// </summary>
    static int Count(string name) => Engine.objects.Count(o => o.name == name);

    [Fact]
    public void TitleFadesForEverAndAnyKeyOpens()
    {
        Load("Title");
        var text = GameObject.Find("Title").GetComponent<Text>();
        // 50 frames are one second of Time.time, where the alpha is expected near the middle of
        // its range.
        Scenes.Play(50);
        Assert.InRange(text.color.a, 0.4f, 0.6f);
        Scenes.Play(100);
        float alpha = text.color.a;
        // One frame after 150 the alpha must be falling, and one frame after another 100 it must
        // be rising, so the fade keeps going both ways.
        Scenes.Play(1);
        Assert.True(text.color.a < alpha);
        Scenes.Play(100);
        alpha = text.color.a;
        Scenes.Play(1);
        Assert.True(text.color.a > alpha);
        // The scene load the key triggers is carried out at the end of this same frame, so the
        // scene name has changed by the next line.
        Scenes.Play(1, KeyCode.UpArrow);
        Assert.Equal("Opening", Engine.scene);
        Assert.Null(GameObject.Find("Title"));
    }

    [Fact]
    public void PortalShowsItsTextAndCarriesThePlayerToTheNextStage()
    {
        Load("Opening");
        var text = GameObject.Find("Portal").transform.Find("Inform_Text").gameObject;
        // The portal is at x 15; the player's 1 × 1 capsule overlaps it there.
        var player = Scenes.Put("Player", 15, 0);
        Scenes.Play(20);
        Assert.True(text.activeSelf);
        Assert.InRange(text.GetComponent<TextMeshPro>().color.a, 0.1f, 0.3f);
        // At x 30 the boxes are 15 apart, beyond the 1 unit needed, so the exit message fires.
        Scenes.Put("Player", 30, 0);
        Scenes.Play(1);
        Assert.False(text.activeSelf);

        Scenes.Put("Player", 15, 0);
        Scenes.Play(1, KeyCode.UpArrow);
        Assert.Equal("Stage1", Engine.scene);
        Assert.Same(player, GameObject.FindGameObjectWithTag("Player"));
        // The surviving player is expected at Stage1's Start_Point, which is at x 0.
        Assert.Equal(0, player.transform.position.x);
        Assert.NotNull(GameObject.FindGameObjectWithTag("UI Canvas"));
        Assert.NotNull(GameObject.Find("Count_Chest"));
        // Escape is expected to end in Application.Quit, whose quitting event sets Scenes.quit.
        Scenes.Play(1, KeyCode.Escape);
        Assert.True(Scenes.quit);
    }

    [Fact]
    public void ChestOpensOnceAndDropsAPieceAbove()
    {
        Load("Opening");
        var chest = GameObject.Find("IronChest");
        Scenes.Put("Player", 6, 0);
        Scenes.Play(1);
        Assert.Equal("↑키를 눌러 상자를 여세요.", Inform(chest));
        // 300 frames of holding give one key-down, on the first frame only, and then six seconds
        // for the chest to finish.
        Scenes.Play(300, KeyCode.UpArrow);
        Assert.Equal("OpenChest", chest.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(2, GameObject.Find("Count_Chest").GetComponent<Count_Chest>().can_open_chest);
        // Single works because the piece prefabs are out of Engine.objects, so only the dropped
        // copy has an Item.
        var piece = Engine.objects.Single(o => o.GetComponent<Item>() != null);
        // The dropped piece is expected one unit above the chest at (6, 0).
        Assert.Equal((6f, 1f), (piece.transform.position.x, piece.transform.position.y));

        Scenes.Put("Player", 30, 0);
        Scenes.Play(1);
        Scenes.Put("Player", 6, 0);
        Scenes.Play(1);
        Assert.False(chest.transform.Find("Inform_Text").gameObject.activeSelf);
    }

    [Fact]
    public void ChestLimitRemovesIronChestAtExactlyZero()
    {
        Load("Opening");
        var count = GameObject.Find("Count_Chest").GetComponent<Count_Chest>();
        // A count of -1 must not remove the chest. Starting from 1, one opening is expected to
        // reach zero and remove it.
        count.can_open_chest = -1;
        Scenes.Play(2);
        Assert.NotNull(GameObject.Find("IronChest"));
        count.can_open_chest = 1;
        Scenes.Put("Player", 6, 0);
        Scenes.Play(300, KeyCode.UpArrow);
        Assert.Null(GameObject.Find("IronChest"));
    }

    [Fact]
    public void WearingPiecesSwapsEachSlotForTheWornOne()
    {
        Load("Opening");
        // Pieces are still worn once the chest count has reached zero and the chest is gone.
        GameObject.Find("Count_Chest").GetComponent<Count_Chest>().can_open_chest = 0;
        Scenes.Play(1);
        // Pieces are put 3 units apart at x 20, 23, 26 and 29, clear of each other and of every
        // Opening trigger.
        string[] pieces = { "Helmet", "Armor", "Sword", "Boots" }, slots = { "Head", "Body", "Weapon", "Shoes" }, plain = { "Cap", "Shirt", "Stick", "Sandals" };
        for (int i = 0; i < 4; i++)
        {
            var piece = Scenes.Put(pieces[i], 20 + 3 * i, 0);
            Scenes.Put("Player", 20 + 3 * i, 0);
            Scenes.Play(1);
            Assert.Equal("↑키를 눌러 아이템을 착용하세요.", Inform(piece));
            Scenes.Play(40, KeyCode.UpArrow);
            // Uses the overloaded ==, which treats a destroyed object as null.
            Assert.True(piece == null);
            var image = Engine.objects.Single(o => o.name == "Image" && o.transform.parent.gameObject.name == slots[i]);
            Assert.Equal(pieces[i], image.GetComponent<Image>().sprite.name);
            // The plain piece taken off is expected to drop as a copy where the new one stood.
            Assert.Equal(20 + 3 * i, GameObject.Find(plain[i] + "(Clone)").transform.position.x);
        }
        var p = Player;
        Assert.Equal((2f, 11f, 21f, 31f), (p.head_item_code, p.chest_item_code, p.weapon_item_code, p.shoes_item_code));
        // The stats add up as follows. Attack is 2 + 1 (Helmet) + 3 (Sword) = 6. Magic is 3 + 1
        // (Helmet) + 1 (Boots) = 5. Health is 10 + 2 + 5 + 1 = 18. The plain pieces removed
        // carried no bonus.
        Assert.Equal((6f, 5f, 18f), (p.attack, p.magic, p.health));
    }

    [Fact]
    public void NpcTalksLineByLineStopsOnTheLastAndStartsOver()
    {
        Load("Opening");
        var npc = GameObject.Find("NPC");
        Scenes.Play(30);
        Scenes.Put("Player", 3, 0);
        Scenes.Play(1);
        Assert.Equal("어서 오세요, 모험가님.", Inform(npc));
        Scenes.Play(1, KeyCode.UpArrow);
        Assert.Equal("상자를 열면 장비가 나옵니다.", Inform(npc));
        // A press one frame after the last must not advance the line, while the press at the start
        // of the next 100 frames must.
        Scenes.Play(20, KeyCode.UpArrow);
        Assert.Equal("상자를 열면 장비가 나옵니다.", Inform(npc));
        Scenes.Play(100, KeyCode.UpArrow);
        Assert.Equal("포탈에서 ↑키를 누르면 다음 스테이지로 갑니다.", Inform(npc));
        Scenes.Put("Player", 30, 0);
        Scenes.Play(1);
        Assert.False(npc.transform.Find("Inform_Text").gameObject.activeSelf);
        Scenes.Put("Player", 3, 0);
        Scenes.Play(1);
        // Leaving and coming back starts the speech over from the first line.
        Assert.Equal("어서 오세요, 모험가님.", Inform(npc));
        Scenes.Play(30, KeyCode.UpArrow);
        Assert.Equal("상자를 열면 장비가 나옵니다.", Inform(npc));
    }

    [Fact]
    public void GoblinHeadsForThePlayerSwingsTakesHitsAndDies()
    {
        Load("Opening");
        // At y 20 the player is clear of all of Opening's objects at y 0.
        Scenes.Put("Player", 0, 20);
        var goblin = Scenes.Put("Goblin", 8, 20);
        Scenes.Play(40);
        // After 40 frames the goblin is expected to have moved from x 8 toward the player, but
        // only a little.
        Assert.InRange(goblin.transform.position.x, 7f, 7.9f);

        // The zone is 6 wide and the player's box is 1, so they overlap when centres are under 3.5
        // apart. With the goblin at x 2 and the player at 0, the goblin's swing can reach.
        Scenes.Put("Goblin(Clone)", 2, 20);
        Scenes.Play(30);
        Assert.Equal(9, GameObject.Find("HP bar").GetComponent<Player_HP>().player_hp);

        var g = goblin.GetComponent<Goblin>();
        Scenes.Put("Attack", 2, 20);
        Scenes.Play(1);
        // After one strike the test expects 70 health with "30" shown. After one skill frame it
        // expects 30, and 11 frames later -10.
        Assert.Equal(70, g.monsterHP);
        Assert.Null(GameObject.Find("Attack(Clone)"));
        var dealt = GameObject.Find("Deal Text(Clone)");
        Assert.Equal("30", dealt.GetComponent<TextMeshPro>().text);
        Scenes.Play(10);
        Scenes.Put("Skill", 2, 20);
        Scenes.Play(1);
        Assert.Equal(30, g.monsterHP);
        Scenes.Play(11);
        Assert.Equal(-10, g.monsterHP);
        // While dying it no longer heads for the player.
        Scenes.Put("Skill(Clone)", 50, 50);
        Scenes.Put("Player", 8, 20);
        Scenes.Play(40);
        Assert.False(goblin == null);
        Assert.Equal(2, goblin.transform.position.x);
        Scenes.Play(20);
        Assert.True(goblin == null && dealt == null);
        // The kill is expected to give the player 2 exp.
        Assert.Equal(2, Player.exp);
    }

    [Fact]
    public void GoblinDropsItsSwingWhenHitDuringTheWindUp()
    {
        Load("Opening");
        Scenes.Put("Player", 0, 20);
        Scenes.Put("Goblin", 2, 20);
        // After 20 frames the goblin is mid wind-up, so the strike must cancel the swing before
        // any zone appears.
        Scenes.Play(20);
        Scenes.Put("Attack", 2, 20);
        Scenes.Play(10);
        Assert.Equal(0, Count("Goblin Attack(Clone)"));
        Assert.Equal(10, GameObject.Find("HP bar").GetComponent<Player_HP>().player_hp);
    }

    [Fact]
    public void MonsterHitZoneCostsOneHpAndGoes()
    {
        Load("Opening");
        // Opening leaves the player at (0, 0), so the copy lands on it at once. It is started and
        // hits in the first frame.
        Scenes.Put("Goblin Attack", 0, 0);
        Scenes.Play(2);
        Assert.Equal(9, GameObject.Find("HP bar").GetComponent<Player_HP>().player_hp);
        // The fill is 9 / 10 = 0.9, checked to 4 decimals.
        Assert.Equal(0.9f, GameObject.Find("HP bar").GetComponent<Image>().fillAmount, 4);
        Assert.Equal(0, Count("Goblin Attack(Clone)"));
    }

    [Fact]
    public void DollShowsStrikeAndSkillDamage()
    {
        Load("Opening");
        Scenes.Put("Attack", 9, 0);
        Scenes.Play(1);
        Assert.Equal("30", GameObject.Find("Deal Text(Clone)").GetComponent<TextMeshPro>().text);
        Assert.Equal(0, Count("Attack(Clone)"));
        // 50 frames, one second, are enough for the shown damage text to be gone.
        Scenes.Play(50);
        Assert.Equal(0, Count("Deal Text(Clone)"));
        Scenes.Put("Skill", 9, 0);
        Scenes.Play(1);
        Assert.Equal("40", GameObject.Find("Deal Text(Clone)").GetComponent<TextMeshPro>().text);
        // Unlike the strike, the skill copy remains after hitting.
        Assert.Equal(1, Count("Skill(Clone)"));
    }

    [Fact]
    public void StrikeRemovesItselfAndTheMonster()
    {
        Load("Opening");
        Scenes.Put("Slime", 0, 30);
        Scenes.Put("Attack", 0, 30);
        Scenes.Play(1);
        Assert.Equal(0, Count("Slime(Clone)") + Count("Attack(Clone)"));
    }

    [Fact]
    public void SkillRemovesEveryMonsterInside()
    {
        Load("Opening");
        Scenes.Put("Slime", 0, 30);
        Scenes.Put("Slime", 1, 30);
        // Slimes at x 0 and 1 are both within 2 of the skill's centre, inside its 3 × 3 box.
        Scenes.Put("Skill", 0, 30);
        Scenes.Play(1);
        Assert.Equal(0, Count("Slime(Clone)"));
        Assert.Equal(1, Count("Skill(Clone)"));
    }

    [Fact]
    public void SpawnerSendsGoblinsTooFromLevelFive()
    {
        Load("Opening");
        Scenes.Put("Player", 15, 0);
        Scenes.Play(1, KeyCode.UpArrow);
        // 200 frames are four seconds, in which four slimes and no goblins are expected at level
        // 1.
        Scenes.Play(200);
        Assert.Equal((4, 0), (Count("Slime(Clone)"), Count("Goblin(Clone)")));
        // The level is set directly; with exp at 0, PlayerMove does not change it.
        Player.level = 5;
        Scenes.Play(1500);
        Assert.True(Count("Slime(Clone)") > 4 && Count("Goblin(Clone)") > 0);
    }

    [Fact]
    public void ExpBarShowsProgressAndLevelRises()
    {
        Load("Opening");
        var bar = GameObject.Find("EXP bar").GetComponent<Image>();
        Player.exp = 5;
        Scenes.Play(1);
        // Fill is exp over level × 10: 5 / 10 = 0.5.
        Assert.Equal(0.5f, bar.fillAmount);
        Player.exp = 12;
        Scenes.Play(1);
        // 12 exp at level 1 passes 10, leaving level 2 with 12 - 10 = 2 exp, so the fill is 2 / 20
        // = 0.1.
        Assert.Equal((2, 2f), (Player.level, Player.exp));
        Assert.Equal(0.1f, bar.fillAmount);
    }

    [Fact]
    public void StatPanelOpensWithThePlayersStatsAndCloses()
    {
        Load("Opening");
        // A held U opens the panel once and leaves it open.
        Scenes.Play(8, KeyCode.U);
        var panel = GameObject.Find("Check_Stat");
        Assert.Equal(new[] { "클래스 : 전사", "공격력 : 2", "마력 : 3", "체력 : 10" }, new[] { "Class", "Attack", "Magic", "Health" }.Select(n => panel.transform.Find(n + "_Text").GetComponent<Text>().text));
        Assert.True(panel.activeSelf);
        // Frames with no key release U, so the next press is a fresh key-down that closes the
        // panel.
        Scenes.Play(10);
        Scenes.Play(1, KeyCode.U);
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void DealPutsADamageTextThatRisesAndGoes()
    {
        Load("Opening");
        // Deal.Instance is expected to be set by the time the scene has loaded.
        Deal.Instance.CreateDamageText(new Vector3(1, 2, 0), 7);
        var text = GameObject.Find("Damage Text(Clone)");
        Assert.Equal("7", text.GetComponent<Text>().text);
        Assert.Same(GameObject.Find("UI Canvas").transform, text.transform.parent);
        Scenes.Play(1);
        // After one frame the text is expected at y 3, one unit above the given 2.
        Assert.Equal(3, text.transform.position.y);
        text.GetComponent<Damage_Text>().DestoryEvent();
        // Destroy with no delay is due in the same frame, so the text is gone after it.
        Scenes.Play(1);
        Assert.True(text == null);
    }

    [Fact]
    public void DetectorIsOnWhileSomethingOverlaps()
    {
        Load("Opening");
        var detector = GameObject.Find("Detector").GetComponent<Detector>();
        // The detector is at x 12, so the player's box overlaps it there.
        Scenes.Put("Player", 12, 0);
        Scenes.Play(1);
        Assert.Equal(1, detector.ON);
        Scenes.Put("Player", 30, 0);
        Scenes.Play(1);
        Assert.Equal(0, detector.ON);
    }

    [Fact]
    public void ItemSpinsByItsRatePerSecond()
    {
        Load("Opening");
        var helmet = Scenes.Put("Helmet", 20, 0);
        Scenes.Play(50);
        // 50 frames at 0.02 s make one second at 90 degrees per second; the range allows for
        // step-by-step accumulation.
        Assert.InRange(helmet.transform.rotation.eulerAngles.y, 88f, 92f);
    }
}
