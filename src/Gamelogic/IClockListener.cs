/*
 * Callback contract receiving updated seconds counts and a timeout notification.
 */
namespace Gamelogic
{
    public interface IClockListener
    {
        void OnSecondsChanged(int seconds);
        void OnTimeOut();
    }
}
