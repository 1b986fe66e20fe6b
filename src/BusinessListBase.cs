using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace CALLAREL.Common.Modules.Security.Library
{
    /// <summary>
    /// A list of business objects that also keeps a separate list of items marked for deletion. It
    /// reports itself dirty when either list has work to save.
    /// </summary>
    public abstract class BusinessListBase<T, C> : System.Collections.Generic.List<C> where T : BusinessListBase<T, C> where C : BusinessBase
    {
        #region Delete

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected List<C> DeletedList
        {
            // Created on first access, so reading DeletedList never returns null.
            get
            {
                if (this._deletedList == null) this._deletedList = new List<C>();
                return this._deletedList;
            }
        }

        private void DeleteChild(C child)
        {
            child.DeleteChild();
            DeletedList.Add(child);
        }

        /// <summary>
        /// Whether object exist in DeletionList
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public bool ContainsDeleted(C item)
        {
            // Uses List.Contains, which compares with Equals. That means reference identity unless
            // C overrides Equals.
            return DeletedList.Contains(item);
        }

        #endregion

        #region Dirty/Clean

        public bool IsDirty
        {
            get
            {
                // Deleted items still marked new were never stored, so they are skipped. Any other
                // deleted item, or any dirty live item, makes the list dirty. An empty list with
                // nothing deleted is clean.
                foreach (C individual in DeletedList)
                    if (!individual.IsNew) return true;
                foreach (C individual in this)
                    if (individual.IsDirty) return true;
                return false;
            }
        }

        public virtual bool IsSavable
        {
            get { return IsDirty; }
        }

        #endregion

        #region Data

        private List<C> _deletedList;

        #endregion
    }
}
