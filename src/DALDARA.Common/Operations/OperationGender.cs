/*
 * Lists grammatical genders for operation names and maps each to the suffix Operation appends to
 * its verbs.
 */
namespace DALDARA.Common.Operations
{
    public enum OperationGender
    {
        Male,
        Female,
        Other
    }

    public static class OperationGenderExtension
    {
        public static string Ending(this OperationGender operationGender)
        {
            switch (operationGender)
            {
                case OperationGender.Female:
                    return "а";
                case OperationGender.Other:
                    return "о";
                // Male, and any undeclared value, gets no suffix.
                default:
                    return string.Empty;
            }
        }
    }
}
