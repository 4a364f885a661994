/*
 * Declares the encoding side of block payloads. The C# compiler picks an overload by the
 * argument's static type, so int and uint, or float and float?, reach different methods; an enum
 * value must go through EncodeEnum.
 */
namespace DrasaNo.DataEncoding
{
    /// <summary>
    /// Encodes values into the bytes of a block payload (see ZalrivoEncoder).
    /// </summary>
    public interface IEncoder
    {
        byte[] Encode(uint value);
        byte[] Encode(int value);
        byte[] Encode(float value);
        byte[] Encode(float? value);
        byte[] Encode(bool value);
        byte[] Encode(BacString value);
        byte[] Encode(byte[] value, uint bufferSize);
        byte[] Encode(bool[] value, uint bufferSize);
        byte[] Encode(BacDateTime datetime);
        byte[] Encode(BacTaggedValue value);
        byte[] Encode(uint[] value);
        byte[] EncodeEnum(uint value);
        byte[] EncodeDateRange(BacDate startdate, BacDate enddate);
        byte[] EncodeSimpleString(BacString value);
    }
}
