/*
 * Internal borrow states valued 0 to 4; a default-initialized value is None.
 */
namespace torneTec.SessionManager.Licensing
{
    internal enum BorrowType
    {
        None = 0,
        Borrowable = 1,
        Borrowed = 2,
        Unknown = 3,
        Unlimited = 4,
    }
}
