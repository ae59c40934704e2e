/*
 * Numeric values match the status codes that Order.UpdateStatus stores.
 */
namespace BelteLor;

internal enum OrderStatus
{
    New = 0,
    Queued = 1,
    Sent = 2,
    Labelprint = 3
}
