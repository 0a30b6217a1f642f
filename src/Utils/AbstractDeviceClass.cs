namespace Utils
{
    /// <summary>
    /// 设备基类 / Base of the devices: a device speaks its protocol over a transport and checks
    /// its replies with an unpacker.
    /// </summary>
    public abstract class AbstractDeviceClass
    {
        //设备版本号//
        public struct version_t
        {
            public string year;
            public string month;
            public string day;
            public string major;
            public string minor;
            public string rev;
        }

        protected string type;
        protected AbstractTransportClass transportObj = null;
        protected AbstractUnpackClass unpackObj = null;
        protected bool bConnect = false;
        protected version_t device_ver = new version_t();

        public AbstractDeviceClass(string type)
        {
            this.type = type;
        }

        //设置传输层对象//
        public void setTransportObj(AbstractTransportClass obj)
        {
            transportObj = obj;
        }

        //设置拆包对象//
        public void setUnpackObj(AbstractUnpackClass obj)
        {
            unpackObj = obj;
        }

        public abstract bool connect();
        public abstract void disconnect();
        public abstract bool getDeviceVersion(ref version_t v);
    }
}
