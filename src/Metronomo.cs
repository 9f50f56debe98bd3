/// <summary>
/// SQLite row keyed by nbsi with buffer and idDetail strings; ToString prints only nbsi, labelled
/// name.
/// </summary>
public class Metronomo
{
    public Metronomo()
    {
    }

    [SQLite4Unity3d.PrimaryKey]
    public string nbsi { get; set;}

    public string buffer { get; set;}

    public string idDetail { get; set;}

    public override string ToString()
    {
        return string.Format("[name={0}]", nbsi);
    }
}
