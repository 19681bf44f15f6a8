using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Console.Out is swapped for a StringWriter only while the action runs, and the finally block
    /// restores it even when the action throws.
    /// </summary>
    static string Saida(Action acao)
    {
        var antes = Console.Out;
        var saida = new StringWriter();
        Console.SetOut(saida);
        try { acao(); } finally { Console.SetOut(antes); }
        return saida.ToString();
    }

    [Fact]
    public void RunAtThePlayersSpeedAndWalkOnTheGround()
    {
        var cena = new Cena();
        var animator = cena.Player.GetComponent<Animator>();
        cena.Play("frames 1");
        // After one frame the body's horizontal velocity equals velocidadePlayer, set to 2 by
        // Cena; the change to 3 shows after the next frame.
        Assert.Equal(2, cena.Player.GetComponent<Rigidbody2D>().velocity.x);
        cena.Player.velocidadePlayer = 3;
        cena.Play("frames 1");
        Assert.Equal(3, cena.Player.GetComponent<Rigidbody2D>().velocity.x);
        Assert.True(animator.GetBool("Walk"));
        // At y = 5 the probe is 6 units above the ground at y = -1, outside the 0.5 radius, so the
        // player counts as airborne.
        cena.ValidaChao.transform.position = new Vector3(0, 5, 0);
        cena.Play("frames 1");
        Assert.False(animator.GetBool("Walk"));
    }

    [Fact]
    public void Clock()
    {
        var cena = new Cena();
        cena.Play("frames 1");
        Assert.Equal("Clock: 0s", cena.Hud.Tempo.text);
        cena.Play("frames 54");
        // This is the 55th frame in all; its Update sees Time.time = 54 × 0.02 = 1.08 s. The
        // 3005th sees 60.08 s.
        Assert.Equal("Clock: 1s", cena.Hud.Tempo.text);
        cena.Play("frames 2950");
        Assert.Equal("Clock: 1:0", cena.Hud.Tempo.text);
    }

    [Fact]
    public void JumpTwiceInTheAirAndLandingRefillsBoth()
    {
        var cena = new Cena();
        var corpo = cena.Player.GetComponent<Rigidbody2D>();
        var chao = cena.ValidaChao.transform.position;
        cena.ValidaChao.transform.position = new Vector3(0, 5, 0);
        cena.Play("click");
        // One click with no ground: AddForce adds force × deltaTime, 250 × 0.02 = 5, and the stub
        // has no gravity.
        Assert.Equal(cena.Player.forcaDoPulo * 0.02f, corpo.velocity.y, 3);
        cena.Play("click");
        cena.Play("click");
        Assert.Equal(0, cena.Player.puloDuplo);
        // The third click adds nothing: velocity stays at two pushes, 10, with no jumps left.
        Assert.Equal(2 * cena.Player.forcaDoPulo * 0.02f, corpo.velocity.y, 3);
        cena.ValidaChao.transform.position = chao;
        cena.Play("frames 1");
        Assert.Equal(2, cena.Player.puloDuplo);
    }

    [Fact]
    public void DamageCostsLivesAndNoLivesEndTheGame()
    {
        var cena = new Cena();
        cena.Play("touch player obstaculo1");
        Assert.Equal(2, cena.Player.vida);
        cena.Play("touch player bueiro");
        // One obstacle costs one life, from 3 to 2, and the drain three more, to -1; game over
        // shows on the next frame.
        Assert.Equal(-1, cena.Player.vida);
        cena.Play("frames 1");
        Assert.Equal(0, Time.timeScale);
        Assert.False(cena.Game.activeSelf);
        Assert.True(cena.TelaGameOver.activeSelf);
        cena = new Cena();
        cena.Play("touch player finish");
        Assert.Equal(0, cena.Player.vida);
    }

    [Fact]
    public void TheFrameAfterGameOverResetsTheRun()
    {
        var cena = new Cena();
        // Read before the run, so the test follows the same drain object after the reset.
        var bueiro = GameObject.FindWithTag("BueiroAssasino").transform;
        cena.Play("frames 3630");
        cena.Play("touch player poste1");
        cena.Play("touch player poste2");
        cena.Play("touch player finish");
        // Two frames after reaching the finish, the whole run is expected to be back at its
        // starting values.
        cena.Play("frames 2");
        Assert.Equal(3, cena.Player.vida);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("Clock: 0s People: 0", cena.Hud.Tempo.text + " " + cena.Hud.Luzes.text);
        Assert.Equal(GameObject.FindWithTag("PoscicaoInicial").transform.position, cena.Player.transform.position);
        Assert.Equal(new Vector3(1799, -63, -1), bueiro.position);
        var velocidades = cena.Postes.Select(p => p.velocidadePoste).Concat(cena.Obstaculos.Select(o => o.velocidadeObjetos));
        Assert.All(velocidades.Append(cena.Fundo.velocidadeFundo).Append(cena.Chao.scrollSpeedv), v => Assert.Equal(1, v));
    }

    [Fact]
    public void OnlyATouchedPostAddsALamp()
    {
        var cena = new Cena();
        cena.Play("touch player obstaculo1");
        cena.Play("touch player poste2");
        cena.Play("touch player poste3");
        cena.Play("frames 1");
        // Two touched posts count 2 lamps but show one person, and the earlier obstacle contact
        // does not add one; a count of 5 shows two.
        Assert.Equal(2, cena.Player.nLampadasTocadas);
        Assert.Equal("People: 1", cena.Hud.Luzes.text);
        cena.Player.nLampadasTocadas = 5;
        cena.Play("frames 1");
        Assert.Equal("People: 2", cena.Hud.Luzes.text);
    }

    [Fact]
    public void FacebookLogsInAndSharesTheScore()
    {
        // Facebook's static state is not cleared by Engine.NewScene, so initialization survives
        // into the next Cena.
        new Cena();
        Assert.True(FB.IsInitialized);
        Cena cena = null;
        Assert.Contains("app activated", Saida(() => cena = new Cena()));
        Assert.Contains("ShareLink error: ", Saida(() => cena.Play("share")));
        // A login without an account is cancelled and leaves the user text null.
        Assert.Contains("Canceled Login", Saida(() => cena.Play("login")));
        Assert.Null(cena.Social.userIdText.text);
        cena.Play("login ana");
        Assert.Equal("ana", cena.Social.userIdText.text);
        cena.Play("touch player poste1");
        cena.Play("touch player poste2");
        cena.Play("frames 1");
        Assert.Contains("pontuação: 1 Pessoas", Saida(() => cena.Play("share")));
    }

    [Fact]
    public void BackgroundScrollsAndSpeedsUpEvery3630Frames()
    {
        var cena = new Cena();
        cena.Play("frames 3629");
        Assert.Equal(1, cena.Fundo.velocidadeFundo);
        float tempo = Time.time;
        cena.Play("frames 1");
        Assert.Equal(2, cena.Fundo.velocidadeFundo);
        // tempo was read before the last frame, so it is the Time.time that frame's Update saw
        // when it set the offset.
        Assert.Equal(tempo * -2 / 15, cena.Fundo.rendBack.material.GetTextureOffset("_MainTex").x, 4);
    }

    [Fact]
    public void GroundScrollsAndSpeedsUpSoonerAsTimeGoesOn()
    {
        var cena = new Cena();
        int FramesUntilSpeed(float velocidade)
        {
            // Plays single frames until the ground reaches the speed, capped at 10000 so a speed
            // never reached cannot loop forever.
            int frames = 0;
            for (; cena.Chao.scrollSpeedv < velocidade && frames < 10000; frames++)
                cena.Play("frames 1");
            return frames;
        }
        int primeiro = FramesUntilSpeed(2);
        // The second speed-up must come in fewer frames than the first.
        Assert.InRange(FramesUntilSpeed(3), 1, primeiro - 1);
        float tempo = Time.time;
        cena.Play("frames 1");
        Assert.Equal(tempo * -3 / 11.5f, cena.Chao.rendv.material.GetTextureOffset("_MainTex").x, 4);
    }

    [Fact]
    public void ObstaclesScrollLeftSpeedUpAndMoveOnFromSpawn()
    {
        var cena = new Cena();
        cena.Play("frames 2900");
        foreach (var obstaculo in cena.Obstaculos)
        {
            Assert.Equal(2, obstaculo.velocidadeObjetos);
            Assert.Equal(new Vector2(-2, 0), obstaculo.GetComponent<Rigidbody2D>().velocity);
            Assert.Equal(0, obstaculo.transform.position.y);
        }
        cena.Play("touch obstaculo1 spawn");
        // Ten frames after touching spawn the obstacle has not moved yet; ten more move it to y =
        // -63 within the x range below.
        cena.Play("frames 10");
        Assert.Equal(0, cena.Obstaculos[0].transform.position.y);
        cena.Play("frames 10");
        var depois = cena.Obstaculos[0].transform.position;
        Assert.Equal(-63, depois.y);
        Assert.InRange(depois.x, 1599 - 1, 2400);
    }

    [Fact]
    public void LampPostsScrollGoDarkOnTouchAndRelightAtSpawn()
    {
        var cena = new Cena();
        cena.Play("frames 300");
        foreach (var poste in cena.Postes)
        {
            Assert.Equal(new Vector2(-poste.velocidadePoste, 0), poste.GetComponent<Rigidbody2D>().velocity);
            Assert.Equal(0, poste.transform.position.y);
        }
        var luz = cena.Postes[0].GetComponent<Animator>();
        cena.Play("touch player poste1");
        cena.Play("frames 1");
        Assert.Equal(1, cena.Postes[0].lampadasTocadas);
        // Both animator bools are compared at once as one tuple.
        Assert.Equal((true, false), (luz.GetBool("Apagado"), luz.GetBool("Aceso")));
        cena.Play("touch poste1 spawn");
        cena.Play("frames 1");
        Assert.Equal((false, true), (luz.GetBool("Apagado"), luz.GetBool("Aceso")));
        cena.Play("frames 20");
        Assert.Equal(-63, cena.Postes[0].transform.position.y);
        Assert.InRange(cena.Postes[0].transform.position.x, 1499 - 1, 1551);
    }

    [Fact]
    public void EachScriptIsInAFileNamedAfterItsClass()
    {
        // The test binary's folder is assumed to sit four levels below the folder holding src.
        string src = Path.Combine(AppContext.BaseDirectory, "../../../../src");
        foreach (var script in typeof(Player).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(MonoBehaviour))))
            Assert.True(File.Exists(Path.Combine(src, script.Name + ".cs")), script.Name);
    }
}
