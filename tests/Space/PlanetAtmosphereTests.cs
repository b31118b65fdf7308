using System;
using UnityEngine;
using Xunit;

// A planet's atmosphere in a space level, over frames.
public class PlanetAtmosphereTests : IDisposable
{
    private readonly SpaceLevel level;

    private readonly GameObject camera;

    public PlanetAtmosphereTests()
    {
        Game.Create();
        level = new GameObject("SpaceLevel").AddComponent<SpaceLevel>();
        // Only the level's camera switcher is used; the level itself would need a loaded sector.
        level.enabled = false;
        camera = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        level.cameraSwitcher = new CameraSwitcher(Camera.main);
    }

    public void Dispose()
    {
        UnityEngine.Object.DestroyImmediate(level.gameObject);
        UnityEngine.Object.DestroyImmediate(camera);
    }

    // The atmosphere sets its local scale to one to read its parents' scale, then puts its own back.
    [Fact]
    public void AnUpdateOfTheAtmosphereKeepsItsLocalScale()
    {
        GameObject atmosphere = new GameObject("Atmosphere", typeof(MeshRenderer), typeof(PlanetAtmosphere2));
        atmosphere.transform.localScale = new Vector3(3f, 3f, 3f);
        Material material = atmosphere.GetComponent<Renderer>().sharedMaterial;
        try
        {
            for (int frame = 0; frame < 10 && !material.HasProperty("fCameraHeight"); frame++)
            {
                EngineHost.RunFrame();
            }

            Assert.True(material.HasProperty("fCameraHeight"));
            Assert.Equal(new Vector3(3f, 3f, 3f), atmosphere.transform.localScale);
        }
        finally
        {
            UnityEngine.Object.DestroyImmediate(atmosphere);
        }
    }
}
