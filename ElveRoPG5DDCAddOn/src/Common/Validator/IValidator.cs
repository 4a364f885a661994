/*
 * Something that reports with one call whether its current state is valid.
 */
namespace ElveRo.PG5.DDC_Add_On.Common.Validator
{
    internal interface IValidator
    {
        bool IsValid();
    }
}
