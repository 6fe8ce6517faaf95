namespace iScadaRun
{
    /// <summary>
    /// A Modbus TCP driver entry: the device address (IP) it serves and the master polling it.
    /// </summary>
    public class UserDLL
    {
        public string Devname;
        public Master Tcp;
    }
}
