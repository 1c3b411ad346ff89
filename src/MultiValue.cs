/*
 * Bundles one to five values of independent types into immutable objects, which serve as the
 * payload of the multi-value AppEvent classes. The static Create overloads let the compiler infer
 * the type arguments, so callers write MultiValue.Create(unit, msg) instead of
 * MultiValue<PayableUnit, string>. Each class exposes typed Item properties and a zero-based,
 * read-only indexer that returns the items as object.
 */
using System;
using UnityEngine;

public static class MultiValue
{
    public static MultiValue<T1> Create<T1>(T1 value1)
    {
        return new MultiValue<T1>(value1);
    }

    public static MultiValue<T1, T2> Create<T1, T2>(T1 value1, T2 value2)
    {
        return new MultiValue<T1, T2>(value1, value2);
    }

    public static MultiValue<T1, T2, T3> Create<T1, T2, T3>(T1 value1, T2 value2, T3 value3)
    {
        return new MultiValue<T1, T2, T3>(value1, value2, value3);
    }

    public static MultiValue<T1, T2, T3, T4> Create<T1, T2, T3, T4>(T1 value1, T2 value2, T3 value3, T4 value4)
    {
        return new MultiValue<T1, T2, T3, T4>(value1, value2, value3, value4);
    }

    public static MultiValue<T1, T2, T3, T4, T5> Create<T1, T2, T3, T4, T5>(T1 value1, T2 value2, T3 value3, T4 value4,
        T5 value5)
    {
        return new MultiValue<T1, T2, T3, T4, T5>(value1, value2, value3, value4, value5);
    }
}

/// <summary>
/// The setters are private and assigned only in the constructor, so an instance never changes after
/// creation.
/// </summary>
public class MultiValue<T1>
{
    public T1 Item1 { get; private set; }
    public MultiValue(T1 value1)
    {
        Item1 = value1;
    }

    /// <summary>
    /// Index 0 is the only valid position; any other value, including a negative one, throws
    /// IndexOutOfRangeException.
    /// </summary>
    public object this[int index]
    {
        get
        {
            if (index == 0)
            {
                return Item1;
            }
            throw new IndexOutOfRangeException();
        }
    }
}

public class MultiValue<T1, T2>
{
    public T1 Item1 { get; private set; }
    public T2 Item2 { get; private set; }

    public MultiValue(T1 value1, T2 value2)
    {
        Item1 = value1;
        Item2 = value2;
    }

    /// <summary>
    /// Returns the items as object by position. For Create(3, "a"), index 1 gives "a", and index 0
    /// gives a boxed 3 that must be cast back to int; index 2 throws IndexOutOfRangeException.
    /// </summary>
    public object this[int index]
    {
        get
        {
            switch (index)
            {
                case 0:
                    return Item1;
                case 1:
                    return Item2;
                default:
                    throw new IndexOutOfRangeException();
            }
        }
    }
}

public class MultiValue<T1, T2, T3>
{
    public T1 Item1 { get; private set; }
    public T2 Item2 { get; private set; }
    public T3 Item3 { get; private set; }

    public MultiValue(T1 value1, T2 value2, T3 value3)
    {
        Item1 = value1;
        Item2 = value2;
        Item3 = value3;
    }

    /// <summary>
    /// Positions 0 to 2 map to Item1 to Item3; anything else throws, so callers must stay within
    /// the item count.
    /// </summary>
    public object this[int index]
    {
        get
        {
            switch (index)
            {
                case 0:
                    return Item1;
                case 1:
                    return Item2;
                case 2:
                    return Item3;
                default:
                    throw new IndexOutOfRangeException();
            }
        }
    }
}

public class MultiValue<T1, T2, T3, T4>
{
    public T1 Item1 { get; private set; }
    public T2 Item2 { get; private set; }
    public T3 Item3 { get; private set; }
    public T4 Item4 { get; private set; }

    public MultiValue(T1 value1, T2 value2, T3 value3, T4 value4)
    {
        Item1 = value1;
        Item2 = value2;
        Item3 = value3;
        Item4 = value4;
    }

    /// <summary>
    /// Same scheme with positions 0 to 3; value-type items are boxed on every read, so repeated
    /// indexing allocates.
    /// </summary>
    public object this[int index]
    {
        get
        {
            switch (index)
            {
                case 0:
                    return Item1;
                case 1:
                    return Item2;
                case 2:
                    return Item3;
                case 3:
                    return Item4;
                default:
                    throw new IndexOutOfRangeException();
            }
        }
    }
}

public class MultiValue<T1, T2, T3, T4, T5>
{
    public T1 Item1 { get; private set; }
    public T2 Item2 { get; private set; }
    public T3 Item3 { get; private set; }
    public T4 Item4 { get; private set; }
    public T5 Item5 { get; private set; }
    public MultiValue(T1 value1, T2 value2, T3 value3, T4 value4, T5 value5)
    {
        Item1 = value1;
        Item2 = value2;
        Item3 = value3;
        Item4 = value4;
        Item5 = value5;
    }
    /// <summary>
    /// Positions 0 to 4 map to Item1 to Item5; reading the typed Item properties avoids the cast
    /// and boxing this indexer requires.
    /// </summary>
    public object this[int index]
    {
        get
        {
            switch (index)
            {
                case 0:
                    return Item1;
                case 1:
                    return Item2;
                case 2:
                    return Item3;
                case 3:
                    return Item4;
                case 4:
                    return Item5;
                default:
                    throw new IndexOutOfRangeException();
            }
        }
    }
}
