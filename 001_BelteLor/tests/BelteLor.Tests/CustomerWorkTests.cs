using Xunit;
using MySql.Data.MySqlClient;

namespace BelteLor.Tests;

public class CustomerWorkTests : IDisposable
{
    private readonly TestData _data = new();

    public void Dispose() => _data.Dispose();

    private static Dictionary<string, object> Row(long id) =>
        new Classes.MySql().Get_Data("select * from customerworks where idcustomerworks = @id",
            new MySqlParameter("@id", id));

    private long Insert(string name)
    {
        long id = new Classes.MySql().Insert_CustomerWork(name, "https://example.org/" + name, "Text " + name,
            "Text en " + name);
        // Insert_CustomerWork writes the row outside TestData, so the row is handed to TestData
        // here. Its Dispose runs after every test.
        _data.Forget("customerworks", "idcustomerworks", id);
        return id;
    }

    [Fact]
    public void Insert_CustomerWork_adds_an_entry_that_is_listed()
    {
        long id = Insert("Kette");

        // The id list holds ints, so the long returned by the insert is narrowed to match.
        Assert.Contains((int)id, new Classes.MySql().Get_CusomterWorkIDs());
        var row = Row(id);
        Assert.Equal("Kette", row["name"]);
        Assert.Equal("https://example.org/Kette", row["url"]);
        Assert.Equal("Text Kette", row["text_de"]);
        Assert.Equal("Text en Kette", row["text_en"]);
    }

    [Fact]
    public void Update_CustomerWork_changes_only_that_entry()
    {
        long id = Insert("Ring");
        // A second entry checks that the update's WHERE clause reaches only the given id.
        long other = Insert("Armband");

        new Classes.MySql().Update_CustomerWork((int)id, "Ring 2", "https://example.org/r2", "Neu", "New");

        var row = Row(id);
        // All four columns are compared in one assertion.
        Assert.Equal(new object[] { "Ring 2", "https://example.org/r2", "Neu", "New" },
            new[] { row["name"], row["url"], row["text_de"], row["text_en"] });
        Assert.Equal("Armband", Row(other)["name"]);
    }

    [Fact]
    public void Delete_CustomerWork_removes_the_entry()
    {
        long id = Insert("Brosche");

        new Classes.MySql().Delete_CustomerWork((int)id);

        Assert.DoesNotContain((int)id, new Classes.MySql().Get_CusomterWorkIDs());
    }
}
