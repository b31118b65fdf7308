/*
 * Walks a string one character at a time; Index starts at -1, so MoveNext must succeed before
 * CharAtIndex.
 */
using System;

public class StringWalker
{
    public StringWalker(string s)
    {
        _s = s;
        Index = -1;
    }
    
    public int Index { get; set; }

    /// <summary>
    /// Returns true if we can actually move.
    /// </summary>
    public bool MoveNext()
    {
        // For an empty string, Length-1 is -1, so this fails immediately.
        if(Index == (_s.Length-1))
        {
            return false;
        }
        Index ++;
        return true;
    }

    public char CharAtIndex()
    {
        return _s[Index];
    }

    private string _s;
}
