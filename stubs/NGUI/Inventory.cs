// Replacement for NGUI's inventory example: the item, database and equipment types EquipItems uses.
using System.Collections.Generic;
using UnityEngine;

public class InvBaseItem
{
    public enum Slot { None, Weapon, Shield, Body, Boots, Trinket }

    public int id;
    public Slot slot;
    public int minItemLevel = 1;
    public int maxItemLevel = 50;
}

public class InvGameItem
{
    public enum Quality { Broken, Worn, Sturdy, Superior, Epic, Legendary, _LastDoNotUse }

    public readonly int baseItemID;
    public readonly InvBaseItem baseItem;
    public Quality quality = Quality.Sturdy;
    public int itemLevel = 1;

    public InvGameItem(int id, InvBaseItem bi)
    {
        baseItemID = id;
        baseItem = bi;
    }
}

// A list of items; an item's full id is (databaseID << 16) | item.id.
public class InvDatabase : MonoBehaviour
{
    static readonly List<InvDatabase> live = new List<InvDatabase>();

    static InvDatabase()
    {
        EngineLoop.OnReset += live.Clear;
    }

    public int databaseID;
    public List<InvBaseItem> items = new List<InvBaseItem>();

    void OnEnable() { live.Add(this); }

    void OnDisable() { live.Remove(this); }

    // Searches every enabled database.
    public static InvBaseItem FindByID(int id)
    {
        foreach (InvDatabase db in live)
            foreach (InvBaseItem item in db.items)
                if ((db.databaseID << 16 | item.id) == id) return item;
        return null;
    }
}

// One equipped item a slot.
public class InvEquipment : MonoBehaviour
{
    readonly Dictionary<InvBaseItem.Slot, InvGameItem> equipped = new Dictionary<InvBaseItem.Slot, InvGameItem>();

    // Puts the item in its slot and returns the one it replaced (null if the slot was empty).
    public InvGameItem Equip(InvGameItem item)
    {
        InvBaseItem.Slot slot = item.baseItem.slot;
        equipped.TryGetValue(slot, out InvGameItem previous);
        equipped[slot] = item;
        return previous;
    }

    public InvGameItem GetItem(InvBaseItem.Slot slot)
    {
        equipped.TryGetValue(slot, out InvGameItem item);
        return item;
    }
}
