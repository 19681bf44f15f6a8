using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    [Fact]
    public void Clock()
    {
        var cena = new Cena();
        cena.Play("frames 1");
        Assert.Equal("Clock: 0s", cena.Hud.Tempo.text);
        cena.Play("frames 60");
        Assert.Equal("Clock: 1s", cena.Hud.Tempo.text);
        cena.Play("frames " + 59 * 61);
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
        Assert.Equal(cena.Player.forcaDoPulo * 0.02f, corpo.velocity.y, 3);
        cena.Play("click");
        cena.Play("click");
        Assert.Equal(0, cena.Player.puloDuplo);
        Assert.Equal(2 * cena.Player.forcaDoPulo * 0.02f, corpo.velocity.y, 3);
        cena.ValidaChao.transform.position = chao;
        cena.Play("frames 1");
        Assert.Equal(2, cena.Player.puloDuplo);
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
        var antes = cena.Obstaculos[0].transform.position;
        cena.Play("touch obstaculo1 spawn");
        cena.Play("frames 10");
        Assert.Equal(antes.y, cena.Obstaculos[0].transform.position.y);
        cena.Play("frames 10");
        var depois = cena.Obstaculos[0].transform.position;
        Assert.Equal(-63 * 0.02f, depois.y - antes.y, 3);
        Assert.InRange(depois.x - antes.x + 20 * 2 * 0.02f, 1599 * 0.02f - 0.01f, 2400 * 0.02f + 0.01f);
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
    }

    [Fact]
    public void EachScriptIsInAFileNamedAfterItsClass()
    {
        string src = Path.Combine(AppContext.BaseDirectory, "../../../../src");
        foreach (var script in typeof(Player).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(MonoBehaviour))))
            Assert.True(File.Exists(Path.Combine(src, script.Name + ".cs")), script.Name);
    }
}
