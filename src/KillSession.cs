/*
 * A request to end a user's session. The caller sets LogName, Save runs KillSessionCommand, and
 * the procedure's error number comes back in ErrNo. The private constructor makes NewKillSession
 * the only way to create one.
 */
namespace CALLAREL.Common.Modules.Security.Library
{
    public class KillSession : BusinessBase
    {
        #region Public Member Properties

        //Input properties
        string lognameProperty = default!;
        public string LogName
        {
            get { return lognameProperty; }
            set { lognameProperty = value; }
        }

        //SP return values
        int errnoProperty = default;
        /// <summary>
        /// ErrNo is set only by KillSessionCommand, after the procedure runs.
        /// </summary>
        public int ErrNo
        {
            get { return errnoProperty; }
            internal set { errnoProperty = value; }
        }
        #endregion

        #region Factory Methods

        public static KillSession NewKillSession()
        {
            return new KillSession();
        }

        private KillSession()
        { }
        #endregion

        #region Save

        /// <summary>
        /// ErrNo holds a meaningful value only after this call returns.
        /// </summary>
        public void Save()
        {
            KillSessionCommand killSessionCommand = new KillSessionCommand();
            killSessionCommand.Update(this);
        }
        #endregion

        #region IsSavable

        public override bool IsSavable
        {
            get
            {
                return base.IsSavable;
            }
        }

        #endregion
    }
}
