/*
 * Read-only view of one sheet; the serializable SheetData holds what the JSON supplies.
 */
using System;

public class MusicSheet
{
    [Serializable]
    public class SheetData
    {
        public MODE mode;
        public int level;
        public string maker;
        public string[] beatMeter;
    }

    private readonly SheetData data;

    public MusicSheet(SheetData data) => this.data = data;

    public MODE mode => data.mode;
    public int level => data.level;
    public string Maker => data.maker;
}
