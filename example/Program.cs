// The game's start: loads "Title", then plays frames from typed lines and prints what shows.
//   KEY... [N]   hold the named keys (KeyCode names) for N frames, 1 by default; a bare N plays N frames
//   put NAME X Y put the active object NAME at (X, Y), or a copy of the prefab NAME there
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

Scenes.Register();
SceneManager.LoadScene("Title");
Scenes.Play(1);
Print();
string line;
while (!Scenes.quit && (line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    try
    {
        if (words[0] == "put") Scenes.Put(words[1], float.Parse(words[2]), float.Parse(words[3]));
        else Scenes.Play(int.TryParse(words[^1], out int n) ? n : 1,
            words.Where(w => !int.TryParse(w, out _)).Select(w => Enum.Parse<KeyCode>(w, true)).ToArray());
    }
    catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is System.Collections.Generic.KeyNotFoundException)
    {
        Console.WriteLine("? " + line);
    }
    Print();
}

static void Print()
{
    var p = GameObject.FindGameObjectWithTag("Player")?.GetComponent<PlayerMove>();
    Console.WriteLine($"scene {Engine.scene} frame {Engine.frame}" + (p == null ? "" :
        $" | player {At(p)} {p.class_name} level {p.level} exp {p.exp} attack {p.attack} magic {p.magic} health {p.health}"
        + $" | items {p.head_item_code} {p.chest_item_code} {p.weapon_item_code} {p.shoes_item_code}"
        + $" | hp {GameObject.Find("HP bar")?.GetComponent<Player_HP>().player_hp} | chests {GameObject.Find("Count_Chest")?.GetComponent<Count_Chest>().can_open_chest}"));
    foreach (var o in Engine.objects.Where(o => o.activeInHierarchy))
    {
        var shown = new[]
        {
            o.GetComponent<Text>() is Text t ? $"text \"{t.text}\" alpha {t.color.a:0.00}" : null,
            o.GetComponent<TextMeshPro>() is TextMeshPro m ? $"text \"{m.text}\" alpha {m.color.a:0.00}" : null,
            o.GetComponent<Image>() is Image i ? $"image {i.sprite?.name ?? "none"} fill {i.fillAmount:0.00}" : null,
            o.GetComponent<SpriteRenderer>() is SpriteRenderer s ? $"sprite {s.sprite?.name}" : null,
            o.GetComponent<Goblin>() is Goblin g ? $"HP {g.monsterHP}" : null,
            o.GetComponent<Detector>() is Detector d ? $"ON {d.ON}" : null,
        }.Where(x => x != null).ToList();
        if (shown.Count > 0) Console.WriteLine($"  {o.name} {At(o.transform)} {string.Join(", ", shown)}");
    }
}

static string At(Component c) => $"({c.transform.position.x:0.##}, {c.transform.position.y:0.##})";
