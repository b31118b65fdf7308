/*
 * Round-trips scenery descriptions through JSON: a sun, a moving nebula and a background go out as
 * one list, each array element is read back as its own type, and the read objects serialized again
 * must give the same text.
 */
using System.Collections.Generic;
using CouchDB;
using Json;
using UnityEngine;
using Xunit;

public class SectorDescriptionTests
{
    private static string Write(object description)
    {
        // The same call writes both texts, so they can be compared directly as strings.
        return JsonSerializator.Serialize(description).ToJsonString(string.Empty);
    }

    [Fact]
    public void SceneryDescriptionsReadBackUnchanged()
    {
        SunDesc sun = new SunDesc();
        sun.name = "sun_main";
        sun.position = new Vector3(100f, 20f, -3000f);
        sun.rotation = Quaternion.Euler(0f, 45f, 0f);
        sun.glowColor = new Color(1f, 0.5f, 0.25f, 1f);
        sun.occlusionFade = false;
        MovingNebulaDesc nebula = new MovingNebulaDesc();
        nebula.modelName = "cloud_a";
        nebula.matSuffix = "red";
        nebula.textureScale = new Vector2(2f, 0.5f);
        List<Desc> scenery = new List<Desc> { sun, nebula, new BackgroundDesc("stars") };
        string written = Write(scenery);

        JsonData read = JsonReader.Parse(written);
        SunDesc sunBack = JsonSerializator.Deserialize<SunDesc>(read.Array[0]);
        MovingNebulaDesc nebulaBack = JsonSerializator.Deserialize<MovingNebulaDesc>(read.Array[1]);
        BackgroundDesc starsBack = JsonSerializator.Deserialize<BackgroundDesc>(read.Array[2]);

        // Equal texts mean no field was lost or changed on reading; the two checks after confirm a
        // constructor-set name and a false flag survived.
        Assert.Equal(written, Write(new List<Desc> { sunBack, nebulaBack, starsBack }));
        Assert.Equal("stars", starsBack.prefabName);
        Assert.False(sunBack.occlusionFade);
    }
}
