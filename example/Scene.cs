/*
 * Builds the shop's scene from plain objects and components, as Unity would load it, and drives
 * the player loop one 0.1-second frame at a time. Typed commands become ShopMenu calls or a held
 * key, and each command is followed by at least one frame, so whatever Update or a coroutine
 * changes is in place before Screen reads the objects. Only objects made through Add are listed on
 * screen, in the order they were made.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The host's part: builds the scene that Unity would load, runs its frames,
/// and turns typed commands into the player's clicks and keys.</summary>
public class Scene
{
    /// <summary>
    /// Simulated seconds per frame; with wait, a command runs roughly seconds / 0.1 frames in all.
    /// </summary>
    public const float FrameLength = 0.1f;
    public readonly ShopMenu shop;
    /// <summary>
    /// The objects Screen reports; the holder and the audio object are left out because they are
    /// not made through Add.
    /// </summary>
    readonly List<GameObject> objects = new();

    /// <summary>Builds the menu scene, or with game the in-game scene, and runs its first frame.</summary>
    public Scene(bool game)
    {
        // The player loop is static, so behaviours and coroutines of a scene built earlier (tests
        // build several) would otherwise keep running here.
        PlayerLoop.Clear();
        GameObject holder = new GameObject("Shop");
        shop = holder.AddComponent<ShopMenu>();
        shop.noMenu = game;
        // Fifteen textures named skin1 to skin15, so index 0 holds skin1.
        shop.skins = Enumerable.Range(1, 15).Select(i => new Texture2D { name = "skin" + i }).ToArray();
        shop.PlayerMesh = Model("PlayerMesh");
        shop.kruk = Model("kruk");
        shop.cap = Model("cap");
        shop.spectate = Model("spectate");
        shop.hair = Model("hair");
        shop.sword = Model("sword");
        // The menu-only fields stay null in the in-game scene, which is why Command turns down
        // every shop command when noMenu is set.
        if (!game)
        {
            shop.PlayerMeshMenu = Model("PlayerMeshMenu");
            shop.krukMenu = Model("krukMenu");
            shop.capMenu = Model("capMenu");
            shop.spectMenu = Model("spectMenu");
            shop.SkinName = Label("SkinName");
            shop.price = Label("price");
            shop.selectButtonText = Label("selectButtonText");
            shop.rewardInfo = Label("rewardInfo");
            shop.buyBtn = Add("buyBtn");
            shop.selectBtn = Add("selectBtn");
            shop.selectBtn.AddComponent<Button>();
            shop.rewardWindow = Add("rewardWindow");
            shop.rewardButton = Add("rewardButton");
            // Menu looks up ShopMenu with GetComponent, so it must sit on the same holder.
            holder.AddComponent<Menu>();
            shop.googleAnalytics = holder.AddComponent<GoogleAnalyticsV4>();
            // Adding the component runs its Awake at once, which sets AudiosManager.instance
            // before the first frame.
            AudiosManager audios = new GameObject("Audios").AddComponent<AudiosManager>();
            AudioSource push = audios.gameObject.AddComponent<AudioSource>();
            push.clip = new AudioClip { name = "Push" };
            audios.sounds = new[] { push };
        }
        // First frame: each active behaviour gets Start, then Update.
        PlayerLoop.Frame(FrameLength);
    }

    GameObject Add(string name)
    {
        GameObject gameObject = new GameObject(name);
        objects.Add(gameObject);
        return gameObject;
    }

    GameObject Model(string name)
    {
        GameObject gameObject = Add(name);
        gameObject.AddComponent<Renderer>();
        return gameObject;
    }

    Text Label(string name) => Add(name).AddComponent<Text>();

    /// <summary>Gives one typed command, then runs a frame; returns what the host says of it, or null.</summary>
    public string Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string said = null;
        if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], CultureInfo.InvariantCulture, out float seconds))
            for (int i = 1; i < Math.Round(seconds / FrameLength); i++)
                PlayerLoop.Frame(FrameLength);
        else if (line == "back")
            Input.Hold(KeyCode.Escape);
        else if (shop.noMenu && new[] { "shop", "left", "right", "buy", "select", "close", "reward", "panel" }.Contains(line))
            said = "There is no shop in this scene.";
        else if (line == "shop") shop.isMenuOn();
        else if (line == "left") shop.lRow();
        else if (line == "right") shop.rRow();
        else if (line == "buy") said = Click(shop.buyBtn, shop.BuyButton);
        else if (line == "select") said = Click(shop.selectBtn, shop.SelectButton);
        else if (line == "close") shop.isMenuOff();
        else if (line == "reward") said = Click(shop.rewardButton, shop.RewardVideo);
        else if (line == "panel") shop.ShowAdPanel();
        else
            said = "Unknown command: " + line;
        PlayerLoop.Frame(FrameLength);
        return said;
    }

    static string Click(GameObject button, Action click)
    {
        // A hidden button is not clicked, and the host reports it by its object name.
        if (!button.activeSelf)
            return button.name + " is hidden.";
        click();
        return null;
    }

    /// <summary>What the screen shows: each object on or off, the texture each renderer wears, each text, and the saved progress.</summary>
    public string Screen()
    {
        // Each line shows the object's active flag, the texture name if it has a Renderer, and the
        // text if it has a Text.
        IEnumerable<string> lines = objects.Select(o => "  " + o.name + (o.activeSelf ? " on" : " off")
            + (o.GetComponent<Renderer>() is Renderer renderer ? ", wearing " + (renderer.material.mainTexture?.name ?? "nothing") : "")
            + (o.GetComponent<Text>() is Text text ? ", \"" + text.text + "\"" : ""));
        // Read through ProtectedPrefs, so a value whose hash does not match shows as 0.
        return string.Join("\n", lines) + "\n  Coins " + ProtectedPrefs.GetInt("Coins") + ", Player " + ProtectedPrefs.GetInt("Player");
    }
}
