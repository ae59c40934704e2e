namespace BelteLor.Classes;

/// <summary>
/// Deserialized from the customer JSON column; the language decides which label texts are used.
/// </summary>
internal class Customer
{
    public string Forename { get; set; }
    public string Surname { get; set; }
    /// <summary>
    /// Only the exact value "en" makes MainWindow print English labels. Any other value, null
    /// included, does not.
    /// </summary>
    public string Language { get; set; }

    public Customer()
    {
    }
}
