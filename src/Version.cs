/// <summary>
/// Turns a dotted numeric string such as "1.10.2" into an int array and orders versions part by
/// part. A missing trailing part counts as zero, so "1.2" equals "1.2.0" and is less than "1.10".
/// Equals and all six operators route through CompareTo, so they always agree. Add and AddLast
/// change one part in place, and ToString rebuilds the dotted form.
/// </summary>
public class Version : System.IComparable<Version>
{
    private int[] numbers;

    /// <summary>
    /// int.Parse throws on any part that is not a whole number, including the empty part that
    /// "1..2" produces.
    /// </summary>
    public Version(string version)
    {
        string[] parts = version.Split(new char[] { '.' });
        numbers = new int[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            numbers[i] = int.Parse(parts[i]);
        }
    }

    public int Length
    {
        get
        {
            return numbers != null ? numbers.Length : 0;
        }
    }

    /// <summary>
    /// index must be inside the parsed parts, or the array access throws.
    /// </summary>
    public void Add(int index, int count)
    {
        if (numbers != null)
        {
            numbers[index] += count;
        }
    }

    public void AddLast(int count)
    {
        if (numbers != null)
        {
            numbers[numbers.Length - 1] += count;
        }
    }

    /// <summary>
    /// Trace of "1.2" against "1.2.1": parts 0 and 1 are equal, and at i = 2 mine is 0 and theirs
    /// is 1, so the result is -1.
    /// </summary>
    public int CompareTo(Version other)
    {
        if (numbers == null)
        {
            return -1;
        }
        if (other.numbers == null)
        {
            return 1;
        }
        int maxLength = System.Math.Max(Length, other.Length);
        for (int i = 0; i < maxLength; i++)
        {
            int mine = 0;
            int theirs = 0;
            if (i < Length)
            {
                mine = numbers[i];
            }
            if (i < other.Length)
            {
                theirs = other.numbers[i];
            }
            int result = mine.CompareTo(theirs);
            if (result != 0)
            {
                return result;
            }
        }
        return 0;
    }

    public override bool Equals(object obj)
    {
        if (obj is Version)
        {
            return CompareTo((Version)obj) == 0;
        }
        // A non-Version argument falls back to the base object equality.
        return base.Equals(obj);
    }

    public static bool operator >=(Version left, Version right)
    {
        return left.CompareTo(right) >= 0;
    }

    public static bool operator <=(Version left, Version right)
    {
        return left.CompareTo(right) <= 0;
    }

    public static bool operator !=(Version left, Version right)
    {
        return !Equals(left, right);
    }

    public static bool operator ==(Version left, Version right)
    {
        return Equals(left, right);
    }

    public static bool operator <(Version left, Version right)
    {
        return left.CompareTo(right) < 0;
    }

    public static bool operator >(Version left, Version right)
    {
        return left.CompareTo(right) > 0;
    }

    /// <summary>
    /// An array of 1, 2, 3 becomes "1.2.3". A version with no parts becomes the empty string.
    /// </summary>
    public override string ToString()
    {
        if (Length <= 0)
        {
            return string.Empty;
        }
        string result = numbers[0].ToString();
        for (int i = 1; i < numbers.Length; i++)
        {
            result = result + "." + numbers[i];
        }
        return result;
    }
}
