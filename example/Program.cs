// Does the engine's part: creates the assets, fills their serialized fields and calls the code.
using System;
using System.Reflection;
using Undying;
using Undying.Item;
using UnityEngine;

// Writes a private instance field by reflection, as the engine fills serialized fields when it
// loads an asset. A misspelled field name makes GetField return null and the call throw.
static void SetSerialized(object target, string field, object value) =>
    target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

var weapons = ScriptableObject.CreateInstance<Weapons>();
// CreateInstance has already run any OnEnable, so this prints the row count a fresh sheet starts
// with.
Console.WriteLine($"New weapon sheet rows: {weapons.dataArray.Length}");
weapons.dataArray = new[]
{
    new WeaponData { WeaponId = "Axe", NameId = "axe", BaseAtk = 12, BaseInterval = 800 },
    new WeaponData { WeaponId = "Bow", NameId = "bow", BaseAtk = 8, BaseDistance = 3000 },
};
var database = ScriptableObject.CreateInstance<WeaponDatabase>();
// The sheet goes into the private rawData field before InitDatabase is called.
SetSerialized(database, "rawData", weapons);
database.InitDatabase();
// The key carries a prefix the row's WeaponId lacks, yet the tests expect it to find the Axe row.
var axe = database.GetWeaponData("Item_Weapon_Axe");
Console.WriteLine($"GetWeaponData(\"Item_Weapon_Axe\"): {axe.WeaponId}, attack {axe.BaseAtk}, interval {axe.BaseInterval}");
Console.WriteLine($"GetData(\"Bow\"): {database.GetData("Bow").WeaponId}, distance {database.GetData("Bow").BaseDistance}");
// An unknown id gives null, and the tests expect GetData to log the id to standard error.
Console.WriteLine($"GetData(\"Spear\") is null: {database.GetData("Spear") == null}");

var food = ScriptableObject.CreateInstance<FoodData>();
food.FoodId = "Food_Apple";
IGameData gameData = food;
Console.WriteLine($"Food GetId: {gameData.GetId()}");

var items = ScriptableObject.CreateInstance<Item>();
Console.WriteLine($"New item sheet rows: {items.dataArray.Length}");
// The tests expect a value of 0 to read back as 1 and a stack size of 0 to count as 1.
items.dataArray = new[] { new ItemData { _Itemid = "Item_Weapon_Axe", _Itemvalue = 0, _Stackable = 0, ExtTypes = new[] { (ExtType)2 } } };
var row = items.dataArray[0];
Console.WriteLine($"Row {row.GetItemId()}: value {row._Itemvalue}, stack {row.GetStackCount()}, ext 2: {row.CheckExtType((ExtType)2)}, ext 3: {row.CheckExtType((ExtType)3)}");

var info = new ItemInfo { itemId = "Item_Weapon_Axe", count = 1, endurance = 100 };
info.RefreshGuid();
Console.WriteLine($"Guid: {info.Guid}");
// The int and the string become an Int property and a String property through Property's implicit
// conversions.
info.SetMutablePropertyValue("kills", 3);
info.SetMutablePropertyValue("owner", "Ann");
Console.WriteLine($"kills: {(int)info.GetMutablePropertyValue("kills")}, owner: {(string)info.GetMutablePropertyValue("owner")}");
try
{
    // The key already holds an Int, so a string value is refused with an exception.
    info.SetMutablePropertyValue("kills", "many");
}
catch (Exception e)
{
    Console.WriteLine($"Refused: {e.Message}");
}
// The copy is a separate value, so RefreshGuid on it gives it a new guid and breaks equality with
// info.
var copy = info;
Console.WriteLine($"Equals copy: {info.Equals(copy)}");
copy.RefreshGuid();
Console.WriteLine($"Equals copy after RefreshGuid: {info.Equals(copy)}");
Console.WriteLine(info);

var list = ScriptableObject.CreateInstance<ItemList>();
// The list lives in a private serialized field, filled here the way the engine would fill it.
SetSerialized(list, "list", new[] { "Item_Weapon_Axe", "Food_Apple" });
Console.WriteLine($"ItemList: {string.Join(", ", list.List)}");
