/*
 * Lets a tree view ask a data source for an object's children and whether it has any.
 */
using System.Collections;

namespace Tree_List_View
{
    public interface ITreeModel
    {
        IEnumerable GetChildren( object parent );
        bool HasChildren( object parent );
    }
}
