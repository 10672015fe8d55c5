namespace ZenvaLix.Transactions
{
    /// <summary>
    /// The NumberSeriesService is intended for getting invoice numbers and order numbers. Other use cases can be found.
    /// Number series are special in that they should support consecutive numbers. If an invoice has been added with number
    /// 005 then we will not get it again when we ask for a new invoice number. This means that number series are permanent
    /// additions to the database. After GetNumber has been called the result will become part of the database because it contains
    /// intern database identifiers to ensure that two concurrent calls to the said number series will not return the same number.
    /// 
    /// A number series is made up of a number (a long - BigInteger) a prefix and a suffix. Each of these have an associated format
    /// string that is used when serializing the number into a string (see .NET formatting strings). Each number can have a start
    /// (defaults to 1) and an end (defaults to Int64.Max). The default number length is 7.
    /// </summary>
    public interface INumberSeriesService
    {
        /// <summary>
        /// Get a number from the specified number series. 
        /// </summary>
        string GetNumber(string numberSeriesName);
    }
}
