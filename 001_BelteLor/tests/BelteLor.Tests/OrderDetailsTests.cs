using Xunit;
using BelteLor.Classes;

namespace BelteLor.Tests;

public class OrderDetailsTests : IDisposable
{
    private readonly TestData _data = new();
    private readonly string _bead;
    private readonly string _wire;

    public OrderDetailsTests()
    {
        // Each test gets its own two articles, priced 2.5 and 10.
        _bead = _data.Article(price: 2.5);
        _wire = _data.Article(price: 10);
    }

    public void Dispose() => _data.Dispose();

    private string Session(int orderId, params (string Article, int Amount)[] lines)
    {
        // The session key is "s" plus the order id, e.g. 123 gives "s123". The cart_sessions id
        // equals the order id, which is how the details are found.
        string session = "s" + orderId;
        _data.Insert("cart_sessions", "idcartsession", new
        {
            idcartsession = orderId, session, customer = TestData.CustomerDe, payment = TestData.Payment,
            processed = new DateTime(2024, 3, 1, 10, 0, 0), finished = (DateTime?)null,
        });
        foreach (var (article, amount) in lines)
            TestData.Execute("insert into cart (session, article, amount) values (@session, @article, @amount)",
                new { session, article, amount });
        // Cart rows are inserted with Execute, outside TestData, so they are registered for
        // removal by their session.
        _data.Forget("cart", "session", session);
        return session;
    }

    [Fact]
    public void Get_OrderDetailsByOrderID_sums_the_cart_lines_per_article()
    {
        int id = TestData.NewId();
        // The bead's two lines add up to 2 + 3 = 5, reported as the string "5".
        string session = Session(id, (_bead, 2), (_wire, 1), (_bead, 3));

        OrderDetails details = new Classes.MySql().Get_OrderDetailsByOrderID(id);

        Assert.Equal(id, details.orderID);
        Assert.Equal(session, details.session);
        Assert.Equal("Berg", details.customer.Surname);
        Assert.Equal("paypal", details.payment.Method);
        // processed is read as UTC and shown in local time, e.g. 10:00 stored becomes 11:00 at
        // UTC+1.
        Assert.Equal(TimeZoneInfo.ConvertTimeFromUtc(new DateTime(2024, 3, 1, 10, 0, 0), TimeZoneInfo.Local),
            details.processed);
        Assert.Equal(default, details.finished);
        var amounts = details.cart.ToDictionary(p => p.ArticleNumber, p => p.Amount);
        Assert.Equal(new Dictionary<string, string> { { _bead, "5" }, { _wire, "1" } }, amounts);
        Assert.All(details.cart, p => Assert.NotNull(p.Get_Article()));
    }

    [Fact]
    public void Get_OrderDetailsByOrderID_drops_articles_whose_removal_cancels_the_addition()
    {
        int id = TestData.NewId();
        // The bead nets to 2 + (−2) = 0, so only the wire remains.
        Session(id, (_bead, 2), (_wire, 1), (_bead, -2));

        OrderDetails details = new Classes.MySql().Get_OrderDetailsByOrderID(id);

        Position position = Assert.Single(details.cart);
        Assert.Equal(_wire, position.ArticleNumber);
    }

    [Fact]
    public void Get_OrderDetailsByOrderID_without_a_session_has_an_empty_cart()
    {
        // A fresh id has no session row. The result holds nulls and an empty cart rather than
        // throwing.
        OrderDetails details = new Classes.MySql().Get_OrderDetailsByOrderID(TestData.NewId());

        Assert.Null(details.session);
        Assert.Null(details.customerJSON);
        Assert.Empty(details.cart);
    }
}
