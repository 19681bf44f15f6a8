// The example plays the engine's part: it builds the scene in code the way the editor would wire it,
// and plays commands on it (frames, clicks, contacts and button presses).
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds a whole scene in code and then drives it from text commands. The constructor clears the
/// engine's world first. It then creates each object with its tag, position and components and
/// records it under a short name. Last, it fills in the references the scripts hold to each other,
/// so Player, Pontuacao and SocialFace share the same post, obstacle, ground and background
/// instances. Play turns one command into engine frames, trigger messages between two named
/// objects, a login, a share or a screen swap, and Estado formats the resulting state as text
/// lines. Each script's Awake runs as it is added, before these references are set; Start waits for
/// the first frame.
/// </summary>
public class Cena
{
    /// <summary>
    /// Program prints this text whenever Play rejects a line.
    /// </summary>
    public const string Comandos = "commands: frames N | click | touch A B | login [ID] | share | restart";
    /// <summary>
    /// The ground's layer; Player.Chaolayer gets the mask 1 &lt;&lt; 8 = 256, whose bit
    /// Physics2D.OverlapCircle tests against each collider's layer.
    /// </summary>
    const int ChaoLayer = 8;

    public readonly Player Player;
    public readonly Pontuacao Hud;
    public readonly SocialFace Social;
    public readonly SpawnBackground Fundo;
    public readonly SpawnChao Chao;
    public readonly SpawnPoste[] Postes = new SpawnPoste[4];
    public readonly SpawnObstaculos[] Obstaculos = new SpawnObstaculos[5];
    public readonly GameObject Game, TelaGameOver, ValidaChao;
    /// <summary>
    /// Short names for the touch command; Objeto overwrites an entry if a name is reused.
    /// </summary>
    readonly Dictionary<string, GameObject> nomes = new();

    public Cena()
    {
        // Must come first: it drops the previous scene's objects and coroutines and resets Time,
        // so tag lookups and frames see only this scene.
        Engine.NewScene();
        // These objects are told apart only by their tags; GameObject.FindWithTag returns the
        // first active object carrying a tag.
        Objeto("inicio", "PoscicaoInicial", 0, 0);
        Objeto("bueiro", "BueiroAssasino", 60, -2).AddComponent<Collider2D>();
        Objeto("finish", "Finish", 500, 0).AddComponent<Collider2D>();
        Objeto("spawn", "Spawn", -20, 0).AddComponent<Collider2D>();
        Game = Objeto("game", "Untagged", 0, 0);
        TelaGameOver = Objeto("telaGameOver", "Untagged", 0, 0);
        TelaGameOver.SetActive(false);

        var player = Objeto("player", "Player", 0, 0);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        player.AddComponent<Collider2D>();
        // AddComponent runs Player's Awake here, while the fields assigned further down are still
        // unset.
        Player = player.AddComponent<Player>();

        for (int i = 0; i < Postes.Length; i++)
        {
            // Posts stand at x = 10, 20, 30 and 40.
            var poste = Objeto("poste" + (i + 1), "Untagged", 10 + 10 * i, 0);
            poste.AddComponent<Rigidbody2D>();
            poste.AddComponent<Animator>();
            poste.AddComponent<Collider2D>();
            Postes[i] = poste.AddComponent<SpawnPoste>();
            // Each post gets the PostesLuz value whose number is its index, 0 to 3.
            Postes[i].ToqueLampada = (SpawnPoste.PostesLuz)i;
        }
        for (int i = 0; i < Obstaculos.Length; i++)
        {
            // Obstacles stand at x = 15, 25, 35, 45 and 55, all tagged "Dano".
            var obstaculo = Objeto("obstaculo" + (i + 1), "Dano", 15 + 10 * i, 0);
            obstaculo.AddComponent<Rigidbody2D>();
            obstaculo.AddComponent<Collider2D>();
            Obstaculos[i] = obstaculo.AddComponent<SpawnObstaculos>();
        }
        var fundo = Objeto("fundo", "Untagged", 0, 0);
        fundo.AddComponent<Renderer>();
        Fundo = fundo.AddComponent<SpawnBackground>();
        var chao = Objeto("chao", "Untagged", 0, -1);
        chao.layer = ChaoLayer;
        chao.AddComponent<Renderer>();
        chao.AddComponent<Collider2D>();
        Chao = chao.AddComponent<SpawnChao>();
        // ValidaChao sits exactly on the ground at (0, -1), so a 0.5 radius around it reaches the
        // ground collider; moving it away takes the player off the ground.
        ValidaChao = Objeto("validaChao", "Untagged", 0, -1);

        Player.vida = 3;
        Player.forcaDoPulo = 250;
        Player.velocidadePlayer = 2;
        Player.Game = Game;
        Player.TelaGameOver = TelaGameOver;
        Player.validaChao = ValidaChao.transform;
        Player.raioValidaChao = 0.5f;
        Player.Chaolayer = 1 << ChaoLayer;
        Player.azul = Fundo;
        Player.verde = Postes;
        // Both fields get the same array, not a copy.
        Player.nPostes = Postes;
        Player.vermelho = Obstaculos;
        Player.amarelo = Chao;

        var hud = Objeto("hud", "Untagged", 0, 0);
        Hud = hud.AddComponent<Pontuacao>();
        // Three Text components share one object; GetComponent<Text> would only ever return the
        // first, so each is assigned directly.
        Hud.Tempo = hud.AddComponent<Text>();
        Hud.metros = hud.AddComponent<Text>();
        Hud.Luzes = hud.AddComponent<Text>();
        Hud.ponto = Postes;
        Hud.tempoeLuzes = Player;

        var social = Objeto("social", "Untagged", 0, 0);
        Social = social.AddComponent<SocialFace>();
        Social.userIdText = social.AddComponent<Text>();
        Social.sharePontos = Hud;
    }

    GameObject Objeto(string nome, string tag, float x, float y)
    {
        var objeto = new GameObject { tag = tag };
        objeto.transform.position = new Vector3(x, y, 0);
        return nomes[nome] = objeto;
    }

    /// <summary>Plays one command line; false when it is none of the commands.</summary>
    public bool Play(string linha)
    {
        // Empty entries are dropped, so extra spaces are allowed; a blank line gives null and
        // falls to default.
        var w = linha.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w.FirstOrDefault())
        {
            // A number that fails int.TryParse rejects the line; zero or a negative count accepts
            // it and plays no frame.
            case "frames" when w.Length == 2 && int.TryParse(w[1], out int n):
                for (int i = 0; i < n; i++)
                    Engine.Frame();
                return true;
            case "click" when w.Length == 1:
                Engine.Frame(click: true);
                return true;
            // Each side receives the other's Collider2D, which is null when that object has none;
            // no frame runs, so effects that wait for Update need a following frames command.
            case "touch" when w.Length == 3 && nomes.ContainsKey(w[1]) && nomes.ContainsKey(w[2]):
                nomes[w[1]].SendMessage("OnTriggerEnter2D", nomes[w[2]].GetComponent<Collider2D>());
                nomes[w[2]].SendMessage("OnTriggerEnter2D", nomes[w[1]].GetComponent<Collider2D>());
                return true;
            case "login" when w.Length <= 2:
                FB.TypedAccount = w.ElementAtOrDefault(1);
                Social.LogIn();
                return true;
            case "share" when w.Length == 1:
                Social.Share();
                return true;
            // Only swaps which screen is active; Time.timeScale is left as it is.
            case "restart" when w.Length == 1:
                Game.SetActive(true);
                TelaGameOver.SetActive(false);
                return true;
            default:
                return false;
        }
    }

    public string Estado()
    {
        var linhas = new List<string>
        {
            $"{Hud.Tempo.text} | {Hud.Luzes.text} | lives {Player.vida} | screen {(Game.activeSelf ? "Game" : "TelaGameOver")} | user {Social.userIdText.text}",
            $"player {Player.transform.position} velocity {Player.GetComponent<Rigidbody2D>().velocity} jumps {Player.puloDuplo}",
            $"background offset {Fundo.GetComponent<Renderer>().material.GetTextureOffset("_MainTex")} speed {Fundo.velocidadeFundo}"
                + $" | ground offset {Chao.GetComponent<Renderer>().material.GetTextureOffset("_MainTex")} speed {Chao.scrollSpeedv}",
        };
        // An Apagado bool that was never set reads as false, so the post shows as lit.
        for (int i = 0; i < Postes.Length; i++)
            linhas.Add($"poste{i + 1} {Postes[i].transform.position} {(Postes[i].GetComponent<Animator>().GetBool("Apagado") ? "dark" : "lit")} speed {Postes[i].velocidadePoste}");
        for (int i = 0; i < Obstaculos.Length; i++)
            linhas.Add($"obstaculo{i + 1} {Obstaculos[i].transform.position} speed {Obstaculos[i].velocidadeObjetos}");
        return string.Join(Environment.NewLine, linhas);
    }
}
