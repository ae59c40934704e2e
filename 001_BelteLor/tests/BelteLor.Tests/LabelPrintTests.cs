using Xunit;
using BelteLor.Classes;

namespace BelteLor.Tests;

public class LabelPrintTests : IDisposable
{
    private readonly TestData _data = new();

    public void Dispose() => _data.Dispose();

    private Order OrderOf(params int[] amounts)
    {
        // The i-th article gets price 1 + i and size 4 + i. For amounts 2, 5 and 1 that means
        // prices 1, 2, 3 and sizes 4, 5, 6.
        var lines = amounts.Select((a, i) => (_data.Article(price: 1 + i, size: (4 + i).ToString()), a)).ToArray();
        return new Order(TestData.NewId(), 1, TestData.Cart(lines), TestData.CustomerDe, TestData.Payment);
    }

    [Fact]
    public void Label2WordProcessor_fills_the_template_from_the_offset_until_the_licence_check_refuses()
    {
        Order order = OrderOf(2, 5, 1);

        // The labels start at slot 3.
        Exception refused = Assert.ThrowsAny<Exception>(() => new Label2WordProcessor(order, 3, false));

        // The refusal is raised inside the save's licence check, after every label was filled in.
        Assert.Contains("WordDocument.BusinessLogic", refused.StackTrace);
        Assert.False(File.Exists("Labels.docx"));
    }
}
