/*
 * Declares two enums: the largest string length allowed for each named text property, and the tag
 * numbers 0 to 12 with alias names that share those numbers.
 */
namespace SolviNor
{
    public enum BACnetStringlength
    {
        /// <summary>
        /// Members hold lengths, not codes; several share 32 or 64, so turning a number back into a
        /// member name has no single answer.
        /// </summary>
        Action_Text = 32,
        Application_Software_Version = 64,
        Description = 255,
        Description_Of_Halt = 64,
        Device_Type = 64,
        File_Type = 32,
        Firmware_Revision = 64,
        Inactive_Active_Text = 32,
        Instance_Of = 64,
        Location = 64,
        Model_Name = 64,
        Object_Name = 64,
        Profile_Name = 64,
        State_Text = 32,
        Vendor_Name = 64,
        Others = 32,
        Program_Location = 64,
    }
    public enum TagType
    {
        Tnull = 0x0,
        Tboolean = 0x1,
        Tunsigned = 0x2,
        Tsigned = 0x3,
        Treal = 0x4,
        Tdouble = 0x5,
        Toctetstring = 0x6,
        Tcharstring = 0x7,
        Tbitstring = 0x8,
        Tenumerated = 0x9,
        Tdate = 0xA,
        Ttime = 0xB,
        Tobjectidentifier = 0xC,

        // The names the encoder and the compiler use for the same tags.
        TAG_NULL = Tnull, NULL = Tnull,
        /// <summary>A value given as explicitly empty: taken as a null tag.</summary>
        Empty = Tnull,
        /// <summary>
        /// Each alias equals an earlier member. A switch can use only one name per number as a case
        /// label, and Enum.ToString or Enum.GetName on such a value may return any of its names.
        /// </summary>
        TAG_BOOLEAN = Tboolean,
        TAG_UNSIGNED = Tunsigned, TAG_UNSIGNED_INT = Tunsigned,
        TAG_SIGNED = Tsigned, TAG_SIGNED_INT = Tsigned,
        TAG_REAL = Treal,
        TAG_DOUBLE = Tdouble,
        TAG_OCTET_STRING = Toctetstring,
        TAG_CHAR_STRING = Tcharstring, TAG_CHARACTER_STRING = Tcharstring,
        TAG_BIT_STRING = Tbitstring,
        TAG_ENUMERATED = Tenumerated,
        TAG_DATE = Tdate,
        TAG_TIME = Ttime,
        TAG_OBJECT_ID = Tobjectidentifier,
        /// <summary>No valid tag; lies outside 0 to 12.</summary>
        TAG_INVALID = 0xF,
    };

}
