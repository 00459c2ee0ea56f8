/*
 * Holds the heart count spent on continues, starting at 10, in one serializable instance shared
 * through current.
 */
using System;
using UnityEngine;

[Serializable]
public class Hearts {
    public int numHearts;
	public Hearts()
    {
        numHearts = 10;
    }

    public static Hearts current
    {
        get
        {
            return Nested.instance;
        }
    }

    class Nested
    {
        internal static readonly Hearts instance = new Hearts();
    }
	
}
