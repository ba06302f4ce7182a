/*
 * Whether an item can't be bought, can be bought, or is already owned.
 */
namespace ShootEmUp
{
    public enum ItemStatus
    {
        CantBuy,
        CanBuy,
        AlreadyHave,
    }
}
