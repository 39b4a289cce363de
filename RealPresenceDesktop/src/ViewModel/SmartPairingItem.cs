/*
 * Plain data holder for a name, an address and an integer signal, each a get/set property over a
 * private field with no validation or change notification.
 */
namespace RealPresenceDesktop.ViewModel
{
    public class SmartPairingItem
    {
        private string _name;
        private string _address;
        private int _signal;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }
        public int Signal
        {
            get { return _signal; }
            set { _signal = value; }
        }

    }
}
