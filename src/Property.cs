using System;

/// <summary>
/// Observable value. Every set notifies, even when the value is unchanged. Only the value is saved.
/// </summary>
[Serializable]
public class Property<T>
{
    T value;

    [field: NonSerialized]
    public event Action<T, T> OnValueChange;

    [field: NonSerialized]
    public event Action<T> OnChange;

    /// <summary>
    /// Runs before a new value is stored; its result is stored.
    /// </summary>
    [NonSerialized]
    public Func<T, T> Setter;

    public Property()
    {
    }

    public Property(T value)
    {
        this.value = value;
    }

    public T Value
    {
        get { return value; }
        set
        {
            T old = this.value;
            this.value = Setter != null ? Setter(value) : value;
            OnValueChange?.Invoke(old, this.value);
            OnChange?.Invoke(this.value);
        }
    }

    public static implicit operator T(Property<T> property)
    {
        return property.Value;
    }

    public override string ToString()
    {
        return value?.ToString();
    }
}
