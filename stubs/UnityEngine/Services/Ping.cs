// Stand-in for UnityEngine's Ping (outside code, not rebuilt): really pings the host it is given.
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class Ping
    {
        readonly System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping();
        volatile bool done;
        volatile int roundTrip = -1;

        public Ping(string address)
        {
            int io = EngineLoop.BeginIo();
            Task.Run(async () =>
            {
                try
                {
                    var reply = await ping.SendPingAsync(address, 5000);
                    if (reply.Status == System.Net.NetworkInformation.IPStatus.Success) roundTrip = (int)reply.RoundtripTime;
                }
                catch (System.Exception) { }
                finally
                {
                    done = true;
                    EngineLoop.EndIo(io);
                }
            });
        }

        public bool isDone => done;
        // Milliseconds of the round trip; -1 while waiting or when the host did not answer.
        public int time => done ? roundTrip : -1;

        public void DestroyPing() => ping.Dispose();
    }
}
