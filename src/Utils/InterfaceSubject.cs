/*
 * Defines an observer pattern in which a subject keeps observers, each with a mask of the event
 * types it wants, and hands them ISubjectEventArgs through newEventHandler. Each event value is a
 * single bit, so masks combine them with |, and notification can be switched off as a whole.
 */
namespace Utils
{
    //被观察者事件类型，按位过滤//
    [System.Flags]
    public enum ISubjectEvent
    {
        ISubject_Event_DataRecvd = 0x01,
        ISubject_Event_RecvdData_Raw = 0x02,
        ISubject_Event_SentData_Raw = 0x04,
        ISubject_Event_DevConnect = 0x08,
        ISubject_Event_DevDisconnect = 0x10
    }

    public class ISubjectEventArgs
    {
        public ISubjectEvent e_type;
        public object data;
        public int len;
        //记录编号：1 采样数据，2 连接，3 断开，4 发送，5 接收//
        public int rid;
    }

    public struct IObserver_t
    {
        public InterfaceObserver observer;
        public ISubjectEvent filt;
    }

    public interface InterfaceObserver
    {
        void newEventHandler(ISubjectEventArgs e);
    }

    public interface InterfaceSubject
    {
        void addObserver(InterfaceObserver observer, ISubjectEvent filt);
        void removeObserver(InterfaceObserver observer);
        void notifyObservers(ISubjectEvent e_type, object data, int len, int rid);
        void setEnableNotify(bool enable);
    }
}
