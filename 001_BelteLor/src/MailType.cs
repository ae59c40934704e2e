/*
 * Lists the kinds of mail: an order mail or a contact mail.
 */
namespace BelteLor;

internal enum MailType
{
    Order,
    Contact
}
