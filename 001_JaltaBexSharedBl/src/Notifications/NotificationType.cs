/*
 * Notification categories with explicit, non-contiguous numeric values.
 */
#pragma warning disable 1591

namespace JaltaBex.Shared.Bl.Notifications
{
    public enum NotificationType
    {
        Garden = 0,
        Ar = 4,
        Match3 = 5
    }
}
