/*
 * Holds license details as a plain mutable record: each property reads and writes its own backing
 * field with no checks or conversions. Every field therefore starts null or default until a caller
 * assigns it. The class does no validation of its own.
 */
namespace ZalvoRo.Models.Extensions;

using System;
using System.Collections.Generic;

internal class LicenseData
{
    private string _key;
    private string _owner;
    private DateTime _issueDate;
    private DateTime _expiryDate;
    private string[] _products;
    private string _edition;
    private string _signature;
    /// <summary>
    /// Starts null, so a caller must assign a dictionary before adding entries through Properties.
    /// </summary>
    private Dictionary<string, string> _properties;

    internal string Key { get => _key; set => _key = value; }
    internal string Owner { get => _owner; set => _owner = value; }
    internal DateTime IssueDate { get => _issueDate; set => _issueDate = value; }
    internal DateTime ExpiryDate { get => _expiryDate; set => _expiryDate = value; }
    internal string[] Products { get => _products; set => _products = value; }
    internal string Edition { get => _edition; set => _edition = value; }
    internal string Signature { get => _signature; set => _signature = value; }
    internal Dictionary<string, string> Properties { get => _properties; set => _properties = value; }
}
