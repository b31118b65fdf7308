/*
 * Decodes a message body into strings, vectors, colours, ticks, number lists and descriptions that
 * read themselves. Reads run in sequence over one memory stream, so callers must read fields in
 * the order they were written, and one mismatch shifts every later field. ReadDesc builds a
 * description with its parameterless constructor and lets its Read method pull its own fields from
 * this reader, so nested descriptions share the same stream position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

// Reads the layouts BgoProtocolWriter writes. A list or array is a UInt16 count and its entries;
// a date is UTC milliseconds since 1970 as Int64; a card GUID is a UInt32.
public class BgoProtocolReader : BinaryReader
{
    public BgoProtocolReader(byte[] data, int index, int count)
        : base(new MemoryStream(data, index, count))
    {
    }

    /// <summary>
    /// Replaces BinaryReader's 7-bit length prefix with a little-endian UInt16 byte count, so a
    /// string holds at most 65535 bytes; for example the bytes 03 00 61 62 63 read as "abc".
    /// </summary>
    public override string ReadString()
    {
        int length = ReadUInt16();
        return Encoding.UTF8.GetString(ReadBytes(length));
    }

    public int ReadLength()
    {
        return ReadUInt16();
    }

    public uint ReadGUID()
    {
        return ReadUInt32();
    }

    public DateTime ReadDateTime()
    {
        // The result has DateTimeKind.Utc, not local time.
        return DateTimeOffset.FromUnixTimeMilliseconds(ReadInt64()).UtcDateTime;
    }

    public Vector3 ReadVector3()
    {
        return new Vector3(ReadSingle(), ReadSingle(), ReadSingle());
    }

    public Quaternion ReadQuaternion()
    {
        // Components come in x, y, z, w order as the Quaternion constructor takes them, and
        // nothing normalizes the result.
        return new Quaternion(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle());
    }

    public Color ReadColor()
    {
        return new Color(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle());
    }

    public Tick ReadTick()
    {
        return new Tick(ReadInt32());
    }

    // The maneuver reads its own kind and parameters.
    public Maneuver ReadManeuver()
    {
        return ReadDesc<Maneuver>();
    }

    public List<ushort> ReadUInt16List()
    {
        int count = ReadLength();
        List<ushort> list = new List<ushort>(count);
        for (int i = 0; i < count; i++)
        {
            list.Add(ReadUInt16());
        }
        return list;
    }

    public List<uint> ReadUInt32List()
    {
        int count = ReadLength();
        List<uint> list = new List<uint>(count);
        for (int i = 0; i < count; i++)
        {
            list.Add(ReadUInt32());
        }
        return list;
    }

    public string[] ReadStringArray()
    {
        string[] array = new string[ReadLength()];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = ReadString();
        }
        return array;
    }

    public T ReadDesc<T>() where T : IProtocolRead, new()
    {
        T desc = new T();
        desc.Read(this);
        return desc;
    }

    public List<T> ReadDescList<T>() where T : IProtocolRead, new()
    {
        int count = ReadLength();
        List<T> list = new List<T>(count);
        for (int i = 0; i < count; i++)
        {
            list.Add(ReadDesc<T>());
        }
        return list;
    }

    public T[] ReadDescArray<T>() where T : IProtocolRead, new()
    {
        return ReadDescList<T>().ToArray();
    }

    // Each task: type, index, sub type and state as bytes, then the fields of its type.
    public List<SectorEventTask> ReadEventTaskList()
    {
        int count = ReadLength();
        List<SectorEventTask> tasks = new List<SectorEventTask>(count);
        for (int i = 0; i < count; i++)
        {
            SectorEventTaskType type = (SectorEventTaskType)ReadByte();
            byte index = ReadByte();
            SectorEventTaskSubType subType = (SectorEventTaskSubType)ReadByte();
            SectorEventState state = (SectorEventState)ReadByte();
            // Only Protect tasks are added, so the list can be shorter than count; C# evaluates
            // the arguments left to right, so the UInt32 is read before the date.
            if (type == SectorEventTaskType.Protect)
            {
                tasks.Add(new SectorEventProtectTask(index, subType, state, ReadUInt32(), ReadDateTime()));
            }
        }
        return tasks;
    }
}
