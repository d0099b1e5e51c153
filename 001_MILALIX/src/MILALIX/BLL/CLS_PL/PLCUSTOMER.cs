/*
 * Holds one record of user, page and access values as plain get/set properties, each backed by a
 * private field with no checks or conversion. Nothing here loads or saves the values. The code
 * that fills an instance decides what each string means, and the object keeps exactly what was
 * last assigned.
 */
using System;
using System.Web;

namespace CLS_PL
{
    public class PLCUSTOMER
    {
        /// <summary>
        /// Pid is the only integer field and reads 0 until assigned. UserId, cd_id, Pd_id and the
        /// other identifiers are strings kept as given.
        /// </summary>
        private int _Pid;
        private string _PageName;
        private string _UserId;
        private string _UserName;
        /// <summary>
        /// Password is stored and returned exactly as assigned; this class applies no hashing,
        /// trimming or masking.
        /// </summary>
        private string _Password;
        private string _PortalTypeId;
        private string _cd_id;
        private string _DataPath;
        private string _cd_BranchAlias;
        /// <summary>
        /// IsMultiBranch and IsSuperAdmin are strings rather than bool, so any text is accepted and
        /// callers must agree on the values that mean yes or no.
        /// </summary>
        private string _IsMultiBranch;
        private string _IsSuperAdmin;
        /// <summary>
        /// CreateDt and UpdateDt read DateTime.MinValue until set, since nothing here stamps them.
        /// CreateBy and UpdateBy are likewise only what the caller assigns.
        /// </summary>
        private DateTime _CreateDt;
        private DateTime _UpdateDt;
        private string _CreateBy;
        private string _UpdateBy;
        private string _Pd_id;
        /// <summary>
        /// PageAccess, ReadAccess, WriteAccess and IsDownload are independent strings with no link
        /// between them, so setting one never changes another; checking them is left to the code
        /// that reads them.
        /// </summary>
        private string _PageAccess;
        private string _ReadAccess;
        private string _WriteAccess;
        private string _IsDownload;

        public int Pid
        {
            get
            {
                return this._Pid;
            }
            set
            {
                this._Pid = value;
            }
        }

        public string PageName
        {
            get
            {
                return this._PageName;
            }
            set
            {
                this._PageName = value;
            }
        }

        public string UserId
        {
            get
            {
                return this._UserId;
            }
            set
            {
                this._UserId = value;
            }
        }

        public string UserName
        {
            get
            {
                return this._UserName;
            }
            set
            {
                this._UserName = value;
            }
        }

        public string Password
        {
            get
            {
                return this._Password;
            }
            set
            {
                this._Password = value;
            }
        }

        public string PortalTypeId
        {
            get
            {
                return this._PortalTypeId;
            }
            set
            {
                this._PortalTypeId = value;
            }
        }

        public string cd_id
        {
            get
            {
                return this._cd_id;
            }
            set
            {
                this._cd_id = value;
            }
        }

        /// <summary>
        /// DataPath is a plain string; this class neither checks it nor combines it with any base
        /// path.
        /// </summary>
        public string DataPath
        {
            get
            {
                return this._DataPath;
            }
            set
            {
                this._DataPath = value;
            }
        }

        /// <summary>
        /// cd_BranchAlias and cd_id are separate strings, and nothing here keeps them consistent
        /// with each other.
        /// </summary>
        public string cd_BranchAlias
        {
            get
            {
                return this._cd_BranchAlias;
            }
            set
            {
                this._cd_BranchAlias = value;
            }
        }

        public string IsMultiBranch
        {
            get
            {
                return this._IsMultiBranch;
            }
            set
            {
                this._IsMultiBranch = value;
            }
        }

        public string IsSuperAdmin
        {
            get
            {
                return this._IsSuperAdmin;
            }
            set
            {
                this._IsSuperAdmin = value;
            }
        }

        public DateTime CreateDt
        {
            get
            {
                return this._CreateDt;
            }
            set
            {
                this._CreateDt = value;
            }
        }

        public DateTime UpdateDt
        {
            get
            {
                return this._UpdateDt;
            }
            set
            {
                this._UpdateDt = value;
            }
        }

        public string CreateBy
        {
            get
            {
                return this._CreateBy;
            }
            set
            {
                this._CreateBy = value;
            }
        }

        public string UpdateBy
        {
            get
            {
                return this._UpdateBy;
            }
            set
            {
                this._UpdateBy = value;
            }
        }

        public string Pd_id
        {
            get
            {
                return this._Pd_id;
            }
            set
            {
                this._Pd_id = value;
            }
        }

        public string PageAccess
        {
            get
            {
                return this._PageAccess;
            }
            set
            {
                this._PageAccess = value;
            }
        }

        public string ReadAccess
        {
            get
            {
                return this._ReadAccess;
            }
            set
            {
                this._ReadAccess = value;
            }
        }

        public string WriteAccess
        {
            get
            {
                return this._WriteAccess;
            }
            set
            {
                this._WriteAccess = value;
            }
        }

        public string IsDownload
        {
            get
            {
                return this._IsDownload;
            }
            set
            {
                this._IsDownload = value;
            }
        }

        /// <summary>
        /// Leaves every field at its default: null strings, 0 for Pid and DateTime.MinValue for the
        /// two dates.
        /// </summary>
        public PLCUSTOMER()
        {
        }
    }
}
