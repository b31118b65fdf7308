/*
 * Reads movement data from protocol bytes and checks how it is carried forward in time. A synced
 * frame is read as position, rotation as four floats, linear speed and one more vector, and
 * predicts a position from its speed. A maneuver read from two vectors and a gear byte builds the
 * next frame from a previous one, and gives nothing without a valid start.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MovementFrameTests
{
    private static BgoProtocolReader Reader(BgoProtocolWriter w)
    {
        byte[] bytes = w.GetBytes();
        return new BgoProtocolReader(bytes, 0, bytes.Length);
    }

    private static void WriteQuaternion(BgoProtocolWriter w, Quaternion q)
    {
        // Components go out in x, y, z, w order, the order the frame reader expects after the
        // position.
        w.Write(q.x);
        w.Write(q.y);
        w.Write(q.z);
        w.Write(q.w);
    }

    [Fact]
    public void SyncedFramePlacesTheObjectAlongItsSpeed()
    {
        BgoProtocolWriter w = new BgoProtocolWriter();
        w.Write(new Vector3(10f, 0f, 0f));
        WriteQuaternion(w, Quaternion.identity);
        w.Write(new Vector3(0f, 0f, 5f));
        w.Write(Vector3.zero);

        MovementFrame frame = Reader(w).ReadDesc<MovementFrame>();

        Assert.True(frame.valid);
        // Start (10, 0, 0) plus speed (0, 0, 5) times 2 seconds gives (10, 0, 10).
        Assert.Equal(new Vector3(10f, 0f, 10f), frame.GetFuturePosition(2f));
    }

    [Fact]
    public void ManeuverTakesTheObjectOnFromWhereItWas()
    {
        BgoProtocolWriter w = new BgoProtocolWriter();
        w.Write(new Vector3(1f, 0f, 0f));
        w.Write(new Vector3(0f, 90f, 0f));
        w.Write((byte)Gear.Boost);
        Maneuver maneuver = Reader(w).ReadManeuver();
        MovementFrame previous = new MovementFrame(new Vector3(0f, 0f, 100f), Quaternion.identity, Vector3.zero, Vector3.zero);

        MovementFrame next = maneuver.NextFrame(previous, 1f);

        // Speed (1, 0, 0) for one second moves the previous position (0, 0, 100) to (1, 0, 100),
        // and the rotation comes out as Euler (0, 90, 0).
        Assert.Equal(new Vector3(1f, 0f, 100f), next.position);
        Assert.True(Quaternion.Angle(Quaternion.Euler(0f, 90f, 0f), next.rotation) < 0.01f);
    }

    [Fact]
    public void ManeuverWithoutAKnownStartGivesNoFrame()
    {
        Maneuver maneuver = new Maneuver { LinearSpeed = Vector3.one };

        // Even with a nonzero speed, MovementFrame.Invalid as the start gives an invalid frame.
        Assert.False(maneuver.NextFrame(MovementFrame.Invalid, 1f).valid);
    }
}
