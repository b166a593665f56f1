namespace Dorvodor.Vehicle
{
    /// <summary>
    /// Result of Vin.CheckIsValid: the first check a number fails, or Valid.
    /// </summary>
    public enum VinCheckStatus
    {
        Empty,
        InvalidCharacters,
        RepeatingNumber,
        TooShort,
        TooLong,
        InvalidCheckDigit,
        Valid
    }
}
