/*
 * Holds a cart session's raw JSON, its timestamps and its cart positions as
 * MySql.Get_OrderDetailsByOrderID fills them. The customer and payment properties deserialize the
 * stored JSON again on each access, so every read returns a new object.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BelteLor.Classes;

internal class OrderDetails
{
    public int orderID { get; set; }
    public string session { get; set; }
    public string customerJSON { get; set; }
    public string paymentJSON { get; set; }
    public List<Position> cart { get; set; }
    public DateTime finished { get; set; }
    public DateTime processed { get; set; }

    public Customer customer
    {
        get { return JsonConvert.DeserializeObject<Customer>(customerJSON); }
    }

    public Payment payment
    {
        get { return JsonConvert.DeserializeObject<Payment>(paymentJSON); }
    }

    public OrderDetails()
    {
        cart = new List<Position>();
    }

    /// <summary>
    /// Appends the position first and then loads its article, so each added position has article
    /// data.
    /// </summary>
    public void AddPosition(Position p)
    {
        cart.Add(p);
        p.Get_ArticleData();
    }
}
