/*
 * Declares one decoding method per kind of payload value; each takes the raw bytes and returns the
 * value as text. Ten of the methods also hand back sizes through out parameters.
 */
namespace DrasaNo.DataEncoding
{
    /// <summary>
    /// Decodes block payload bytes back into .bnt value text (see ZalrivoDecoder).
    /// </summary>
    public interface IDecoder
    {
        string Decode_uint(byte[] data);
        /// <summary>
        /// Gives back two sizes. The name bufferSize matches the argument that IEncoder takes when
        /// it encodes byte and bool arrays.
        /// </summary>
        string Decode_bitstring(byte[] data, out uint bufferSize, out uint size);
        string Decode_bool(byte[] data);
        /// <summary>
        /// Like the bitstring decoder, this returns a bufferSize and a size as separate values.
        /// </summary>
        string Decode_characterstring(byte[] data, out uint bufferSize, out uint size);
        string Decode_enum(byte[] data);
        string Decode_float(byte[] data);
        string Decode_DateTime(byte[] data);
        string Decode_timevalue(byte[] data, out uint size);
        string Decode_objectId(byte[] data);
        string Decode_timestamp(byte[] data);
        string Decode_objectproperty(byte[] data);
        string Decode_setpoint(byte[] data);
        string Decode_deviceobjectproperty(byte[] data);
        string Decode_deviceobject(byte[] data);
        string Decode_clientcov(byte[] data);
        string Decode_DateRange(byte[] data);
        string Decode_prescale(byte[] data);
        string Decode_scale(byte[] data);
        string Decode_addressbinding(byte[] data);
        string Decode_destination(byte[] data);
        /// <summary>
        /// byteSize is set by the decoder, so a caller learns the length only after the call.
        /// </summary>
        string Decode_faultparameter(byte[] data, out uint byteSize);
        string Decode_eventparameter(byte[] data, out uint byteSize);
        string Decode_actionlist(byte[] data, out uint byteSize);
        string Decode_calendarentry(byte[] data);
        string Decode_dailySchedule(byte[] data, out uint size);
        string Decode_priorityarrayitem(byte[] data, out uint size);
        string Decode_readaccessreference(byte[] data, out uint byteSize);
        string Decode_recipient(byte[] data);
        string Decode_specialevent(byte[] data, out uint size);
    }
}
