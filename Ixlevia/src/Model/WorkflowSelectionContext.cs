/*
 * Defines four workflow contexts to choose from; an unset value defaults to AddressSearch.
 */
namespace Ixlevia.Model
{
    public enum WorkflowSelectionContext
    {
        /// <summary>
        /// Members are numbered 0 to 3 in listed order, so reordering them changes their numeric
        /// values.
        /// </summary>
        AddressSearch,
        VisitorList,
        TodoList,
        Info
    }
}
