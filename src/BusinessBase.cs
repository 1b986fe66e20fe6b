/*
 * Base business object that keeps new, deleted, dirty and child flags plus a parent link. A fresh
 * instance starts new and dirty. MarkOld clears both flags after a save and MarkNew sets them
 * again. Delete and DeleteChild mark the object deleted and dirty. IsSavable follows IsDirty, and
 * subclasses such as ChangePassword and KillSession override it.
 */
using System;
using System.ComponentModel;

namespace CALLAREL.Common.Modules.Security.Library
{
    public abstract class BusinessBase : IBusinessObject
    {
        #region Custom Properties

        private bool _isDeleted;

        /// <summary>
        /// Excluded from serialization, so a deserialized object has no parent until SetParent is
        /// called again.
        /// </summary>
        [NonSerialized()]
        private IParent _parent;

        #endregion

        #region Parent

       [Browsable(false)]
       [EditorBrowsable(EditorBrowsableState.Advanced)]
        public IParent Parent
        {
            get { return _parent; }
        }

        /// <summary>
        /// This is the only place the parent is assigned. The explicit IBusinessObject.SetParent
        /// forwards here, so an override also sees calls made through the interface.
        /// </summary>
        protected virtual void SetParent(IParent parent)
        {
            _parent = parent;
        }

        #endregion

        #region Delete

        /// <summary>
        /// On Child Objects, Marks Child object for deletion.  
        /// On Root Objects, Marks object for deletion and resets object to New State.
        /// </summary>
        public virtual void Delete()
        {
            MarkDeleted();
        }

        /// <summary>
        /// Invoked when Delete is invoked on a Child collection marking it for deletion.
        /// </summary>
        internal void DeleteChild()
        {
            MarkDeleted();
        }

        /// <summary>
        /// Method called by ChildList to mark the item for deletion.
        /// </summary>
        void IBusinessObject.DeleteChild() 
        { 
            // Explicit interface member, so only code holding the object as IBusinessObject can
            // reach it. It forwards to the internal DeleteChild.
            DeleteChild(); 
        }

        void IBusinessObject.SetParent(IParent parent) 
        {
            SetParent(parent); 
        }

        #endregion

        #region IsNew

        private bool _isNew = true;

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsNew
        {
            get { return _isNew; }
        }

        #endregion

        #region Is Deleted

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsDeleted
        {
            get { return _isDeleted; }
        }
        #endregion

        #region Dirty/Clean

        /// <summary>
        /// Starts true, so a new object is dirty and savable before any property changes.
        /// </summary>
        private bool _isDirty = true;

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsDirty
        {
            get { return IsSelfDirty; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsSelfDirty
        {
            get { return _isDirty; }
        }

        /// <summary>
        /// Resets the object to unsaved: new, not deleted and dirty, so IsSavable turns true.
        /// </summary>
        public virtual void MarkNew()
        {
            _isNew = true;
            _isDeleted = false;
            MarkDirty();
        }

        /// <summary>
        /// Call after a successful save. It clears IsNew and the dirty flag, so IsSavable stays
        /// false until a property changes.
        /// </summary>
        public virtual void MarkOld()
        {
            _isNew = false;
            MarkClean();
        }

        /// <summary>
        /// Sets deleted and dirty but leaves IsNew untouched, so a deleted object that was never
        /// stored still reports IsNew.
        /// </summary>
        public void MarkDeleted()
        {
            _isDeleted = true;
            MarkDirty();
        }

        public void MarkDirty()
        {
            MarkDirty(false);
        }

        protected void MarkDirty(bool suppressEvent)
        {
            _isDirty = true;
        }

        /// <summary>
        /// Property setters call this after storing a new value, which sets the dirty flag.
        /// </summary>
        protected virtual void PropertyHasChanged()
        {
            MarkDirty(true);
        }

        #endregion

        #region IsSavable

        ///<summary>Returns true if object can be saved.</summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsSavable
        {
            get
            { return IsDirty; }
        }

        #endregion

        protected void MarkClean()
        {
            _isDirty = false;
        }

        #region IsChild

        //provide access to private field
        private bool _isChild;

        [Browsable(false)]
        public bool IsChild
        {
            get { return _isChild; }
        }

        /// <summary>
        /// Sets IsChild. Nothing in this class clears it again.
        /// </summary>
        protected void MarkAsChild()
        {
            _isChild = true;
        }

        #endregion
    }
}
