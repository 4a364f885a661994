/*
 * Encodes fault parameters the same way event parameters are encoded: a four-byte fault code, most
 * significant byte first on a little-endian host, followed by a payload chosen by switching on
 * Code. Each subclass constructor fixes Code for its own type, so the 'as' cast in the matching
 * case finds the right subclass. Codes without a case return null instead of bytes, and callers
 * must check for that.
 */
using DrasaNo.DataEncoding;
using System;
using System.IO.Ports;
using System.Linq;
using System.Text;

namespace DrasaNo.BACEncoder
{
    public class BacFaultParameterEntry
    {
        public static byte[] BacEncode(BaseFaultParameter param, IEncoder encoder)
        {
            byte[] paramIndexBuffer = BitConverter.GetBytes((UInt32)param.Code);
            byte[] parameterBuffer = new byte[0];

            Array.Reverse(paramIndexBuffer);

            switch (param.Code)
            {
                case ValidFaultCode.FaultState:
                    {
                        parameterBuffer = FaultParameterFaultState.BacEncode(param as FaultParameterFaultState, encoder);
                    }
                    break;
                case ValidFaultCode.FaultStatusFlag:
                    {
                        parameterBuffer = FaultParameterFaultStatusFlag.BacEncode(param as FaultParameterFaultStatusFlag, encoder);
                    }
                    break;
                default:
                    return null;
            }

            return paramIndexBuffer.Concat(parameterBuffer).ToArray();

        }
    }

    public class BaseFaultParameter
    {

        public ValidFaultCode Code { get; private set; }

        public BaseFaultParameter(ValidFaultCode code)
        {
            Code = code;
        }

    }
    public class FaultParameterFaultState : BaseFaultParameter
    {

        public uint NumberOfValues { get; private set; }

        public uint PropertyStatesType { get; private set; }

        public uint[] ListOfFaultValues { get; private set; }

        public FaultParameterFaultState(uint numberOfValues, uint propertyStatesType, uint[] listOfFaultValues) : base(ValidFaultCode.FaultState)
        {
            NumberOfValues = numberOfValues;
            PropertyStatesType = propertyStatesType;
            ListOfFaultValues = listOfFaultValues;
        }

        /// <summary>
        /// NumberOfValues is written exactly as stored and is not taken from ListOfFaultValues, so
        /// the caller must keep it equal to the array length for the count to describe the values
        /// that follow. Values use Encode, not EncodeEnum.
        /// </summary>
        public static byte[] BacEncode(FaultParameterFaultState param, IEncoder encoder)
        {
            return encoder.Encode(param.NumberOfValues).Concat(encoder.Encode(param.PropertyStatesType)).Concat(param.ListOfFaultValues.SelectMany(x => encoder.Encode(x))).ToArray();
        }

    }

    public class FaultParameterFaultStatusFlag : BaseFaultParameter
    {
        public BacDevObjPropRefEntry DevObjProp { get; private set; }

        public FaultParameterFaultStatusFlag(BacDevObjPropRefEntry devObjProp) : base(ValidFaultCode.FaultStatusFlag)
        {
            DevObjProp = devObjProp;
        }

        /// <summary>
        /// The encoder argument is not used; the payload is only the encoded reference, copied by
        /// ToArray.
        /// </summary>
        public static byte[] BacEncode(FaultParameterFaultStatusFlag param, IEncoder encoder)
        {
            return BacDevObjPropRefEntry.BacEncode(param.DevObjProp).ToArray();
        }
    }
}
