/*
 * Looks up defensive and offensive point values fixed by difficulty and game mode. Initialize
 * fills a two-entry table for one level and mode, and GetScore reads from that table, so GetScore
 * only works after Initialize.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Score
{
    private static Dictionary<ScoreType, int> _table;

    public static void Initialize(GameLevel level, GameMode mode)
    {
        _table = new Dictionary<ScoreType, int>();
        _table.Add(ScoreType.defensive, BuildScore(level, mode, ScoreType.defensive));
        _table.Add(ScoreType.offensive, BuildScore(level, mode, ScoreType.offensive));
    }

    public static int GetScore(ScoreType type)
    {
        // Throws for any ScoreType other than the two keys added in Initialize.
        return _table[type];
    }

    public static int BuildScore(GameLevel level, GameMode mode, ScoreType type)
    {
        // Example: hard dribbling gives 1 defensive and 5 offensive. Any level or mode not listed
        // here leaves both values at 0.
        int defensive = 0;
        int offensive = 0;

        if (level == GameLevel.easy)
        {
            if (mode == GameMode.penalty)
            {
                defensive = 3;
                offensive = 1;
            }
            else if (mode == GameMode.freeKick)
            {
                defensive = 2;
                offensive = 2;
            }
            else if (mode == GameMode.dribbling)
            {
                defensive = 1;
                offensive = 3;
            }
        }
        else if (level == GameLevel.hard)
        {
            if (mode == GameMode.penalty)
            {
                defensive = 4;
                offensive = 2;
            }
            else if (mode == GameMode.freeKick)
            {
                defensive = 3;
                offensive = 3;
            }
            else if (mode == GameMode.dribbling)
            {
                defensive = 1;
                offensive = 5;
            }
        }

        return (type == ScoreType.defensive ? defensive : offensive);
    }
}
