/*
 * Carries a large flat set of string, number and DateTime values as plain properties. Each
 * property reads and writes one private field, with no checks, conversion or derived values.
 * Nothing here loads or saves data, and no property changes another, so related values only agree
 * if the code that fills an instance sets them together. Until assigned, strings read null,
 * numbers read 0 and DateTime values read DateTime.MinValue.
 */
using System;
using System.Web;

namespace CLS_PL
{
    public class PLCOMMON
    {
        /// <summary>
        /// Comp_ID is the only value in this group typed as int. Cm_no and the other text values
        /// are kept exactly as given, with no trimming or format check.
        /// </summary>
        private int _Comp_ID;
        private string _Cm_no;
        private string _Comp_Name;
        private string _Comp_Address;
        private string _Comp_ContactPerson;
        private string _Cm_ContacNumber;
        private string _Cm_Email;
        private string _Comp_Alias;
        /// <summary>
        /// Cd_BranchAddr and Cd_BranchName are independent of Comp_Address and Comp_Name; setting
        /// one pair never fills the other.
        /// </summary>
        private string _Cd_BranchAddr;
        private string _Cd_BranchName;
        /// <summary>
        /// These dates, and _cd_DeactivatedDate, start at DateTime.MinValue. No code here checks
        /// their order, so an expiry set before the registration date is kept as is.
        /// </summary>
        private DateTime _cd_regdate;
        private DateTime _cd_expdate;
        /// <summary>
        /// cd_activate, cd_hq and id_activate are plain ints. Any value is accepted, not only 0 or
        /// 1, and each reads 0 until set.
        /// </summary>
        private int _cd_activate;
        private string _cd_branchAlias;
        private int _cd_hq;
        /// <summary>
        /// cd_branchid and cd_branchAlias are kept apart; nothing here looks one up from the other.
        /// </summary>
        private int _cd_branchid;
        /// <summary>
        /// TID, TNAME, TPLACE and Status are free text; no set of allowed values is enforced.
        /// </summary>
        private string _TID;
        private string _TNAME;
        private string _TPLACE;
        private string _Status;
        private string _im_id;
        private string _im_invoiceNo;
        /// <summary>
        /// _im_invoicedate, _id_startdate and _id_expdate are separate DateTime values. None is
        /// derived from another, and the id_ConYear, id_ConMonth and id_ConDays strings are not
        /// used to compute any of them.
        /// </summary>
        private DateTime _im_invoicedate;
        private DateTime _id_startdate;
        private DateTime _id_expdate;
        private DateTime _cd_DeactivatedDate;
        private int _id_activate;
        /// <summary>
        /// These are strings, so code that reads them as numbers must parse them itself; null or
        /// empty text is accepted here.
        /// </summary>
        private string _id_ConYear;
        private string _id_ConMonth;
        private string _id_ConDays;
        private string _PortalTypeId;
        private string _InventoryId;
        private string _RunningNo;
        private string _Inv_CategoryName;
        /// <summary>
        /// Price1 to Price5 are decimal and Group1 to Group5 are string. They match only by their
        /// numeric suffix; no code here ties a price to a group.
        /// </summary>
        private decimal _Price1;
        private decimal _Price2;
        private decimal _Price3;
        private decimal _Price4;
        private decimal _Price5;
        private string _Group1;
        private string _Group2;
        private string _Group3;
        private string _Group4;
        private string _Group5;
        /// <summary>
        /// EffectiveDt, CreatedDt and UpdateDt are never stamped automatically. Each keeps
        /// DateTime.MinValue until a caller assigns it.
        /// </summary>
        private DateTime _EffectiveDt;
        private DateTime _CreatedDt;
        private DateTime _UpdateDt;
        private string _Flage;
        /// <summary>
        /// _Decritpion and _Description are two separate fields, so a value set through Decritpion
        /// is not visible through Description. The same holds for Flage against Flag1 and Flag2.
        /// </summary>
        private string _Decritpion;
        private string _Units;
        private string _CategoryId;
        /// <summary>
        /// _CategoryName and _Inv_CategoryName are likewise independent values that nothing keeps
        /// in step.
        /// </summary>
        private string _CategoryName;
        private string _Description;
        private string _Flag1;
        private string _Flag2;
        private string _BarCode;
        private string _ImgPath;
        /// <summary>
        /// The three level values are longs with no ordering or sign check, so a ReoderLevel above
        /// MaixmumLevel, or a negative level, is stored without complaint.
        /// </summary>
        private long _ReoderLevel;
        private long _SaftyLevel;
        private long _MaixmumLevel;
        /// <summary>
        /// The commission percentages are double while CommAmt1 and CommAmt2 are decimal. C# will
        /// not mix double and decimal in arithmetic without an explicit cast, so code combining
        /// them must convert one side.
        /// </summary>
        private double _CommPer1;
        private double _CommPer2;
        private double _CommPer3;
        private decimal _CommAmt1;
        private decimal _CommAmt2;
        private decimal _PQuantity;
        private decimal _UnitCost;
        /// <summary>
        /// PAmount is stored, not computed. Setting PQuantity to 2 and UnitCost to 5 leaves PAmount
        /// at 0 until a caller assigns 10 or any other value.
        /// </summary>
        private decimal _PAmount;
        private string _PromoName;
        private string _PromoNameDesc;
        /// <summary>
        /// FromDt and ToDt are DateTime values, while StrFromDt and strToDt are separate strings.
        /// Assigning one form never updates the other, and nothing checks that FromDt comes before
        /// ToDt.
        /// </summary>
        private DateTime _FromDt;
        private DateTime _ToDt;
        private string _StrFromDt;
        private string _strToDt;
        /// <summary>
        /// FromTime and ToTime are full DateTime values, so they carry a date part as well as a
        /// time; code that compares only times must ignore that date.
        /// </summary>
        private DateTime _FromTime;
        private DateTime _ToTime;
        /// <summary>
        /// PriceType, TimeType, IsMixed, IsActive, IsNoQty and QtyShiftType are strings, not enums
        /// or bool. Any text is accepted, so callers must agree on the values they use.
        /// </summary>
        private string _PriceType;
        private string _TimeType;
        private string _IsMixed;
        private string _IsActive;
        private string _IsNoQty;
        private string _QtyShiftType;
        /// <summary>
        /// QTY1 to QTY5 pair with DiscValue1 to DiscValue5 only by suffix. Nothing orders the
        /// quantities or limits the discounts, so QTY2 may be smaller than QTY1.
        /// </summary>
        private double _QTY1;
        private double _DiscValue1;
        private double _QTY2;
        private double _DiscValue2;
        private double _QTY3;
        private double _DiscValue3;
        private double _QTY4;
        private double _DiscValue4;
        private double _QTY5;
        private double _DiscValue5;
        /// <summary>
        /// _AciveValue is separate from _IsActive; setting one leaves the other unchanged.
        /// </summary>
        private string _AciveValue;

        /// <summary>
        /// Like every property in this class, get returns the backing field as is and set
        /// overwrites it, with no validation and no notification to other code.
        /// </summary>
        public int Comp_ID
        {
            get
            {
                return this._Comp_ID;
            }
            set
            {
                this._Comp_ID = value;
            }
        }

        public string Cm_no
        {
            get
            {
                return this._Cm_no;
            }
            set
            {
                this._Cm_no = value;
            }
        }

        public string Comp_Name
        {
            get
            {
                return this._Comp_Name;
            }
            set
            {
                this._Comp_Name = value;
            }
        }

        public string Comp_Address
        {
            get
            {
                return this._Comp_Address;
            }
            set
            {
                this._Comp_Address = value;
            }
        }

        public string Comp_ContactPerson
        {
            get
            {
                return this._Comp_ContactPerson;
            }
            set
            {
                this._Comp_ContactPerson = value;
            }
        }

        public string Cm_ContacNumber
        {
            get
            {
                return this._Cm_ContacNumber;
            }
            set
            {
                this._Cm_ContacNumber = value;
            }
        }

        public string Cm_Email
        {
            get
            {
                return this._Cm_Email;
            }
            set
            {
                this._Cm_Email = value;
            }
        }

        public string Comp_Alias
        {
            get
            {
                return this._Comp_Alias;
            }
            set
            {
                this._Comp_Alias = value;
            }
        }

        public string Cd_BranchAddr
        {
            get
            {
                return this._Cd_BranchAddr;
            }
            set
            {
                this._Cd_BranchAddr = value;
            }
        }

        public string Cd_BranchName
        {
            get
            {
                return this._Cd_BranchName;
            }
            set
            {
                this._Cd_BranchName = value;
            }
        }

        public DateTime cd_regdate
        {
            get
            {
                return this._cd_regdate;
            }
            set
            {
                this._cd_regdate = value;
            }
        }

        public DateTime cd_expdate
        {
            get
            {
                return this._cd_expdate;
            }
            set
            {
                this._cd_expdate = value;
            }
        }

        public int cd_activate
        {
            get
            {
                return this._cd_activate;
            }
            set
            {
                this._cd_activate = value;
            }
        }

        public string cd_branchAlias
        {
            get
            {
                return this._cd_branchAlias;
            }
            set
            {
                this._cd_branchAlias = value;
            }
        }

        public int cd_hq
        {
            get
            {
                return this._cd_hq;
            }
            set
            {
                this._cd_hq = value;
            }
        }

        public int cd_branchid
        {
            get
            {
                return this._cd_branchid;
            }
            set
            {
                this._cd_branchid = value;
            }
        }

        public string TID
        {
            get
            {
                return this._TID;
            }
            set
            {
                this._TID = value;
            }
        }

        public string TNAME
        {
            get
            {
                return this._TNAME;
            }
            set
            {
                this._TNAME = value;
            }
        }

        public string TPLACE
        {
            get
            {
                return this._TPLACE;
            }
            set
            {
                this._TPLACE = value;
            }
        }

        public string Status
        {
            get
            {
                return this._Status;
            }
            set
            {
                this._Status = value;
            }
        }

        public string im_id
        {
            get
            {
                return this._im_id;
            }
            set
            {
                this._im_id = value;
            }
        }

        public string im_invoiceNo
        {
            get
            {
                return this._im_invoiceNo;
            }
            set
            {
                this._im_invoiceNo = value;
            }
        }

        public DateTime im_invoicedate
        {
            get
            {
                return this._im_invoicedate;
            }
            set
            {
                this._im_invoicedate = value;
            }
        }

        public DateTime id_startdate
        {
            get
            {
                return this._id_startdate;
            }
            set
            {
                this._id_startdate = value;
            }
        }

        public DateTime id_expdate
        {
            get
            {
                return this._id_expdate;
            }
            set
            {
                this._id_expdate = value;
            }
        }

        public DateTime cd_DeactivatedDate
        {
            get
            {
                return this._cd_DeactivatedDate;
            }
            set
            {
                this._cd_DeactivatedDate = value;
            }
        }

        public int id_activate
        {
            get
            {
                return this._id_activate;
            }
            set
            {
                this._id_activate = value;
            }
        }

        public string id_ConYear
        {
            get
            {
                return this._id_ConYear;
            }
            set
            {
                this._id_ConYear = value;
            }
        }

        public string id_ConMonth
        {
            get
            {
                return this._id_ConMonth;
            }
            set
            {
                this._id_ConMonth = value;
            }
        }

        public string id_ConDays
        {
            get
            {
                return this._id_ConDays;
            }
            set
            {
                this._id_ConDays = value;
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

        public string InventoryId
        {
            get
            {
                return this._InventoryId;
            }
            set
            {
                this._InventoryId = value;
            }
        }

        public string RunningNo
        {
            get
            {
                return this._RunningNo;
            }
            set
            {
                this._RunningNo = value;
            }
        }

        public string Inv_CategoryName
        {
            get
            {
                return this._Inv_CategoryName;
            }
            set
            {
                this._Inv_CategoryName = value;
            }
        }

        /// <summary>
        /// Prices are decimal, which keeps exact base-10 amounts. The QTY and DiscValue values
        /// further down are double and can pick up binary rounding when added up.
        /// </summary>
        public decimal Price1
        {
            get
            {
                return this._Price1;
            }
            set
            {
                this._Price1 = value;
            }
        }

        public decimal Price2
        {
            get
            {
                return this._Price2;
            }
            set
            {
                this._Price2 = value;
            }
        }

        public decimal Price3
        {
            get
            {
                return this._Price3;
            }
            set
            {
                this._Price3 = value;
            }
        }

        public decimal Price4
        {
            get
            {
                return this._Price4;
            }
            set
            {
                this._Price4 = value;
            }
        }

        public decimal Price5
        {
            get
            {
                return this._Price5;
            }
            set
            {
                this._Price5 = value;
            }
        }

        public string Group1
        {
            get
            {
                return this._Group1;
            }
            set
            {
                this._Group1 = value;
            }
        }

        public string Group2
        {
            get
            {
                return this._Group2;
            }
            set
            {
                this._Group2 = value;
            }
        }

        public string Group3
        {
            get
            {
                return this._Group3;
            }
            set
            {
                this._Group3 = value;
            }
        }

        public string Group4
        {
            get
            {
                return this._Group4;
            }
            set
            {
                this._Group4 = value;
            }
        }

        public string Group5
        {
            get
            {
                return this._Group5;
            }
            set
            {
                this._Group5 = value;
            }
        }

        public DateTime EffectiveDt
        {
            get
            {
                return this._EffectiveDt;
            }
            set
            {
                this._EffectiveDt = value;
            }
        }

        public DateTime CreatedDt
        {
            get
            {
                return this._CreatedDt;
            }
            set
            {
                this._CreatedDt = value;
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

        public string Flage
        {
            get
            {
                return this._Flage;
            }
            set
            {
                this._Flage = value;
            }
        }

        public string Decritpion
        {
            get
            {
                return this._Decritpion;
            }
            set
            {
                this._Decritpion = value;
            }
        }

        public string Units
        {
            get
            {
                return this._Units;
            }
            set
            {
                this._Units = value;
            }
        }

        public string CategoryId
        {
            get
            {
                return this._CategoryId;
            }
            set
            {
                this._CategoryId = value;
            }
        }

        public string CategoryName
        {
            get
            {
                return this._CategoryName;
            }
            set
            {
                this._CategoryName = value;
            }
        }

        public string Description
        {
            get
            {
                return this._Description;
            }
            set
            {
                this._Description = value;
            }
        }

        public string Flag1
        {
            get
            {
                return this._Flag1;
            }
            set
            {
                this._Flag1 = value;
            }
        }

        public string Flag2
        {
            get
            {
                return this._Flag2;
            }
            set
            {
                this._Flag2 = value;
            }
        }

        public string BarCode
        {
            get
            {
                return this._BarCode;
            }
            set
            {
                this._BarCode = value;
            }
        }

        public string ImgPath
        {
            get
            {
                return this._ImgPath;
            }
            set
            {
                this._ImgPath = value;
            }
        }

        /// <summary>
        /// The long type allows counts far beyond int range; zero and negative values pass through
        /// unchanged.
        /// </summary>
        public long ReoderLevel
        {
            get
            {
                return this._ReoderLevel;
            }
            set
            {
                this._ReoderLevel = value;
            }
        }

        public long SaftyLevel
        {
            get
            {
                return this._SaftyLevel;
            }
            set
            {
                this._SaftyLevel = value;
            }
        }

        public long MaixmumLevel
        {
            get
            {
                return this._MaixmumLevel;
            }
            set
            {
                this._MaixmumLevel = value;
            }
        }

        public double CommPer1
        {
            get
            {
                return this._CommPer1;
            }
            set
            {
                this._CommPer1 = value;
            }
        }

        public double CommPer2
        {
            get
            {
                return this._CommPer2;
            }
            set
            {
                this._CommPer2 = value;
            }
        }

        public double CommPer3
        {
            get
            {
                return this._CommPer3;
            }
            set
            {
                this._CommPer3 = value;
            }
        }

        public decimal CommAmt1
        {
            get
            {
                return this._CommAmt1;
            }
            set
            {
                this._CommAmt1 = value;
            }
        }

        public decimal CommAmt2
        {
            get
            {
                return this._CommAmt2;
            }
            set
            {
                this._CommAmt2 = value;
            }
        }
        /// <summary>
        /// From here on the accessors refer to their fields without this., which makes no
        /// difference to behaviour.
        /// </summary>
        public decimal PQuantity
        {
            get
            {
                return _PQuantity;
            }

            set
            {
                _PQuantity = value;
            }
        }

        public decimal UnitCost
        {
            get
            {
                return _UnitCost;
            }

            set
            {
                _UnitCost = value;
            }
        }

        /// <summary>
        /// The getter returns only what was last assigned; it never multiplies PQuantity by
        /// UnitCost.
        /// </summary>
        public decimal PAmount
        {
            get
            {
                return _PAmount;
            }

            set
            {
                _PAmount = value;
            }
        }

        public string PromoName
        {
            get
            {
                return _PromoName;
            }

            set
            {
                _PromoName = value;
            }
        }

        public string PromoNameDesc
        {
            get
            {
                return _PromoNameDesc;
            }

            set
            {
                _PromoNameDesc = value;
            }
        }

        public DateTime FromDt
        {
            get
            {
                return _FromDt;
            }

            set
            {
                _FromDt = value;
            }
        }

        public DateTime ToDt
        {
            get
            {
                return _ToDt;
            }

            set
            {
                _ToDt = value;
            }
        }

        public string StrFromDt
        {
            get
            {
                return _StrFromDt;
            }

            set
            {
                _StrFromDt = value;
            }
        }

        /// <summary>
        /// Spelled with a lower-case s, unlike StrFromDt; C# names are case-sensitive, so both must
        /// be referenced exactly as written.
        /// </summary>
        public string strToDt
        {
            get
            {
                return _strToDt;
            }

            set
            {
                _strToDt = value;
            }
        }

        public DateTime FromTime
        {
            get
            {
                return _FromTime;
            }

            set
            {
                _FromTime = value;
            }
        }

        public DateTime ToTime
        {
            get
            {
                return _ToTime;
            }

            set
            {
                _ToTime = value;
            }
        }

        public string PriceType
        {
            get
            {
                return _PriceType;
            }

            set
            {
                _PriceType = value;
            }
        }

        public string TimeType
        {
            get
            {
                return _TimeType;
            }

            set
            {
                _TimeType = value;
            }
        }

        public string IsMixed
        {
            get
            {
                return _IsMixed;
            }

            set
            {
                _IsMixed = value;
            }
        }

        public string IsActive
        {
            get
            {
                return _IsActive;
            }

            set
            {
                _IsActive = value;
            }
        }

        public string IsNoQty
        {
            get
            {
                return _IsNoQty;
            }

            set
            {
                _IsNoQty = value;
            }
        }

        public string QtyShiftType
        {
            get
            {
                return _QtyShiftType;
            }

            set
            {
                _QtyShiftType = value;
            }
        }

        /// <summary>
        /// Each QTY property is a double, so fractional quantities such as 2.5 are accepted as well
        /// as whole ones.
        /// </summary>
        public double QTY1
        {
            get
            {
                return _QTY1;
            }

            set
            {
                _QTY1 = value;
            }
        }

        public double DiscValue1
        {
            get
            {
                return _DiscValue1;
            }

            set
            {
                _DiscValue1 = value;
            }
        }

        public double QTY2
        {
            get
            {
                return _QTY2;
            }

            set
            {
                _QTY2 = value;
            }
        }

        public double DiscValue2
        {
            get
            {
                return _DiscValue2;
            }

            set
            {
                _DiscValue2 = value;
            }
        }

        public double QTY3
        {
            get
            {
                return _QTY3;
            }

            set
            {
                _QTY3 = value;
            }
        }

        public double DiscValue3
        {
            get
            {
                return _DiscValue3;
            }

            set
            {
                _DiscValue3 = value;
            }
        }

        public double QTY4
        {
            get
            {
                return _QTY4;
            }

            set
            {
                _QTY4 = value;
            }
        }

        public double DiscValue4
        {
            get
            {
                return _DiscValue4;
            }

            set
            {
                _DiscValue4 = value;
            }
        }

        public double QTY5
        {
            get
            {
                return _QTY5;
            }

            set
            {
                _QTY5 = value;
            }
        }

        public double DiscValue5
        {
            get
            {
                return _DiscValue5;
            }

            set
            {
                _DiscValue5 = value;
            }
        }

        /// <summary>
        /// Holds whatever text is assigned; it is not read from or written to IsActive.
        /// </summary>
        public string AciveValue
        {
            get
            {
                return _AciveValue;
            }

            set
            {
                _AciveValue = value;
            }
        }

        /// <summary>
        /// Sets nothing, so an instance starts with every default noted above and callers fill it
        /// one property at a time.
        /// </summary>
        public PLCOMMON()
        {
        }
    }



}
