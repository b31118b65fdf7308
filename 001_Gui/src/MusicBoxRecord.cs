/*
 * Names a music clip and the seconds it plays before silence follows.
 */
using System;

[Serializable]
public class MusicBoxRecord
{
    public string ClipName;
    public float LoopDuration = 60;
}
