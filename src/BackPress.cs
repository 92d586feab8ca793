/*
 * Callback contract for device replies: address, command, two bytes, status.
 */
namespace PRILEREN
{
    public interface BackPress
    {
        void Backfun(byte addr, byte cmd, byte x, byte y, byte last_cmd_state);
    }
}
