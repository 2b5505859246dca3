/*
 * Lists three saved node statuses, from InActive at 0 through End at 2.
 */
namespace IxneLix.MetaGame
{
    public enum eNodeSavedStatus
    {
        InActive,
        Running,
        End
    }

}
