/*
 * Returns increasing ids from one static counter, starting at 1.
 */
using System;
public class IdGenerator
{
    private static UInt32 objectID = 0;

    public static UInt32 GenerateId()
    {
        objectID++;
        return objectID;
    }
}
