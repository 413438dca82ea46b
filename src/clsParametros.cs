using System.Data;

/// <summary>
/// One parameter for clsConexion's INSERT methods: its name without @, its type and its value.
/// </summary>
public class clsParametros
{
    public string Name { get; set; }
    public DbType Type { get; set; }
    public object Value { get; set; }

    public clsParametros(string name, DbType type, object value)
    {
        Name = name;
        Type = type;
        Value = value;
    }
}
