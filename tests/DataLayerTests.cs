/*
 * xUnit tests for the weapon database, food and item sheets, held ItemInfo values and ItemList.
 * Each test builds its assets through CreateInstance and fills private serialized fields by
 * reflection, as the engine would. Database builds a Weapons sheet from the given rows, puts it in
 * a WeaponDatabase's rawData field and calls InitDatabase before handing the database back.
 * StandardError swaps Console.Error for a StringWriter to see what a call logs. It restores the
 * earlier writer even if the call throws.
 */
using System;
using System.IO;
using System.Reflection;
using Undying;
using Undying.Item;
using UnityEngine;
using Xunit;

// One class, so the tests that capture standard error never run beside one that writes to it.
public class DataLayerTests
{
    // Fills a private serialized field the way the engine's serializer does.
    static void SetSerialized(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// Rows keep the order given, which LaterDuplicateWeaponIdWins relies on.
    /// </summary>
    static WeaponDatabase Database(params WeaponData[] rows)
    {
        var weapons = ScriptableObject.CreateInstance<Weapons>();
        weapons.dataArray = rows;
        var database = ScriptableObject.CreateInstance<WeaponDatabase>();
        SetSerialized(database, "rawData", weapons);
        database.InitDatabase();
        return database;
    }

    /// <summary>
    /// Returns only what was written during the action, and an empty string if nothing was.
    /// </summary>
    static string StandardError(Action action)
    {
        var previous = Console.Error;
        var captured = new StringWriter();
        Console.SetError(captured);
        try { action(); }
        finally { Console.SetError(previous); }
        return captured.ToString();
    }

    [Fact]
    public void WeaponSheetAndDatabaseFindARow()
    {
        // A fresh sheet is expected to hold an empty array, not null.
        Assert.Empty(ScriptableObject.CreateInstance<Weapons>().dataArray);
        var axe = new WeaponData { WeaponId = "Axe", BaseAtk = 12 };
        var database = Database(axe, new WeaponData { WeaponId = "Bow" });
        // Assert.Same checks that the lookup returns the very row passed in, not a copy. The
        // prefixed key finds the same row as the bare WeaponId.
        Assert.Same(axe, database.GetWeaponData("Item_Weapon_Axe"));
        Assert.Same(axe, database.GetData("Axe"));
    }

    [Fact]
    public void LaterDuplicateWeaponIdWins()
    {
        var later = new WeaponData { WeaponId = "Axe" };
        // With two rows both named Axe, the second one is expected.
        Assert.Same(later, Database(new WeaponData { WeaponId = "Axe" }, later).GetData("Axe"));
    }

    [Fact]
    public void MissingWeaponIsNullAndOnlyGetDataLogs()
    {
        var database = Database(new WeaponData { WeaponId = "Axe" });
        // Starts non-null so the later Assert.Null proves that the call itself assigned null.
        WeaponData found = new WeaponData();
        Assert.Contains("Spear", StandardError(() => found = database.GetData("Spear")));
        Assert.Null(found);
        // Of the two lookups, only GetData is expected to log a miss.
        Assert.Empty(StandardError(() => found = database.GetWeaponData("Item_Weapon_Spear")));
        Assert.Null(found);
    }

    [Fact]
    public void FoodGetIdGivesFoodId()
    {
        var food = ScriptableObject.CreateInstance<FoodData>();
        food.FoodId = "Food_Apple";
        IGameData data = food;
        Assert.Equal("Food_Apple", data.GetId());
    }

    [Fact]
    public void ItemSheetRowValueNeverBelowOne()
    {
        Assert.Empty(ScriptableObject.CreateInstance<Item>().dataArray);
        // A value of 0 or -3 is expected to read back as 1, while 7 stays 7.
        Assert.Equal(1, new ItemData { _Itemvalue = 0 }._Itemvalue);
        Assert.Equal(1, new ItemData { _Itemvalue = -3 }._Itemvalue);
        Assert.Equal(7, new ItemData { _Itemvalue = 7 }._Itemvalue);
    }

    [Fact]
    public void ItemRowQueries()
    {
        var row = new ItemData { ExtTypes = new[] { (ExtType)2 } };
        Assert.True(row.CheckExtType((ExtType)2));
        Assert.False(row.CheckExtType((ExtType)3));
        // Through a null row the test expects false, not an exception, just as for a row with no
        // ExtTypes.
        Assert.False(((ItemData)null).CheckExtType((ExtType)2));
        Assert.False(new ItemData().CheckExtType((ExtType)2));
        // A stack size of 0 is expected to count as 1.
        Assert.Equal(1, new ItemData { _Stackable = 0 }.GetStackCount());
        Assert.Equal(5, new ItemData { _Stackable = 5 }.GetStackCount());
    }

    [Fact]
    public void HeldItemEqualityEnduranceAndAvailability()
    {
        // Items that never had RefreshGuid compare equal even with different itemIds, so equality
        // is expected to follow the guid.
        Assert.True(new ItemInfo { itemId = "A" }.Equals(new ItemInfo { itemId = "B" }));
        var item = new ItemInfo { itemId = "A", count = 1 };
        item.RefreshGuid();
        // The assignment copies the value, so RefreshGuid on copy leaves item's guid alone and the
        // two stop being equal.
        var copy = item;
        Assert.True(item.Equals(copy));
        copy.RefreshGuid();
        Assert.False(item.Equals(copy));

        // A negative endurance is expected to stop at 0.
        item.SetEndurance(-5);
        Assert.Equal(0, item.endurance);

        // Availability needs both a non-empty itemId and a count above zero.
        Assert.True(item.CheckAvailable());
        Assert.False(new ItemInfo { itemId = "", count = 1 }.CheckAvailable());
        Assert.False(new ItemInfo { itemId = "A", count = 0 }.CheckAvailable());
    }

    [Fact]
    public void HeldItemPropertiesKeepTheirType()
    {
        var item = new ItemInfo { itemId = "A", count = 1 };
        item.SetMutablePropertyValue("kills", 3);
        Assert.Equal(3, (int)item.GetMutablePropertyValue("kills"));
        // The key first held an int, so a string is refused; the int written next is still
        // accepted.
        Assert.ThrowsAny<Exception>(() => item.SetMutablePropertyValue("kills", "many"));
        item.SetMutablePropertyValue("kills", 4);
        Assert.True(item.TryGetMutablePropertyValue("kills", out var kills));
        Assert.Equal(4, (int)kills);

        // A missing key reads as a default Property, whose text is null, and TryGet gives false
        // for it and for a blank key. A null key when reading and an empty key when writing both
        // throw ArgumentNullException.
        Assert.Null((string)item.GetMutablePropertyValue("owner"));
        Assert.False(item.TryGetMutablePropertyValue("owner", out _));
        Assert.False(item.TryGetMutablePropertyValue(" ", out _));
        Assert.Throws<ArgumentNullException>(() => item.GetMutablePropertyValue(null));
        Assert.Throws<ArgumentNullException>(() => item.SetMutablePropertyValue("", 1));
    }

    [Fact]
    public void ItemListGivesACopy()
    {
        var list = ScriptableObject.CreateInstance<ItemList>();
        SetSerialized(list, "list", new[] { "A", "B" });
        // List hands out a copy, so changing it leaves the stored list unchanged.
        list.List[0] = "changed";
        Assert.Equal(new[] { "A", "B" }, list.List);
    }
}
