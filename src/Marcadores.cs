/// <summary>
/// SQLite score row with an auto-incremented primary key in usuario, alongside puntuacion, level,
/// ficha and cuaderno; ToString prints all five.
/// </summary>
public class Marcadores
{
    public Marcadores()
    {
    }

    [SQLite4Unity3d.PrimaryKey, SQLite4Unity3d.AutoIncrement]
    public int usuario { get; set;}

    public int puntuacion { get; set;}

    public int level { get; set;}

    public string ficha { get; set;}
    public string cuaderno { get; set;}
    

    public override string ToString()
    {
        return string.Format("[usuario={0}, puntuacion={1}, level={2}, ficha={3}, cuaderno={4}]", usuario, puntuacion, level, ficha, cuaderno);
    }
}
