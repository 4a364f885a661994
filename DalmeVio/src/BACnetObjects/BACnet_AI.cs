namespace DalmeVio.BACnetObjects
{
}
