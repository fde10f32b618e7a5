/*
 * None to Image are numbered 0 to 9; Date, DateTime and Qr are pinned to 10, 11 and 12.
 */
using System;

namespace Reports.Contracts
{
    public enum DataType
    {
        None,
        Text,
        Numeric,
        Int,
        Length,
        Area,
        Boolean,
        BooleanText,
        Currency,
        Image,
        Qr = 12,
        Date = 10,
        DateTime = 11,
    }
}
