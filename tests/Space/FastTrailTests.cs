using System.Threading;
using UnityEngine;
using Xunit;

public class FastTrailTests
{
    // Time.deltaTime follows the wall clock, so the frames are run until the fade had time to end.
    private static void RunFramesFor(float seconds)
    {
        float end = Time.time + seconds;
        while (Time.time < end)
        {
            EngineHost.RunFrame();
            Thread.Sleep(10);
        }
    }

    [Fact]
    public void DisablingTheOwnerFadesTheTrailOutAndEnablingStartsANewOne()
    {
        GameObject ship = new GameObject("ship");
        ship.SetActive(false);
        FastTrail trail = ship.AddComponent<FastTrail>();
        trail.material = new Material((Shader)null);
        trail.width = 1f;
        trail.lifeTime = 0.1f;
        // The stand-in's MeshFilter holds no mesh for the trail to write its points into.
        trail.emit = false;
        ship.SetActive(true);
        EngineHost.RunFrame();
        GameObject first = GameObject.Find("FastTrail");
        Assert.True(first != null);

        ship.SetActive(false);
        RunFramesFor(trail.lifeTime + 0.3f);
        Assert.True(first == null, "the trail object was not faded out and destroyed");

        ship.SetActive(true);
        EngineHost.RunFrame();
        GameObject second = GameObject.Find("FastTrail");
        Assert.True(second != null, "enabling again built no new trail object");
        Assert.NotSame(first, second);
        Object.Destroy(ship);
        Object.Destroy(second);
    }
}
