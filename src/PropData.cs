namespace Calratec
{
    /// <summary>
    /// One item of a flash sale: goods id, number sold, diamond price, and the LimitPay order
    /// PID used when diamonds run short.
    /// </summary>
    public class PropData
    {
        public int ID_;
        public int Number_;
        public int Diamond_;
        public int SMSAgent_;
    }
}
