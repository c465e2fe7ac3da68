/*
 * Names the two kinds of mailbox file an export can write.
 */
namespace MelveRix.Helpers.Enums
{
    public enum DestinationMailboxType
    {
        Pst,
        Mbox
    }
}
