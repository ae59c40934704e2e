using System.Globalization;
using Xunit;
using BelteLor.Classes;

namespace BelteLor.Tests;

public class OrderTests : IDisposable
{
    private readonly TestData _data = new();
    private readonly string _bead;
    private readonly string _wire;

    public OrderTests()
    {
        _bead = _data.Article(price: 2.5);
        _wire = _data.Article(price: 10);
    }

    public void Dispose() => _data.Dispose();

    /// <summary>
    /// A NULL column comes back as DBNull, which is not a DateTime, so it maps to null. Only fixed
    /// column names are spliced in.
    /// </summary>
    private static DateTime? Column(int id, string column) =>
        TestData.Scalar($"select `{column}` from orders where id = @id", new { id }) is DateTime dt ? dt : null;

    [Fact]
    public void GetOrdersByStatus_lists_the_orders_of_that_status_by_queue_time()
    {
        // The later order is inserted first, so the expected order can only come from queue time.
        // The status 3 order must not show up.
        int later = _data.Order(TestData.Cart((_bead, 1)), status: 1, queued: new DateTime(2024, 3, 2, 12, 0, 0));
        int earlier = _data.Order(TestData.Cart((_wire, 2), (_bead, 3)), status: 1,
            queued: new DateTime(2024, 3, 2, 8, 0, 0));
        int other = _data.Order(TestData.Cart((_bead, 1)), status: 3, queued: new DateTime(2024, 3, 2, 9, 0, 0));

        List<Order> orders = new Classes.MySql().GetOrdersByStatus(1);

        // The table may hold other orders, so only this test's ids are compared.
        var mine = orders.Where(o => o.Get_ID() == later || o.Get_ID() == earlier || o.Get_ID() == other).ToList();
        Assert.Equal(new[] { earlier, later }, mine.Select(o => o.Get_ID()));
        Assert.Equal(new DateTime(2024, 3, 2, 8, 0, 0), mine[0].Get_Queued());
        Assert.Equal(2, mine[0].PositionCount);
        Assert.Equal(1, mine[0].Get_Status());
        // CustomerName is forename, a space, then surname.
        Assert.Equal("Anna Berg", mine[0].CustomerName);
        Assert.Equal("paypal", mine[0].payment.Method);
    }

    [Fact]
    public void GetOrdersByStatus_leaves_the_queue_time_unset_for_new_orders()
    {
        // A queue time is stored, yet a status 0 order is read with DateTime.MinValue.
        int id = _data.Order(TestData.Cart((_bead, 1)), status: 0, queued: new DateTime(2024, 3, 2, 8, 0, 0));

        Order order = new Classes.MySql().GetOrdersByStatus(0).Single(o => o.Get_ID() == id);

        Assert.Equal(DateTime.MinValue, order.Get_Queued());
    }

    [Fact]
    public void A_queued_order_without_a_queue_time_is_listed_and_read()
    {
        // No queue time is set. Both the list and GetOrder read it as DateTime.MinValue instead of
        // failing.
        int id = _data.Order(TestData.Cart((_bead, 1)), status: 1);

        Order order = new Classes.MySql().GetOrdersByStatus(1).Single(o => o.Get_ID() == id);

        Assert.Equal(DateTime.MinValue, order.Get_Queued());
        Assert.Equal(DateTime.MinValue, new Classes.MySql().GetOrder(id).Get_Queued());
    }

    [Fact]
    public void GetOrder_reads_one_order_with_its_positions_and_articles()
    {
        var queued = new DateTime(2024, 3, 5, 14, 30, 0);
        int id = _data.Order(TestData.Cart((_wire, 4)), status: 2, queued: queued);

        Order order = new Classes.MySql().GetOrder(id);

        Assert.Equal(id, order.Get_ID());
        Assert.Equal(2, order.Get_Status());
        Assert.Equal(queued, order.Get_Queued());
        Position position = Assert.Single(order.positions);
        Assert.Equal(_wire, position.ArticleNumber);
        Assert.Equal("4", position.Amount);
        Assert.Equal(10, position.Get_Article().Price);
    }

    [Fact]
    public void GetOrder_of_an_unknown_id_returns_an_empty_order()
    {
        // An unknown id gives an order with id 0 and null positions, not an exception.
        Order order = new Classes.MySql().GetOrder(-1);

        Assert.Equal(0, order.Get_ID());
        Assert.Null(order.positions);
    }

    /// <summary>
    /// Each status stamps one column: Queued sets queued, Sent sets mailSend, Labelprint sets
    /// labelPrint.
    /// </summary>
    [Theory]
    [InlineData((int)OrderStatus.Queued, "queued")]
    [InlineData((int)OrderStatus.Sent, "mailSend")]
    [InlineData((int)OrderStatus.Labelprint, "labelPrint")]
    public void UpdateStatus_stamps_the_status_column(int status, string column)
    {
        string cart = TestData.Cart((_bead, 1));
        int id = _data.Order(cart);
        var order = new Order(id, 0, cart, TestData.CustomerDe, TestData.Payment);
        // The start time is taken from the database clock, the same clock the stamp uses.
        DateTime before = (DateTime)TestData.Scalar("select now()");

        order.UpdateStatus((OrderStatus)status);

        Assert.Equal(status, order.Get_Status());
        Assert.True(Column(id, column) >= before);
        foreach (var other in new[] { "queued", "mailSend", "labelPrint" }.Where(c => c != column))
            Assert.Null(Column(id, other));
    }

    [Fact]
    public void UpdateStatus_to_new_writes_nothing()
    {
        // The stored status 1 must survive the change to New.
        int id = _data.Order(TestData.Cart((_bead, 1)), status: 1, queued: new DateTime(2024, 3, 2, 8, 0, 0));
        Order order = new Classes.MySql().GetOrder(id);

        order.UpdateStatus(OrderStatus.New);

        Assert.Equal(0, order.Get_Status());
        Assert.Equal(1, Convert.ToInt32(TestData.Scalar("select status from orders where id = @id", new { id })));
        Assert.Null(Column(id, "mailSend"));
        Assert.Null(Column(id, "labelPrint"));
    }

    [Fact]
    public void ResetMailTimes_clears_queue_and_mail_times_only()
    {
        int id = _data.Order(TestData.Cart((_bead, 1)), status: 2, queued: new DateTime(2024, 3, 2, 8, 0, 0));
        // labelPrint is set so the test can check that the reset leaves it alone.
        TestData.Execute("update orders set mailSend = @t, labelPrint = @t where id = @id",
            new { t = new DateTime(2024, 3, 3), id });

        new Classes.MySql().ResetMailTimes("orders", id);

        Assert.Null(Column(id, "queued"));
        Assert.Null(Column(id, "mailSend"));
        Assert.Equal(new DateTime(2024, 3, 3), Column(id, "labelPrint"));
        Assert.Equal(2, Convert.ToInt32(TestData.Scalar("select status from orders where id = @id", new { id })));
    }

    [Fact]
    public void Fix_QueueTimeNotSet_gives_sent_orders_their_creation_time()
    {
        var created = new DateTime(2024, 2, 20, 7, 15, 0);
        // Only the status 2 order gets its creation time as queue time. The status 1 order stays
        // NULL.
        int sent = _data.Order(TestData.Cart((_bead, 1)), status: 2, created: created);
        int queued = _data.Order(TestData.Cart((_bead, 1)), status: 1, created: created);

        new Classes.MySql().Fix_QueueTimeNotSet();

        Assert.Equal(created, Column(sent, "queued"));
        Assert.Null(Column(queued, "queued"));
    }

    [Fact]
    public void CalculateTotalPrice_adds_amount_times_price_of_every_position()
    {
        int id = _data.Order(TestData.Cart((_bead, 3), (_wire, 2), (_bead, 1)), status: 2,
            queued: new DateTime(2024, 3, 2, 8, 0, 0));

        Order order = new Classes.MySql().GetOrder(id);

        // 7.5 + 20 + 2.5 = 30. The same article in two lines counts twice.
        Assert.Equal(3 * 2.5 + 2 * 10 + 1 * 2.5, order.CalculateTotalPrice());
    }

    [Fact]
    public void CalculateTotalPrice_floors_a_fractional_amount_under_a_dot_decimal_culture()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        // CurrentCulture belongs to the thread, so it is restored in finally before later tests
        // run on that thread.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        try
        {
            var order = new Order(TestData.NewId(), 1, $"[{{\"articleNumber\":\"{_wire}\",\"amount\":2.5}}]",
                TestData.CustomerDe, TestData.Payment);

            // An amount of 2.5 is floored to 2, so the total is 2 × 10 = 20.
            Assert.Equal(2 * 10, order.CalculateTotalPrice());
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void DateOfOrder_shows_the_queue_time_not_the_creation_time()
    {
        var queued = new DateTime(2024, 3, 5, 14, 30, 0);
        int id = _data.Order(TestData.Cart((_bead, 1)), status: 1, created: new DateTime(2024, 1, 1, 8, 0, 0),
            queued: queued);

        Order order = new Classes.MySql().GetOrder(id);

        // Short date, a space, then short time, both in the current culture.
        Assert.Equal(queued.ToShortDateString() + " " + queued.ToShortTimeString(), order.DateOfOrder);
    }
}
