/*
 * Asset holding the WeaponData rows that WeaponDatabase.InitDatabase indexes; OnEnable replaces a
 * null array with an empty one.
 */
using UnityEngine;


[System.Serializable]
[CreateAssetMenu(menuName = "Undying/Data/Weapons")]
public class Weapons: ScriptableObject
{

    public WeaponData[] dataArray;

    private void OnEnable()
    {
        if (dataArray == null)
        {
            dataArray = new WeaponData[0];
        }
    }

    [SerializeField]
    public string SheetName = "";
    [SerializeField]
    public string WorksheetName = "";
}
