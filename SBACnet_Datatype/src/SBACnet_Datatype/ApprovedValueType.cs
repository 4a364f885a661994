/*
 * Declares the ValueType and AnyType enumerations; their members have no explicit values, so they
 * number from zero in the order declared.
 */
using System;
using System.Windows.Forms;

namespace SBACnet_Datatype
{
    public enum ValueType
    {
        Null, Boolean, Unsigned, Signed, Real, Double, OctetString, CharString, BitString, Enumerated, Date, Time, ObjectIdentifier
    }
    public enum AnyType
    {
        Any, Real, BinaryPV, Unsigned, Signed, Std
    }
}
