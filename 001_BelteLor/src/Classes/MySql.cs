/*
 * Gives the program its database access, with a short-lived MySqlConnection for each call. Each
 * method rebuilds the connection string, opens a connection, runs one command and disposes the
 * reader, command and connection before returning. Reads return either domain objects (Order,
 * OrderDetails, SpecialOffer) or dictionaries keyed by column name, which SpecialOffer, Unit and
 * Waregroup later index by name. Writes cover order timestamps, customer works and special offers,
 * and the inserts return the new auto-increment id. Fix_QueueTimeNotSet fills in queued times that
 * GetOrdersByStatus would otherwise leave at DateTime.MinValue for status 2.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MySql.Data.MySqlClient;

namespace BelteLor.Classes;

internal class MySql
{
    /// <summary>
    /// One builder per instance, read by every ConnectionString access; clearing it first means
    /// each read yields only the five keys set there.
    /// </summary>
    private readonly MySqlBaseConnectionStringBuilder _sb;
    /// <summary>
    /// Read once when the instance is created; the fixed host is used only when the environment
    /// variable is unset.
    /// </summary>
    private readonly string _host = Environment.GetEnvironmentVariable("BELTELOR_DB_HOST") ?? "db.office.example";
    private readonly uint _port = 3306;
    private readonly string _user = "<db-user>";
    private readonly string _passwd = "<db-password>";
    /// <summary>
    /// Get_CusomterWorkIDs names the lg schema directly in its query instead of relying on this
    /// setting.
    /// </summary>
    private readonly string _database = "lg";

    /// <summary>
    /// Rebuilt on every read, so each method gets a fresh string from the same five fields.
    /// </summary>
    private string ConnectionString
    {
        get
        {
            _sb.Clear();
            _sb.Server = _host;
            _sb.Port = _port;
            _sb.UserID = _user;
            _sb.Password = _passwd;
            _sb.Database = _database;
            return _sb.ToString();
        }
    }

    /// <summary>
    /// Only the builder is created here; no connection is opened until a method runs.
    /// </summary>
    public MySql()
    {
        _sb = new MySqlConnectionStringBuilder();
    }

    /// <summary>
    /// Returns the orders with the given status, oldest queued first, as Order objects whose
    /// constructor deserializes the JSON columns. The status stored on each Order is the argument,
    /// not a column read from the row.
    /// </summary>
    public List<Order> GetOrdersByStatus(int status)
    {
        var result = new List<Order>();
        using (var conn = new MySqlConnection())
        {
            conn.ConnectionString = ConnectionString;
            conn.Open();
            using (var cmd = new MySqlCommand())
            {
                cmd.Connection = conn;
                cmd.CommandText = "select id, customer, cart, payment, queued from orders " +
                                  "where status = @status order by queued asc";
                cmd.Parameters.Add(new MySqlParameter("@status", status));
                using (var rdr = cmd.ExecuteReader())
                {
                    while (rdr.Read())
                    {
                        // The constructor takes (id, status, cart, customer, payment), so column 2
                        // (cart) is passed before column 1 (customer).
                        var o = new Order(rdr.GetInt32(0), status, rdr.GetString(2), rdr.GetString(1),
                            rdr.GetString(3));
                        // Only statuses 1 and 2 take the queued time here; for other statuses, or a
                        // null queued time, the order keeps DateTime.MinValue.
                        if ((status == 1 || status == 2) && !rdr.IsDBNull(4))
                        {
                            o.Set_Queued(rdr.GetDateTime(4));
                        }

                        result.Add(o);
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Loads one order by id and takes its status from column 5, unlike GetOrdersByStatus.
    /// </summary>
    public Order GetOrder(int orderId)
    {
        // Returned as it is when no row matches, so the caller gets an Order with id 0 and null
        // customer and positions instead of null.
        var result = new Order();
        using (var conn = new MySqlConnection())
        {
            conn.ConnectionString = ConnectionString;
            conn.Open();
            using (var cmd = new MySqlCommand())
            {
                cmd.Connection = conn;
                cmd.CommandText = "select id, customer, cart, payment, queued, status from orders " +
                                  "where id = @id order by queued asc";
                cmd.Parameters.Add(new MySqlParameter("@id", orderId));
                using (var rdr = cmd.ExecuteReader())
                {
                    while (rdr.Read())
                    {
                        var ordera = new Order(rdr.GetInt32(0), rdr.GetInt32(5), rdr.GetString(2), rdr.GetString(1),
                            rdr.GetString(3));
                        // A null queued column leaves DateTime.MinValue.
                        if (!rdr.IsDBNull(4))
                            ordera.Set_Queued(rdr.GetDateTime(4));
                        // Each row read replaces the previous one, so if several rows matched the
                        // last one read would be returned.
                        result = ordera;
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Sets the named timestamp column of row id to the server's now(); Order.UpdateStatus calls it
    /// with "orders" and queued, mailSend or labelPrint.
    /// </summary>
    public void Update_Status(string tableName, int id, string columnName)
    {
        using (var conn = new MySqlConnection())
        {
            conn.ConnectionString = ConnectionString;
            conn.Open();
            using (var cmd = new MySqlCommand())
            {
                cmd.Connection = conn;
                // Table and column names cannot be parameters, so they are quoted in backticks
                // with each inner backtick doubled, as MySQL identifier quoting requires.
                cmd.CommandText = "update `" + tableName.Replace("`", "``") + "` set `" +
                                  columnName.Replace("`", "``") + "` = now() where id = @orderID";
                cmd.Parameters.Add(new MySqlParameter("@orderID", id));
                cmd.ExecuteNonQuery();
            }
        }
    }

    /// <summary>
    /// Clears both queued and mailSend for one row.
    /// </summary>
    public void ResetMailTimes(string tableName, int id)
    {
        using (var conn = new MySqlConnection())
        {
            conn.ConnectionString = ConnectionString;
            conn.Open();
            using (var cmd = new MySqlCommand())
            {
                cmd.Connection = conn;
                cmd.CommandText = "update `" + tableName.Replace("`", "``") +
                                  "` set queued = null, mailSend = null where id = @id";
                cmd.Parameters.Add(new MySqlParameter("@id", id));
                cmd.ExecuteNonQuery();
            }
        }
    }

    /// <summary>
    /// Lists every id in customerworks, in the order the server returns them.
    /// </summary>
    public List<int> Get_CusomterWorkIDs()
    {
        var result = new List<int>();
        using (var conn = new MySqlConnection())
        {
            conn.ConnectionString = ConnectionString;
            conn.Open();
            using (var cmd = new MySqlCommand())
            {
                cmd.Connection = conn;
                cmd.CommandText = "SELECT idcustomerworks FROM lg.customerworks;";
                using (var rdr = cmd.ExecuteReader())
                {
                    while (rdr.Read())
                    {
                        result.Add(rdr.GetInt32(0));
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Loads the whole article table into a dictionary keyed by the articlenumber column, with each
    /// row as a column-name-to-value map. NULL columns come back as DBNull.Value.
    /// </summary>
    public Dictionary<string, Dictionary<string, object>> Get_Articles()
    {
        var result = new Dictionary<string, Dictionary<string, object>>();
        using (var conn = new MySqlConnection())
        {
            conn.ConnectionString = ConnectionString;
            conn.Open();
            using (var cmd = new MySqlCommand())
            {
                cmd.Connection = conn;
                cmd.CommandText = "select * from article";
                using (var rdr = cmd.ExecuteReader())
                {
                    while (rdr.Read())
                    {
                        var dataSet = new Dictionary<string, object>();
                        for (int i = 0; i < rdr.FieldCount; i++)
                        {
                            dataSet.Add(rdr.GetName(i), rdr.GetValue(i));
                        }

                        // Two rows with the same article number make Dictionary.Add throw
                        // ArgumentException.
                        result.Add(dataSet["articlenumber"].ToString(), dataSet);
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Runs any query with the given parameters and flattens the result into one
    /// column-name-to-value map. With no rows the map is empty.
    /// </summary>
    public Dictionary<string, object> Get_Data(string query, params MySqlParameter[] parameters)
    {
        var result = new Dictionary<string, object>();
        using (var conn = new MySqlConnection())
        {
            conn.ConnectionString = ConnectionString;
            conn.Open();
            using (var cmd = new MySqlCommand())
            {
                cmd.Connection = conn;
                cmd.CommandText = query;
                cmd.Parameters.AddRange(parameters);
                using (var rdr = cmd.ExecuteReader())
                {
                    while (rdr.Read())
                    {
                        for (int i = 0; i < rdr.FieldCount; i++)
                        {
                            // A second row repeats each column name, so Dictionary.Add throws
                            // ArgumentException.
                            result.Add(rdr.GetName(i), rdr.GetValue(i));
                        }
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Adds a customer work and returns its new auto-increment id from LastInsertedId.
    /// </summary>
    public long Insert_CustomerWork(string name, string url, string textDe, string textEn)
    {
        using (var conn = new MySqlConnection())
        {
            conn.ConnectionString = ConnectionString;
            conn.Open();
            using (var cmd = new MySqlCommand())
            {
                cmd.Connection = conn;
                cmd.CommandText =
                    "insert into customerworks (url, name, text_de, text_en) VALUES (@url, @name, @text_de, @text_en)";
                cmd.Parameters.Add(new MySqlParameter("@url", url));
                cmd.Parameters.Add(new MySqlParameter("@name", name));
                cmd.Parameters.Add(new MySqlParameter("@text_de", textDe));
                cmd.Parameters.Add(new MySqlParameter("@text_en", textEn));
                cmd.ExecuteNonQuery();
                return cmd.LastInsertedId;
            }
        }
    }

    /// <summary>
    /// Overwrites all four text columns of the customer work with this id; there is no partial
    /// update.
    /// </summary>
    public void Update_CustomerWork(int idcustomerworks, string name, string url, string textDe, string textEn)
    {
        using (var conn = new MySqlConnection())
        {
            conn.ConnectionString = ConnectionString;
            conn.Open();
            using (var cmd = new MySqlCommand())
            {
                cmd.Connection = conn;
                cmd.CommandText =
                    "update customerworks set url = @url, name = @name, text_de = @text_de, text_en = @text_en " +
                    "where idcustomerworks = @idcustomerworks";
                cmd.Parameters.Add(new MySqlParameter("@idcustomerworks", idcustomerworks));
                cmd.Parameters.Add(new MySqlParameter("@url", url));
                cmd.Parameters.Add(new MySqlParameter("@name", name));
                cmd.Parameters.Add(new MySqlParameter("@text_de", textDe));
                cmd.Parameters.Add(new MySqlParameter("@text_en", textEn));
                cmd.ExecuteNonQuery();
            }
        }
    }

    /// <summary>
    /// Deletes the customer work with this id; a missing id affects no rows.
    /// </summary>
    public void Delete_CustomerWork(int idcustomerworks)
    {
        using (var conn = new MySqlConnection())
        {
            conn.ConnectionString = ConnectionString;
            conn.Open();
            using (var cmd = new MySqlCommand())
            {
                cmd.Connection = conn;
                cmd.CommandText = "delete from customerworks where idcustomerworks = @idcustomerworks";
                cmd.Parameters.Add(new MySqlParameter("@idcustomerworks", idcustomerworks));
                cmd.ExecuteNonQuery();
            }
        }
    }

    /// <summary>
    /// Wraps each row of article_specialOffers in a SpecialOffer, which reads its properties from
    /// the row map by column name.
    /// </summary>
    public List<SpecialOffer> Get_SpecialOffers()
    {
        var result = new List<SpecialOffer>();
        using (var conn = new MySqlConnection())
        {
            conn.ConnectionString = ConnectionString;
            conn.Open();
            using (var cmd = new MySqlCommand())
            {
                cmd.Connection = conn;
                cmd.CommandText = "select * from article_specialOffers";
                using (var rdr = cmd.ExecuteReader())
                {
                    while (rdr.Read())
                    {
                        var dataSet = new Dictionary<string, object>();
                        for (int i = 0; i < rdr.FieldCount; i++)
                        {
                            dataSet.Add(rdr.GetName(i), rdr.GetValue(i));
                        }

                        // The row map is handed over as it is; SpecialOffer keeps the reference
                        // and reads it on each property access.
                        result.Add(new SpecialOffer(dataSet));
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Inserts the offer's five values, read through SpecialOffer's getters, and returns the new
    /// auto-increment id.
    /// </summary>
    public long Insert_SpecialOffer(SpecialOffer specialOffer)
    {
        using (var conn = new MySqlConnection())
        {
            conn.ConnectionString = ConnectionString;
            conn.Open();
            using (var cmd = new MySqlCommand())
            {
                cmd.Connection = conn;
                cmd.CommandText =
                    "insert into article_specialOffers (articlenumber, name_de, name_en, price, image) " +
                    "VALUES (@articlenumber, @name_de, @name_en, @price, @image)";
                cmd.Parameters.Add(new MySqlParameter("@articlenumber", specialOffer.ArticleNumber));
                cmd.Parameters.Add(new MySqlParameter("@name_de", specialOffer.name_de));
                cmd.Parameters.Add(new MySqlParameter("@name_en", specialOffer.name_en));
                cmd.Parameters.Add(new MySqlParameter("@price", specialOffer.price));
                cmd.Parameters.Add(new MySqlParameter("@image", specialOffer.imagePath));
                cmd.ExecuteNonQuery();
                return cmd.LastInsertedId;
            }
        }
    }

    /// <summary>
    /// Finds the row by articlenumber, so this call can change the names, price and image but not
    /// the article number.
    /// </summary>
    public long Update_SpecialOffer(SpecialOffer specialOffer)
    {
        using (var conn = new MySqlConnection())
        {
            conn.ConnectionString = ConnectionString;
            conn.Open();
            using (var cmd = new MySqlCommand())
            {
                cmd.Connection = conn;
                cmd.CommandText =
                    "update article_specialOffers set name_de = @name_de, name_en = @name_en, price = @price, " +
                    "image = @image where articlenumber = @articlenumber";
                cmd.Parameters.Add(new MySqlParameter("@articlenumber", specialOffer.ArticleNumber));
                cmd.Parameters.Add(new MySqlParameter("@name_de", specialOffer.name_de));
                cmd.Parameters.Add(new MySqlParameter("@name_en", specialOffer.name_en));
                cmd.Parameters.Add(new MySqlParameter("@price", specialOffer.price));
                cmd.Parameters.Add(new MySqlParameter("@image", specialOffer.imagePath));
                cmd.ExecuteNonQuery();
                return cmd.LastInsertedId;
            }
        }
    }

    /// <summary>
    /// Only ArticleNumber is used to find the row; every row with that article number is deleted.
    /// </summary>
    public void Delete_SpecialOffer(SpecialOffer specialOffer)
    {
        using (var conn = new MySqlConnection())
        {
            conn.ConnectionString = ConnectionString;
            conn.Open();
            using (var cmd = new MySqlCommand())
            {
                cmd.Connection = conn;
                cmd.CommandText = "delete from article_specialOffers where articlenumber = @articlenumber";
                cmd.Parameters.Add(new MySqlParameter("@articlenumber", specialOffer.ArticleNumber));
                cmd.ExecuteNonQuery();
            }
        }
    }

    /// <summary>
    /// Builds an OrderDetails from two queries on separate connections: the cart_sessions row for
    /// this id first, then the cart lines of that row's session.
    /// </summary>
    public OrderDetails Get_OrderDetailsByOrderID(int orderID)
    {
        var result = new OrderDetails();
        // Set before any query, so the id is kept even when no row matches.
        result.orderID = orderID;

        // The stored timestamps are UTC and each is converted with the local zone's offset at its
        // own date; for example, 10:00 in the database shows as 12:00 under a +2h offset.
        using (var conn = new MySqlConnection())
        {
            conn.ConnectionString = ConnectionString;
            conn.Open();
            using (var cmd = new MySqlCommand())
            {
                cmd.Connection = conn;
                cmd.CommandText = "select session, customer, payment, processed, finished " +
                                  "from cart_sessions where idcartsession = @orderID";
                cmd.Parameters.Add(new MySqlParameter("@orderID", orderID));
                using (var rdr = cmd.ExecuteReader())
                {
                    while (rdr.Read())
                    {
                        // Each column is read in its own try, so a NULL or unreadable column
                        // leaves only that field at its default and the others are still filled.
                        try
                        {
                            result.paymentJSON = rdr.GetString("payment");
                        }
                        catch (Exception)
                        {
                        }

                        try
                        {
                            result.customerJSON = rdr.GetString("customer");
                        }
                        catch (Exception)
                        {
                        }

                        try
                        {
                            result.session = rdr.GetString("session");
                        }
                        catch (Exception)
                        {
                        }

                        try
                        {
                            result.finished = TimeZoneInfo.ConvertTimeFromUtc(rdr.GetDateTime("finished"),
                                TimeZoneInfo.Local);
                        }
                        catch (Exception)
                        {
                        }

                        try
                        {
                            result.processed = TimeZoneInfo.ConvertTimeFromUtc(rdr.GetDateTime("processed"),
                                TimeZoneInfo.Local);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }

        // Relies on result.session from the first query; if no session row was found, session is
        // null, and since a comparison with NULL is never true in SQL the cart comes back empty.
        using (var conn = new MySqlConnection())
        {
            conn.ConnectionString = ConnectionString;
            conn.Open();
            using (var cmd = new MySqlCommand())
            {
                cmd.Connection = conn;
                // Sums the amounts per article and keeps only positive totals; for example, lines
                // of +3 and -3 for the same article drop that article.
                cmd.CommandText = "select article, sum(amount) as amount from cart where session = @sessionID " +
                                  "group by article having sum(amount) > 0;";
                cmd.Parameters.Add(new MySqlParameter("@sessionID", result.session));
                using (var rdr = cmd.ExecuteReader())
                {
                    while (rdr.Read())
                    {
                        var position = new Position();
                        position.ArticleNumber = rdr.GetString("article");
                        position.Amount = rdr.GetString("amount");
                        // AddPosition also loads the article data for the position.
                        result.AddPosition(position);
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Sets queued to the created time for status-2 orders with no queued time, so
    /// GetOrdersByStatus(2) can read a real time for them.
    /// </summary>
    public void Fix_QueueTimeNotSet()
    {
        using (var conn = new MySqlConnection())
        {
            conn.ConnectionString = ConnectionString;
            conn.Open();
            using (var cmd = new MySqlCommand())
            {
                cmd.Connection = conn;
                cmd.CommandText = "update orders set queued = created where queued is null and status = 2";
                cmd.ExecuteNonQuery();
            }
        }
    }
}
