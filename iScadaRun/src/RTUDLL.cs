namespace iScadaRun
{
    /// <summary>
    /// A Modbus RTU driver entry: the serial port name it serves and the master polling it.
    /// </summary>
    public class RTUDLL
    {
        public string Devname;
        public MasterRTU myRtu;
    }
}
