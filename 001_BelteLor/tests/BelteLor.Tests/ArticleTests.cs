using Xunit;
using BelteLor.Classes;

namespace BelteLor.Tests;

public class ArticleTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new instance for every test, so each test gets its own TestData and Dispose
    /// runs after each test.
    /// </summary>
    private readonly TestData _data = new();

    public void Dispose() => _data.Dispose();

    [Fact]
    public void Article_loads_its_row_with_waregroup_unit_and_colour_in_both_languages()
    {
        // The header holds HTML entities. The expected WgName has the umlaut entities turned into
        // characters, while &szlig; stays as written.
        string number = _data.Article(price: 3.75, size: "8", header: "Gl&auml;serne Kn&ouml;pfe &Uuml;bergr&ouml;&szlig;e",
            headerEn: "Glass buttons", unit: "Stück", unitEn: "pieces", color: "Grün", colorEn: "green");

        var article = new Article(number);

        Assert.Equal(number, article.ArticleNumber);
        Assert.Equal("8", article.Size);
        Assert.Equal(3.75, article.Price);
        Assert.Equal("Gläserne Knöpfe Übergrö&szlig;e", article.Waregroup.WgName);
        Assert.Equal("Glass buttons", article.Waregroup.WgNameEn);
        // The unit and colour names carry non-ASCII letters to check they come back unchanged.
        Assert.Equal("Stück", article.Unit.UnitName);
        Assert.Equal("pieces", article.Unit.UnitNameEn);
        Assert.Equal("Grün", article.Color.ColorName);
        Assert.Equal("green", article.Color.ColorNameEn);
    }
}
