using System.Threading.Tasks;
using System.Linq;
using System.Security.Principal;
using System.Collections.Generic;

namespace CALLAREL.Common.Modules.Security.Library
{
    /// <summary>
    /// Identity for a logged-in user carrying its session number and role names alongside the
    /// standard IIdentity members.
    /// </summary>
    public interface ISCSIdentity: IIdentity, ICheckRoles {
        int SessionNo { get; }
        int Days4Expiry { get; }
        int LoginStatus { get; }
        int LoginUID { get; }
        int LoginLevel { get; }
        List<string> Roles { get; }
    }
    /// <summary>
    /// Principal of the library; CALLARELClaimsPrincipal implements it.
    /// </summary>
    public interface ISCSPrincipal : IPrincipal { }
     public interface IDatabaseSettings{
        string VerToken{get ; set;}
        string VerPrivate{get ; set;}
        string VerCat{get ; set;}
        string VerBase{get ; set;}
    }
    public interface ICheckRoles{
           bool IsInRole(string role);
    }
    public interface ILoginSettingParams{
        string GetLoginnameString();
        string GetLUString();
        byte[] GetPasswordString();
        byte[] GetHashString();
    }
    public interface IResetPassAttrib{
        byte[] GetHashString();
        string GetLogNameString(string lu);
        string GetLUString();
        byte[] GetPasswordString();
    }
    public interface IChangePassAttrib{
        byte[] GetHashString();
        string GetLogNameString(string lu);
        string GetLUString();
        byte[] GetPasswordString();
    }
    
    /// <summary>
    /// Login and logout data access; Fetch and FetchAsync return the same result shape, as do
    /// Update and UpdateAsync.
    /// </summary>
    public interface IUserDal{
        
          LoginResult Fetch(string loginname, byte[] pw,bool bothEqual);
          Task<LoginResult> FetchAsync(string loginname, byte[] pw,bool bothEqual);
          
          LogoutResult Update(string loginname);
          Task<LogoutResult> UpdateAsync(string loginname);
          
         
          /// <summary>
          /// Database settings are supplied through this call.
          /// </summary>
          void setDBSett(IDatabaseSettings databaseSettings);
    }
    
    /// <summary>
    /// Child objects that can delete themselves and remove themselves from a parent collection.
    /// </summary>
    public interface IBusinessObject
    {
        /// <summary>
        /// Deletes this instance and removes it from it's parent
        /// </summary>
        void DeleteChild();

        /// <summary>
        /// Registers a reference to this instances parent
        /// </summary>
        /// <param name="parent">The parent collection</param>
        void SetParent(IParent parent);
        
        /// <summary>
        /// Deletes the object itself, while DeleteChild also removes it from its parent.
        /// </summary>
        void Delete();
        

    }

    /// <summary>
    /// Defines an interface that all parent objects must support
    /// </summary>
    public interface IParent
    {
        /// <summary>
        /// Deletes the specified child
        /// </summary>
        /// <param name="child">The child object</param>
        void RemoveChild(IBusinessObject child);

        /// <summary>
        /// Returns the contained parent object
        /// </summary>
        IParent Parent { get; }
    }
}
