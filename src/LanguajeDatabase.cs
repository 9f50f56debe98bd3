/*
 * SQLite table row holding one language name, which is also its primary key.
 */
using UnityEngine;

public class LanguajeDatabase
{
    public LanguajeDatabase()
    {
    }

    [SQLite4Unity3d.PrimaryKey]
    public string name { get; set;}

  
    

    public override string ToString()
    {
        return string.Format("[name={0}]", name);
    }
}
