/*
 * Represents one order built from three JSON columns (customer, payment, cart) that Newtonsoft
 * deserializes, after which each cart position loads its article. UpdateStatus changes the
 * in-memory status and stamps the matching timestamp column in the orders table through MySql.
 * CalculateTotalPrice combines each position's floored amount with its article price.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BelteLor.Classes;

internal class Order
{
    private readonly int _id;
    private int _status;
    private DateTime _queued;

    public Customer customer;
    public Payment payment;
    readonly string _rawCart;
    readonly string _rawCustomer;
    readonly string _rawPayment;
    public List<Position> positions;

    public string CustomerName => customer.Forename + " " + customer.Surname;
    public int PositionCount => positions.Count;
    /// <summary>
    /// Uses the current culture's short date and time formats; an order with no queued time shows
    /// DateTime.MinValue.
    /// </summary>
    public string DateOfOrder => Get_Queued().ToShortDateString() + " " + Get_Queued().ToShortTimeString();

    public int Get_ID() => _id;
    public int Get_Status() => _status;
    public DateTime Get_Queued() => _queued;
    public void Set_Queued(DateTime dt) => _queued = dt;

    /// <summary>
    /// Leaves customer, payment and positions null; MySql.GetOrder returns an Order built this way
    /// when no row matches.
    /// </summary>
    public Order()
    {
    }

    public Order(int id, int status, string cart, string customer, string payment)
    {
        _id = id;
        _status = status;
        _rawCart = cart;
        _rawCustomer = customer;
        _rawPayment = payment;

        this.customer = JsonConvert.DeserializeObject<Customer>(_rawCustomer);
        this.payment = JsonConvert.DeserializeObject<Payment>(_rawPayment);
        positions = JsonConvert.DeserializeObject<List<Position>>(_rawCart);

        // Articles are loaded here so that later CalculateTotalPrice and ArticleText calls find a
        // non-null article.
        foreach (var position in positions)
        {
            position.Get_ArticleData();
        }
    }

    /// <summary>
    /// Only the in-memory status and one timestamp column change; the status column in the database
    /// is not written here.
    /// </summary>
    public void UpdateStatus(OrderStatus status)
    {
        switch (status)
        {
            case OrderStatus.New:
                // New writes nothing to the database.
                _status = 0;
                break;
            case OrderStatus.Queued:
                _status = 1;
                new MySql().Update_Status("orders", _id, "queued");
                break;
            case OrderStatus.Sent:
                _status = 2;
                new MySql().Update_Status("orders", _id, "mailSend");
                break;
            case OrderStatus.Labelprint:
                _status = 3;
                new MySql().Update_Status("orders", _id, "labelPrint");
                break;
        }
    }

    /// <summary>
    /// Sums the floored amount times the article price; for example, amounts "2,9" and "1" at
    /// prices 4.5 and 10 give 2*4.5 + 1*10 = 19.
    /// </summary>
    public double CalculateTotalPrice()
    {
        double n = 0;
        foreach (var position in positions)
        {
            double amount = Convert.ToDouble(position.Amount);
            double price = position.Get_Article().Price;
            n += amount * price;
        }

        return n;
    }
}
