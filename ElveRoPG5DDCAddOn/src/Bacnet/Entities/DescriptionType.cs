namespace ElveRo.PG5.DDC_Add_On.Bacnet.Entities
{
    /// <summary>
    /// Which property describes an object when objects are matched by their text.
    /// </summary>
    internal enum DescriptionType
    {
        PresentValue,
        PresentValueLong,
        ObjectName,
        ListOfObjects,
        LogDeviceObject
    }
}
