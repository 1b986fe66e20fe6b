/*
 * Holds the description of one form field that is subject to a special-access check: its name, the
 * matching control name, the access type and five location strings. All values are set once in the
 * constructor and exposed through properties whose setters are private, and nothing in the class
 * changes them later.
 */
namespace CALLAREL.Common.Modules.Security.Library
{
    public class SpecialAccessField
    {
        string fieldName;
        string fieldCtrlName;
        SPECIALACCESSTYPES accessType;
        string fieldCtrlTxt;
        string fieldFormName;
        string fieldBlockName;
        string fieldPosName;
        string fieldColName;

        /// <summary>
        /// The arguments are stored in order. The first four go straight to backing fields and the
        /// last four go through the private setters, which has the same effect. Null arguments are
        /// accepted and kept as they are.
        /// </summary>
        public SpecialAccessField(string fieldname, string fieldctrlname, SPECIALACCESSTYPES accesstype, string ctrltxt, string formname, string blockname, string posname, string colname)
        {
            fieldName = fieldname;
            fieldCtrlName= fieldctrlname;
            accessType = accesstype;
            fieldCtrlTxt = ctrltxt;
            this.FieldFormName = formname;
            this.FieldBlockName = blockname;
            this.FieldPosName = posname;
            this.FieldColName = colname;
        }




        /// <summary>
        /// Поле от формата, което трябва да се провери за "right click"
        /// </summary>
        public string FieldName
        {
            get
            {
                return fieldName;
            }
            private set
            {
                fieldName = value;
            }
        }
        /// <summary>
        /// Наименование на съответния контрол в централната система (Menu)
        /// </summary>
        public string FieldCtrlName
        {
            get
            {
                return fieldCtrlName;
            }
            private set
            {
                fieldCtrlName = value;
            }
        }
        public SPECIALACCESSTYPES AccessType
        {
            get
            {
                return accessType;
            }
            private set
            {
                accessType = value;
            }
        }
        /// <summary>
        /// The control text and the form, block, position and column names have the same shape as
        /// the CtrlTxt, Form, Block, Pos and Col values of SpecialAccessLoginCriteria.
        /// </summary>
        public string FieldCtrlTxt
        {
            get
            {
                return fieldCtrlTxt;
            }
            private set
            {
                fieldCtrlTxt = value;
            }
        }

        public string FieldFormName
        {
            get
            {
                return fieldFormName;
            }
            private set
            {
                fieldFormName = value;
            }
        }

        public string FieldBlockName
        {
            get
            {
                return fieldBlockName;
            }
            private set
            {
                fieldBlockName = value;
            }
        }

        public string FieldPosName
        {
            get
            {
                return fieldPosName;
            }
            private set
            {
                fieldPosName = value;
            }
        }

        public string FieldColName
        {
            get
            {
                return fieldColName;
            }
            private set
            {
                fieldColName = value;
            }
        }
    }
}
