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
        cena.Play("frames 61");
        Assert.Equal("Clock: 1s", cena.Hud.Tempo.text);
    }
}
