/*
 * Wraps a player's data record with display values that are built lazily. The flag and photo
 * textures load from resources on first access and are then cached, and the name forms are split
 * from data.ad once and cached. The colour getters map data enums to fixed colours and fall back
 * to black for values they do not match. The position helpers treat anything other than D, M and F
 * as the goalkeeper case.
 */
using System;
using UnityEngine;

public class Player
{
    public DataPlayer      data;
    public DataPlayerStats stats;

    Texture    _flag;
    Texture    _photo;
    string     _shortName = string.Empty;
    string     _surname   = string.Empty;

    //-

    public Texture flag {
        get {
            if (_flag!=null) return _flag;
            _flag = DataFile.LoadResTexture("flags/"+data.ulke);
            return _flag;
        }
    }

    public Texture photo {
        get {
            if (_photo!=null) return _photo;
            // The photo path uses the numeric value of data.ten, so players sharing that value get
            // the same photo.
            _photo = DataFile.LoadResTexture("photos/p"+(int)data.ten);
            return _photo;
        }
    }

    public string mainPosName {
        get {
            switch (data.mevki) {
                case MainPos.D:
                    return "Defender";
                case MainPos.M:
                    return "Mildfielder";
                case MainPos.F:
                    return "Forwarder";
            }
            return "Goalkeeper";
        }
    }

    public string shortName {
        get {
            // The cache treats an empty string as not yet computed.
            if (_shortName!=string.Empty) return _shortName;
            // The name is split on single spaces: "A B" gives "A. B", and names of three or more
            // words keep only the first three, so "A B C D" gives "A. B C".
            string[] names = data.ad.Split(new Char[] {' '});
            if (names.Length==1) {
                _shortName = names[0];
            } else if (names.Length==2) {
                _shortName = names[0][0] + ". " + names[1];
            } else if (names.Length>2) {
                _shortName = names[0][0] + ". " + names[1] +" "+ names[2];
            }
            return _shortName;
        }
    }

    public string surname {
        get { 
            if (_surname!=string.Empty) return _surname;
            string[] names = data.ad.Split(new Char[] {' '});
            // The surname is the last space-separated word, so a one-word name returns that word
            // unchanged.
            _surname = names[names.Length-1];
            return _surname;
        }
    }


    //-

    public string numName(string separator=" ")
    {
        // Joins data.num, the separator and the full name; with the default separator this gives,
        // for example, "7 " followed by the name.
        return data.num + separator + data.ad;
    }

    public string numShortName(string separator=" ")
    {
        return data.num + separator + shortName;
    }

    public string numSurname(string separator=" ")
    {
        return data.num + separator + surname;
    }

    //-

    public Color GetSkinColor() {
        // Each of the three data.ten cases maps to a fixed tone, and any other value falls through
        // to black.
        switch (data.ten) {
            case SkinColor.white:
                return Trans.MakeColor(200,140,115);
            case SkinColor.dark:
                return Trans.MakeColor(110,80,65);
            case SkinColor.black:
                return Trans.MakeColor(60,45,40);
        }
        return Color.black;
    }

    public Color GetHeadColor() {
        switch (data.ten) {
            case SkinColor.white:
                return Color.white;
            case SkinColor.dark:
                return Trans.MakeColorOne(175);
            case SkinColor.black:
                return Trans.MakeColorOne(90);
        }
        return Color.black;
    }

    public Color GetHairColor() {
        // Five data.sac values have colours; an unmatched value also returns black.
        switch (data.sac) {
            case HairColor.black:
                return Trans.MakeColor(110,110,110);
            case HairColor.Brown:
                return Trans.MakeColor(208,137,47);
            case HairColor.light:
                return Trans.MakeColor(169,161,119);
            case HairColor.white:
                return Trans.MakeColor(205,205,205);
            case HairColor.yellow:
                return Trans.MakeColor(255,204,69);
        }
        return Color.black;
    }

    public Color GetPosColor()
    {
        // Uses the same position split as mainPosName, so green goes with the "Goalkeeper" label.
        if (data.mevki==MainPos.D) {
            return Color.yellow;
        } else if (data.mevki==MainPos.M) {
            return Color.red;
        } else if (data.mevki==MainPos.F) {
            return Color.cyan;
        }
        return Color.green;
    }
}
