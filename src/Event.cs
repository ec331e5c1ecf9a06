/// <summary>
/// Generic class-scoped event. Subscribe via Add and Remove, raise via Execute.
/// </summary>
/// <typeparam name="TData">Payload type passed to each handler.</typeparam>
/// <typeparam name="TClass">Declaring class; each TClass has its own static delegate.</typeparam>
public abstract class Event<TData, TClass>
{
    public delegate void EventHandler<T>(TData data);
    /// <summary>
    /// A static field in a generic class gives each closed TData/TClass pair its own subscriber
    /// list. TClass only serves to make that type distinct.
    /// </summary>
    private static EventHandler<TClass> _actions = null;

    public static void Add(EventHandler<TClass> action)
    {
        // Adding the same handler twice makes it run twice; each Remove takes out one copy.
        _actions += action;
    }

    public static void Remove(EventHandler<TClass> action)
    {
        _actions -= action;
    }

    public static void Execute(TData data)
    {
        // Raising with no subscribers does nothing. Handlers run in subscription order, and an
        // exception stops later ones.
        if (_actions != null)
        {
            _actions(data);
        }
    }
}

/// <summary>
/// Parameterless variant of Event.
/// </summary>
/// <typeparam name="TClass">Declaring class.</typeparam>
public abstract class Event<TClass>
{
    public delegate void EventHandler<T>();
    /// <summary>
    /// One subscriber list per TClass, kept separate from the two-parameter Event.
    /// </summary>
    private static EventHandler<TClass> _actions = null;

    public static void Add(EventHandler<TClass> action)
    {
        _actions += action;
    }

    public static void Remove(EventHandler<TClass> action)
    {
        _actions -= action;
    }

    public static void Execute()
    {
        if (_actions != null)
        {
            _actions();
        }
    }
}
