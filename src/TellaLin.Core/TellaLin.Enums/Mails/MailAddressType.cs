namespace TellaLin.Enums.Mails
{
    /// <summary>
    /// Role of an address in a mail (the values of the notification service); Foreign addresses are not sent to
    /// </summary>
    public enum MailAddressType
    {
        From = 0, Sender = 1, To = 2, CC = 3, BCC = 4, Foreign = 5,
        TO = To, ToAddressType = To, ToField = To, PrimaryAddress = To, PrivateEmail = To, Technical = To, TellaLin = To, Plain = To,
        CCAddressType = CC
    }
}
