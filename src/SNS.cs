/// <summary>
/// Login platform ids; the values are shared outside this class and must not be renumbered.
/// </summary>
public class SNS
{
    // test only
    public const int test_one = -126;

    /// <summary>不使用平台</summary>
    public const int tester = 0;
    
    /// <summary>Id=1-- facebook</summary>
    public const int Facebook = 1;
    
    /// <summary>Id=2-- Yahoo</summary>
    public const int Yahoo = 2;
    
    /// <summary>Id=3-- Google</summary>
    public const int Google = 3;
    
    /// <summary>Id=4-- GameBase</summary>
    public const int Gamebase = 4;
    
    /// <summary>Id=5-- Gamem!</summary>
    public const int Gammer = 5;
    
    /// <summary>Id=6-- Twitter</summary>
    public const int Twitter = 6;
    
    /// <summary>Id=7-- Plurk</summary>
    public const int Plurk = 7;
    
    /// <summary>Id=8-- Msn</summary>
    public const int Msn = 8;
}
