/*
 * Callbacks a listener implements: two integer state changes, and received string data.
 */
namespace MivaVio
{
    public interface EventListener
    {
        void onTagStateChange(int state);
        void onReaderStateChange(int state);
        void onRecvData(string data);
    }
}
