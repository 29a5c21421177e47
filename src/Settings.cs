/*
 * Keeps one shared Settings instance and persists it through DataFile under the key settings.
 */
using UnityEngine;
using System;

[Serializable]
public class Settings
{
    public static Settings current;

    public GraphicLevel graphicLevel;
    public GameLevel gameLevel;
    public bool show_dribblingTutorial;

    public static void Save()
    {
        DataFile.SaveClass<Settings>("settings", Settings.current);
    }

    public static void Load()
    {
        // Any failure, including a null result, replaces the settings with defaults: high
        // graphics, hard level and the dribbling tutorial shown. The defaults are saved straight
        // back.
        try
        {
            Settings.current = DataFile.LoadClass<Settings>("settings");
            if (Settings.current == null)
            {
                throw new Exception("Data is null");
            }
        }
        catch
        {
            Settings.current = new Settings();
            Settings.current.graphicLevel = GraphicLevel.high;
            Settings.current.gameLevel = GameLevel.hard;
            Settings.current.show_dribblingTutorial = true;
            Settings.Save();
        }
    }
}
