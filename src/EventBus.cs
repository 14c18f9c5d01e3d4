using System;

/// <summary>
/// Static event bus: Publish hands an event to every handler subscribed to its type, in the order
/// subscribed, and to no other, until the handler is unsubscribed.
/// </summary>
public static class EventBus
{
    private static class Subscribers<T>
    {
        public static Action<T> handlers;
    }

    public static void Subscribe<T>(Action<T> handler)
    {
        Subscribers<T>.handlers += handler;
    }

    public static void Unsubscribe<T>(Action<T> handler)
    {
        Subscribers<T>.handlers -= handler;
    }

    public static void Publish<T>(T e)
    {
        Subscribers<T>.handlers?.Invoke(e);
    }
}
