/*
 * Carries the inputs of a special-access check: login name, password bytes, access type and five
 * optional location strings. SpecialAccessValidate and its variants send these to their
 * procedures. Every property has a public setter, so callers may build an instance with either
 * public constructor and adjust values afterwards.
 */
using System;


namespace CALLAREL.Common.Modules.Security.Library
{
    [Serializable()]
    public class SpecialAccessLoginCriteria 
    {
        private string loginnameProperty;

        public System.String Loginname
        {
            get
            {
                return this.loginnameProperty;
            }
            set
            {
                this.loginnameProperty = value;

            }
        }

        /// <summary>
        /// The array is stored by reference, so later changes the caller makes to the same array
        /// are visible through Password.
        /// </summary>
        private byte[] passwordProperty = null;

        public byte[] Password
        {
            get
            {
                return this.passwordProperty;
            }
            set
            {
                    this.passwordProperty = value;

            }
        }

        SPECIALACCESSTYPES accesstypeProperty = default(SPECIALACCESSTYPES);
        public SPECIALACCESSTYPES AccessType
        {
            get
            {
                return this.accesstypeProperty;
            }
            set
            {
                this.accesstypeProperty = value;

            }
        }

        /// <summary>
        /// The validation methods send a null control text or location value as DBNull.Value, so
        /// null means no value rather than an empty string.
        /// </summary>
        private string ctrltxtProperty;

        public System.String CtrlTxt
        {
            get
            {
                return this.ctrltxtProperty;
            }
            set
            {
                this.ctrltxtProperty = value;

            }
        }


        private string formProperty;

        public System.String Form
        {
            get
            {
                return this.formProperty;
            }
            set
            {
                this.formProperty = value;

            }
        }

        private string blockProperty;

        public System.String Block
        {
            get
            {
                return this.blockProperty;
            }
            set
            {
                this.blockProperty = value;

            }
        }

        private string posProperty;

        public System.String Pos
        {
            get
            {
                return this.posProperty;
            }
            set
            {
                this.posProperty = value;

            }
        }

        private string colProperty;

        public System.String Col
        {
            get
            {
                return this.colProperty;
            }
            set
            {
                this.colProperty = value;

            }
        }

        /// <summary>
        /// Sets only the credentials; AccessType stays at its default and all five location strings
        /// stay null.
        /// </summary>
        public SpecialAccessLoginCriteria(string username, byte[] password)
        {
            Loginname = username;
            Password = password;
        }

        public SpecialAccessLoginCriteria(string username, byte[] password, SPECIALACCESSTYPES accesstype, string ctrltxt, string form, string block, string pos, string col)
        {
            Loginname = username;
            Password = password;
            AccessType = accesstype;
            CtrlTxt =  ctrltxt;
            Form = form;
            Block = block;
            Pos = pos;           
            Col = col;
        }

        /// <summary>
        /// Protected and empty, so only derived types can create an instance, with every value at
        /// its default.
        /// </summary>
        protected SpecialAccessLoginCriteria()
        {

        }

    }
}
