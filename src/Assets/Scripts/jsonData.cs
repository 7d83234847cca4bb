/*
 * Saved progress: per-level best times, zero if unplayed, and owned colors and drones.
 */
using System;

[Serializable]
public class jsonData
{
    public float[] levels;
    public bool[] colors;
    public bool[] drones;
}
