/*
 * Keeps one shared ShopData instance and persists it through DataFile under the key sdata.
 */
using UnityEngine;
using System;

[Serializable]
public class ShopData
{
    public static ShopData current;

    public string path;
    public bool showMenu;
    public int product_noads;
    
    public static void Save()
    {
        DataFile.SaveClass<ShopData>("sdata", current);
    }

    public static void Load()
    {
        current = DataFile.LoadClass<ShopData>("sdata");

        // Stored data is discarded whenever its saved path differs from
        // DataFile.persistentDataPath. It is then replaced with showMenu false and product_noads 0
        // and saved again.
        if (current == null || current.path != DataFile.persistentDataPath)
        {
            current = new ShopData();
            current.path = DataFile.persistentDataPath;
            current.showMenu = false;
            current.product_noads = 0;
            Save();
        }
    }
}
