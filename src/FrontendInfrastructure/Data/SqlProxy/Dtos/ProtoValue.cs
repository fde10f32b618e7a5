/*
 * Wraps single SQL values in a protobuf-serializable class hierarchy so each cell keeps its CLR
 * type on the wire. ProtoValue is the abstract base; ProtoInclude tags map each concrete subtype,
 * and the FromValue overloads or FromObject choose which subtype to build. Readers get the value
 * back through ObjectValue, which boxes it, turns ProtoValueNull into DBNull.Value, rebuilds a
 * Guid from two 64-bit halves and reshapes a flattened string grid into a 2D array.
 */
using System;
using System.Buffers.Binary;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Microsoft.CSharp.RuntimeBinder;
using ProtoBuf;

namespace Frontend.Infrastructure.Data.SqlProxy.Dtos;

/// <summary>
/// The tag numbers, not the attribute order, identify each subtype in serialized data, so they must
/// not be reused or renumbered; tags 10, 15 and 20 are unused, and Guid values of either form go
/// through ProtoGuid under tag 33.
/// </summary>
[ProtoContract(UseProtoMembersOnly = true)]
[ProtoInclude(1, typeof(ProtoValue<int>))]
[ProtoInclude(2, typeof(ProtoValue<short>))]
[ProtoInclude(3, typeof(ProtoValue<long>))]
[ProtoInclude(4, typeof(ProtoValue<bool>))]
[ProtoInclude(5, typeof(ProtoValue<string>))]
[ProtoInclude(6, typeof(ProtoValue<DateTime>))]
[ProtoInclude(7, typeof(ProtoValue<double>))]
[ProtoInclude(8, typeof(ProtoValue<float>))]
[ProtoInclude(9, typeof(ProtoValue<decimal>))]
[ProtoInclude(11, typeof(ProtoValue<int?>))]
[ProtoInclude(12, typeof(ProtoValue<short?>))]
[ProtoInclude(13, typeof(ProtoValue<long?>))]
[ProtoInclude(14, typeof(ProtoValue<bool?>))]
[ProtoInclude(16, typeof(ProtoValue<DateTime?>))]
[ProtoInclude(17, typeof(ProtoValue<double?>))]
[ProtoInclude(18, typeof(ProtoValue<float?>))]
[ProtoInclude(19, typeof(ProtoValue<decimal?>))]
[ProtoInclude(21, typeof(ProtoValue<int[]>))]
[ProtoInclude(22, typeof(ProtoValue<short[]>))]
[ProtoInclude(23, typeof(ProtoValue<long[]>))]
[ProtoInclude(24, typeof(ProtoValue<bool[]>))]
[ProtoInclude(25, typeof(ProtoValue<string[]>))]
[ProtoInclude(26, typeof(ProtoValue<DateTime[]>))]
[ProtoInclude(27, typeof(ProtoValue<double[]>))]
[ProtoInclude(28, typeof(ProtoValue<decimal[]>))]
[ProtoInclude(29, typeof(ProtoValue<float[]>))]
[ProtoInclude(30, typeof(ProtoValue<byte[]>))]
[ProtoInclude(32, typeof(Proto2DArrayValue))]
[ProtoInclude(33, typeof(ProtoGuid))]
[ProtoInclude(31, typeof(ProtoValueNull))]
public abstract class ProtoValue
{
    /// <summary>
    /// Boxed value for readers; each subtype decides how its stored fields turn back into an
    /// object.
    /// </summary>
    [ProtoIgnore]
    public abstract object ObjectValue { get; }
    
    public static ProtoValueNull FromNull()
        => new();
    public static ProtoValue<short> FromValue(short value)
        => new(value);
    public static ProtoValue<int> FromValue(int value)
        => new(value);
    public static ProtoValue<long> FromValue(long value)
        => new(value);
    
    public static ProtoValue<bool> FromValue(bool value)
        => new(value);

    public static ProtoValue<string> FromValue([DisallowNull] string value)
        => new(value);

    public static ProtoGuid FromValue(Guid value)
        => new(value);

    public static ProtoValue<DateTime> FromValue(DateTime value)
        => new(value);

    public static ProtoValue<double> FromValue(double value)
        => new(value);
    public static ProtoValue<float> FromValue(float value)
        => new(value);

    public static ProtoValue<decimal> FromValue(decimal value)
        => new(value);

    public static ProtoValue<short?> FromValue(short? value)
        => new(value);

    public static ProtoValue<int?> FromValue(int? value)
        => new(value);

    public static ProtoValue<long?> FromValue(long? value)
        => new(value);

    public static ProtoValue<bool?> FromValue(bool? value)
        => new(value);

    /// <summary>
    /// A null Guid? becomes Guid.Empty, so it reads back as an empty Guid rather than as DBNull.
    /// </summary>
    public static ProtoGuid FromValue(Guid? value)
        => new(value.GetValueOrDefault(Guid.Empty));

    public static ProtoValue<DateTime?> FromValue(DateTime? value)
        => new(value);

    public static ProtoValue<double?> FromValue(double? value)
        => new(value);
    public static ProtoValue<float?> FromValue(float? value)
        => new(value);

    public static ProtoValue<decimal?> FromValue(decimal? value)
        => new(value);

    public static ProtoValue<byte[]> FromValue(byte[] value)
        => new(value);
    public static ProtoValue<short[]> FromValue(short[] value)
        => new(value);
    public static ProtoValue<int[]> FromValue(int[] value)
        => new(value);
    public static ProtoValue<long[]> FromValue(long[] value)
        => new(value);
    public static ProtoValue<bool[]> FromValue(bool[] value)
        => new(value);

    public static ProtoValue<string[]> FromValue(string[] value)
        => new(value);
    public static Proto2DArrayValue FromValue(string[,] value)
        => new(value);

    public static ProtoValue<DateTime[]> FromValue(DateTime[] value)
        => new(value);
    
    public static ProtoValue<double[]> FromValue(double[] value)
        => new(value);
    public static ProtoValue<float[]> FromValue(float[] value)
        => new(value);

    public static ProtoValue<decimal[]> FromValue(decimal[] value)
        => new(value);

    /// <summary>
    /// The dynamic cast makes overload resolution run on the runtime type: a boxed 5 picks
    /// FromValue(int) and yields ProtoValue&lt;int&gt;, and a Guid yields ProtoGuid. A boxed
    /// nullable is boxed as its underlying value, so this path never produces the nullable-typed
    /// subclasses. A type with no applicable overload, such as TimeSpan, makes the binder throw
    /// RuntimeBinderException.
    /// </summary>
    public static ProtoValue FromObject([MaybeNull] object value)
    {
        try
        {
            return value switch
            {
                null => FromNull(),
                DBNull => FromNull(),
                _ => FromValue((dynamic) value)
            };
        }
        catch (RuntimeBinderException exception)
        {
            // value cannot be null here, because null and DBNull are matched before the dynamic
            // call.
            throw new NotSupportedException($"Type '{value.GetType().Name}' not supported", exception);
        }
    }
}

/// <summary>
/// Generic carrier holding one value of T as protobuf member 1.
/// </summary>
[ProtoContract(UseProtoMembersOnly = true)]
public class ProtoValue<T> : ProtoValue
{
    public ProtoValue(T initial)
    {
        Value = initial;
    }
    /// <summary>
    /// Parameterless constructor for the deserializer, starting from default(T).
    /// </summary>
    private ProtoValue() : this(default!)
    { }

    [ProtoIgnore]
    public override object ObjectValue => Value!;

    [ProtoMember(1)] 
    public T Value { get; [param: AllowNull] set; }

    /// <summary>
    /// Lets a raw T be used where a ProtoValue&lt;T&gt; is expected by wrapping it.
    /// </summary>
    public static implicit operator ProtoValue<T>([DisallowNull] T value)
        => FromValue(value);

    public static implicit operator T([DisallowNull] ProtoValue<T> value)
        => value.Value;

    public static ProtoValue<T> FromValue([DisallowNull] T value)
        => new ProtoValue<T>(value);
}

/// <summary>
/// Stores a Guid as two ulongs whose hex digits follow the Guid's text form:
/// 00112233-4455-6677-8899-aabbccddeeff gives High64 0x0011223344556677 and Low64
/// 0x8899AABBCCDDEEFF.
/// </summary>
[ProtoContract(UseProtoMembersOnly = true)]
public class ProtoGuid : ProtoValue
{ 
    public ProtoGuid(Guid guid)
    {
        // ToByteArray stores the first three groups little-endian, so they are read little-endian
        // to recover their numeric values, while the last eight bytes are already in text order
        // and are read big-endian.
        Span<byte> buffer = guid.ToByteArray();
        
        var first4 = BinaryPrimitives.ReadUInt32LittleEndian(buffer.Slice(0,  4));
        var next2 = BinaryPrimitives.ReadUInt16LittleEndian(buffer.Slice(4,   2));
        var last2 = BinaryPrimitives.ReadUInt16LittleEndian(buffer.Slice(6,   2));
        
        High64 = ((ulong) first4 << 32) | ((ulong) next2 << 16) | (ulong) last2;
        Low64 = BinaryPrimitives.ReadUInt64BigEndian(buffer.Slice(8, 8));
    } 
    /// <summary>
    /// Deserializer entry point; both halves start at zero.
    /// </summary>
    private ProtoGuid() : this(Guid.Empty)
    { }

    [ProtoIgnore]
    public override object ObjectValue
    {
        get
        {
            // Reverses the constructor: the three leading groups are written little-endian and the
            // low half big-endian, giving the byte layout new Guid(byte[]) expects.
            Span<byte> buffer = stackalloc byte[16];
            
            BinaryPrimitives.WriteUInt32LittleEndian(buffer.Slice(0,  4), (uint) (High64 >> 32));
            BinaryPrimitives.WriteUInt16LittleEndian(buffer.Slice(4,  2), (ushort) ((High64 >> 16) & 0xFFFF));
            BinaryPrimitives.WriteUInt16LittleEndian(buffer.Slice(6,  2), (ushort) (High64 & 0xFFFF));
            BinaryPrimitives.WriteUInt64BigEndian(buffer.Slice(8, 8), Low64);
            return new Guid(buffer.ToArray());
        }
    }

    [ProtoMember(1)]
    public ulong High64 { get; }
    [ProtoMember(2)]
    public ulong Low64 { get; }
}

/// <summary>
/// Marker for SQL NULL; it carries no fields and reads back as DBNull.Value.
/// </summary>
[ProtoContract(UseProtoMembersOnly = true)]
public sealed class ProtoValueNull : ProtoValue
{
    public override object ObjectValue => DBNull.Value;
}

/// <summary>
/// Carries a string[,] as a row-major flat array plus the column count; a 2 by 3 grid becomes six
/// strings with Columns 3.
/// </summary>
[ProtoContract(UseProtoMembersOnly = true)]
public sealed class Proto2DArrayValue : ProtoValue
{
    public Proto2DArrayValue(string[,] value)
    {
        Value = Make1D(value, out int columns);
        Columns = columns;
    }

    /// <summary>
    /// Deserializer entry point; starts with an empty array and Columns 0.
    /// </summary>
    private Proto2DArrayValue()
    {
        Value = Array.Empty<string>();
    }
    
    [ProtoMember(1)] public string[] Value { get; }
    [ProtoMember(2)] public int Columns { get; }

    public override object ObjectValue => Make2D(Value, Columns);

    private static string[] Make1D(string[,] source, out int width)
    {
        width = source.GetLength(1);
        // Enumerating a multidimensional array walks it row by row, which is the order Make2D
        // expects.
        return source.Cast<string>().ToArray();
    }

    private static string[,] Make2D(System.Collections.Generic.IReadOnlyList<string> flatArray, int width)
    {
        // The flat length must be a multiple of width; a width of 0 makes this modulo throw
        // DivideByZeroException.
        if (flatArray.Count % width > 0)
        {
            throw new ArgumentException($"Length: {flatArray.Count} is not dividable on width: {width}");
        }

        var result = new string[flatArray.Count / width, width];
        for (var index = 0; index < flatArray.Count; index++)
        {
            // With width 3, index 4 lands at row 1, column 1.
            int row = index / width;
            int col = index % width;
            result[row, col] = flatArray[index];
        }
        return result;
    }
}
