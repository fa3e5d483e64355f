/*
 * Holds one named configuration value as text and reads it back as a whole number, decimal, flag,
 * character or list, depending on its DCS_DataType. Constructors store the value through the typed
 * setters, which all write the same private string, and the typed getters parse that string on
 * every read. The arithmetic and comparison operators switch on the left operand's type and work
 * on the left operand in place, and several of them first give an UNKNOWN left operand the right
 * operand's type. ImportXML reads a Data, SystemData or Event element into the object, checks
 * attributes in a fixed order and reports the first failure through errdesc, and ExportXML writes
 * the same element form back. Derived classes add their own fields through the two extension
 * hooks, which run at the end of both paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Globalization;

namespace AS_DynamicCellSUpervisorData
{
    /// <summary>
    /// Every value lives in one string field; the type tag alone decides whether that text is
    /// treated as a number, flag, character or list.
    /// </summary>
    public class AS_Data : DCS_Object, IXmlPresistStorage            
    {
        public string Name { get; set; }

        private bool _isEditable = false;       

        /// <summary>
        /// Single backing text for every typed view; IntData, DoubleData, BoolData and CharData
        /// read and write this field directly rather than through StrData.
        /// </summary>
        private string data = string.Empty;

        /// <summary>
        /// Selects which typed view the operators, import and export use; the +, -, ==, &gt; and &lt;
        /// operators also overwrite it on an UNKNOWN left operand.
        /// </summary>
        protected DCS_DataType type;

        public DCS_DataObjectType ObjectType;

        /// <summary>
        /// Child values of a LIST; stays null until the list constructor or a LIST import fills it.
        /// </summary>
        private List<AS_Data> dataList;

        public bool IsEditable
        {
            get { return _isEditable; }
            set { _isEditable = value; }
        }
      
        /// <summary>
        /// Free text round-tripped through the Comments attribute; the copy constructor does not
        /// carry it over.
        /// </summary>
        public string Comments { get; set; }

        public bool IsDisabled { get; set; }

        /// <summary>
        /// Starts with an UNKNOWN type and empty text, so the operators fall through their switches
        /// until a type is set or adopted from the other operand.
        /// </summary>
        public AS_Data()
        {
            type = DCS_DataType.UNKNOWN;
            ObjectType = DCS_DataObjectType.LITERAL;
            IsDisabled = false;
        }

        /// <summary>
        /// Copies only Name, the text, ObjectType, type and IsDisabled; Comments, IsEditable and
        /// the child list are left at their defaults.
        /// </summary>
        public AS_Data(AS_Data data)
        {
            this.Name = data.Name;
            this.StrData = data.StrData;
            this.ObjectType = data.ObjectType;
            this.type = data.type;
            this.IsDisabled = data.IsDisabled;
        }

        public AS_Data(string Value)
        {
            this.StrData = Value;
            this.ObjectType = DCS_DataObjectType.LITERAL;
            this.type = DCS_DataType.STRING;
            this.IsDisabled = false;
        }

        /// <summary>
        /// The setter stores the number as text, so 42 becomes "42" and IntData parses it back.
        /// </summary>
        public AS_Data(long Value)
        {
            this.IntData = Value;
            this.ObjectType = DCS_DataObjectType.LITERAL;
            this.type = DCS_DataType.INTEGER;
            this.IsDisabled = false;
        }

        /// <summary>
        /// double.ToString() formats with the current culture, and DoubleData parses with the
        /// current culture as well.
        /// </summary>
        public AS_Data(double Value)
        {
            this.DoubleData = Value;
            this.ObjectType = DCS_DataObjectType.LITERAL;
            this.type = DCS_DataType.DOUBLE;
            this.IsDisabled = false;
        }

        /// <summary>
        /// Stored as "True" or "False", the form that BoolData's Convert.ToBoolean reads back.
        /// </summary>
        public AS_Data(bool Value)
        {
            this.BoolData = Value;
            this.ObjectType = DCS_DataObjectType.LITERAL;
            this.type = DCS_DataType.BOOLEAN;
            this.IsDisabled = false;
        }

        public AS_Data(char Value)
        {
            this.CharData = Value;
            this.ObjectType = DCS_DataObjectType.LITERAL;
            this.type = DCS_DataType.CHAR;
            this.IsDisabled = false;
        }

        /// <summary>
        /// Keeps a reference to the caller's list, so later changes to that list show in DataList;
        /// ObjectType is not set here.
        /// </summary>
        public AS_Data(string name, List<AS_Data> list)
        {
            this.Name = name;
            this.dataList = list;
            this.type = DCS_DataType.LIST;
            this.IsDisabled = false;
        }

        public AS_Data(string name, string Value)
        {
            this.Name = name;
            StrData = Value;
            this.ObjectType = DCS_DataObjectType.LITERAL;
            this.type = DCS_DataType.STRING;
            this.IsDisabled = false;
        }

        public AS_Data(string name,DCS_DataObjectType objType)
        {
            this.Name = name;
            StrData = "";
            this.ObjectType = objType;
            this.type = DCS_DataType.STRING;
            this.IsDisabled = false;
        }

        /// <summary>
        /// Empty text with a non-STRING type reads as 0 through IntData or DoubleData, while
        /// BoolData and CharData throw FormatException on it.
        /// </summary>
        public AS_Data(string name, DCS_DataType dataType, DCS_DataObjectType objType)
        {
            this.Name = name;
            StrData = "";
            this.ObjectType = objType;
            this.type = dataType;
            this.IsDisabled = false;
        }

        public AS_Data(string name, string Value, DCS_DataObjectType objType)
        {
            this.Name = name;
            StrData = Value;
            this.ObjectType = objType;
            this.type = DCS_DataType.STRING;
            this.IsDisabled = false;
        }

        public AS_Data(string name, long Value, DCS_DataObjectType objType)
        {
            this.Name = name;
            this.IntData = Value;
            this.ObjectType = objType;
            this.type = DCS_DataType.INTEGER;
            this.IsDisabled = false;
        }

        public AS_Data(string name, double Value,DCS_DataObjectType objType)
        {
            this.Name = name;
            this.DoubleData = Value;
            this.ObjectType = objType;
            this.type = DCS_DataType.DOUBLE;
            this.IsDisabled = false;
        }

        public AS_Data(string name,bool Value,DCS_DataObjectType objType)
        {
            this.Name = name;
            this.BoolData = Value;
            this.ObjectType = objType;
            this.type = DCS_DataType.BOOLEAN;
            this.IsDisabled = false;
        }

        public AS_Data(string name,char Value,DCS_DataObjectType objType)
        {
            this.Name = name;
            this.CharData = Value;
            this.ObjectType = objType;
            this.type = DCS_DataType.CHAR;
            this.IsDisabled = false;
        }

        /// <summary>
        /// Lets an AS_Data be used where a string is expected, giving its raw text whatever its
        /// type.
        /// </summary>
        public static implicit operator string(AS_Data data)
        {
            return data.StrData;
        }

        /// <summary>
        /// Virtual so a derived class can change the text view; the typed properties below bypass
        /// it and use the field.
        /// </summary>
        public virtual string StrData
        {           
            get { return data; }
            set { data = value; }
        }

        /// <summary>
        /// Parses the text as Int64 on every read; text that is not an in-range whole number, such
        /// as "abc" or "1.5", reads as 0.
        /// </summary>
        public long IntData
        {
            get
            {
                long result = 0;
                if (Int64.TryParse(data, out result) == false) result = 0;
                return result;
            }
            set { data = value.ToString(); }
        }

        /// <summary>
        /// Same rule as IntData: unparsable text reads as 0, so "x" and "0" look alike here.
        /// </summary>
        public double DoubleData
        {
            get
            {
                double result = 0;
                if (Double.TryParse(data, out result) == false) result = 0;

                return result;
            }
            set { data = value.ToString(); }
        }

        /// <summary>
        /// Convert.ToBoolean accepts only "True" or "False" in any letter case and throws
        /// FormatException on other text, so a value like "1" fails here.
        /// </summary>
        public bool BoolData
        {
            get
            {
                return Convert.ToBoolean(data);
            }
            set { data = value.ToString(); }
        }

        /// <summary>
        /// Convert.ToChar needs text of exactly one character and throws otherwise, for example on
        /// "" or "ab".
        /// </summary>
        public char CharData
        {
            get { return Convert.ToChar(data); }
            set { data = value.ToString(); }
        }

        /// <summary>
        /// There is no setter; the list comes only from the list constructor or a LIST import.
        /// </summary>
        public List<AS_Data> DataList
        {
            get { return this.dataList; }
        }

        /// <summary>
        /// Read-only from outside, yet the +, -, ==, &gt; and &lt; operators can change it on their
        /// left operand.
        /// </summary>
        public DCS_DataType Type
        {
            get
            {
                return this.type;
            }
        }

        /// <summary>
        /// Adds or appends into the left operand itself and returns it, so a + b changes a. Only
        /// the left type matters, after an UNKNOWN left operand takes the right operand's type as
        /// in the other binary operators. Example: INTEGER "7" + "5" sets the left text to "12";
        /// STRING "ab" + "cd" gives "abcd".
        /// </summary>
        public static AS_Data operator +(AS_Data x, AS_Data y)
        {
            AS_Data result = null;
            // With one side null, the other operand is returned untouched.
            if (x != null)
                result = x;
            else
                result = y;

            if (x != null && y != null)
            {
                if (y.Type != DCS_DataType.UNKNOWN && x.Type == DCS_DataType.UNKNOWN)
                    x.type = y.type;

                switch (x.type)
                {
                    // Flags are not added; the left value comes back as it was.
                    case DCS_DataType.BOOLEAN:                       
                        break;

                    case DCS_DataType.CHAR:
                        // Adds character codes: 'A' (65) plus a CHAR with code 2 gives 'C' (67).
                        result.CharData = (Char)(result.CharData + y.CharData);
                        break;

                    case DCS_DataType.DOUBLE:
                        result.DoubleData = result.DoubleData + y.DoubleData;
                        break;                   

                    case DCS_DataType.INTEGER:                        
                        // y is read through IntData, so a y whose text is not a number counts as
                        // 0.
                        result.IntData = result.IntData + y.IntData;
                        break;

                    case DCS_DataType.STRING:
                        result.StrData = result.StrData + y.StrData;
                        break;
                }
            }

            return result;                               
        }

        /// <summary>
        /// Subtracts into the left operand in place and returns it. Only CHAR, DOUBLE and INTEGER
        /// change; BOOLEAN and STRING leave the left value as it was.
        /// </summary>
        public static AS_Data operator -(AS_Data x, AS_Data y)
        {
            AS_Data result = null;
            if (x != null)
                result = x;
            else
                result = y;

            if (x != null && y != null)
            {
                // An UNKNOWN left operand takes the right operand's type first and keeps it
                // afterwards: UNKNOWN "10" minus INTEGER "3" turns the left operand into INTEGER
                // "7".
                if (y.Type != DCS_DataType.UNKNOWN && x.Type == DCS_DataType.UNKNOWN)
                    x.type = y.type;

                switch (x.type)
                {
                    case DCS_DataType.BOOLEAN:
                        
                        break;

                    case DCS_DataType.CHAR:
                        result.CharData = (Char)(result.CharData - y.CharData);
                        break;

                    case DCS_DataType.DOUBLE:
                        result.DoubleData = result.DoubleData - y.DoubleData;
                        break;

                    case DCS_DataType.INTEGER:
                        result.IntData = result.IntData - y.IntData;
                        break;

                    case DCS_DataType.STRING:
                        
                        break;
                }
            }

            return result;  
        }

        /// <summary>
        /// Increments in place; the returned object is the same instance as x, so both x++ and ++x
        /// leave x changed.
        /// </summary>
        public static AS_Data operator ++(AS_Data x)
        {
            AS_Data result = x;

            if (x != null)
            {
                switch (x.type)
                {
                    case DCS_DataType.BOOLEAN:
                        
                        break;

                    case DCS_DataType.CHAR:
                        // 'a' becomes 'b'; the unchecked char cast wraps the highest code around
                        // to 0.
                        result.CharData = (Char)(result.CharData + 1);
                        break;

                    case DCS_DataType.DOUBLE:
                        result.DoubleData = result.DoubleData + 1;
                        break;

                    case DCS_DataType.INTEGER:
                        result.IntData = result.IntData + 1;
                        break;

                    case DCS_DataType.STRING:
                        
                        break;
                }
            }
            else
                result = null;
            return result;
        }

        /// <summary>
        /// Mirrors ++ without a STRING case; BOOLEAN, STRING, UNKNOWN and LIST values come back
        /// unchanged.
        /// </summary>
        public static AS_Data operator --(AS_Data x)
        {
            AS_Data result = x;

            if (x != null)
            {
                switch (x.type)
                {
                    case DCS_DataType.BOOLEAN:
                        break;

                    case DCS_DataType.CHAR:
                        result.CharData = (Char)(result.CharData - 1);
                        break;

                    case DCS_DataType.DOUBLE:
                        result.DoubleData = result.DoubleData - 1;
                        break;

                    case DCS_DataType.INTEGER:
                        result.IntData = result.IntData - 1;
                        break;

                    
                }
            }
            else
                result = null;
            return result;
        }

        /// <summary>
        /// Compares by the left operand's type, after giving an UNKNOWN left operand the right
        /// operand's type, which is written back into x. Two nulls are equal, and one null never
        /// equals a value. The casts to object keep the null checks from calling this operator
        /// again.
        /// </summary>
        public static bool operator ==(AS_Data x, AS_Data y)
        {
            bool result = false;
            if ((object)x != null && (object)y != null)
            {
                if (y.Type != DCS_DataType.UNKNOWN && x.Type == DCS_DataType.UNKNOWN)
                    x.type = y.type;

                switch (x.type)
                {
                    // Both texts must be in a form Convert.ToBoolean accepts, otherwise this
                    // comparison throws.
                    case DCS_DataType.BOOLEAN:
                        result = (x.BoolData == y.BoolData);
                        break;

                    case DCS_DataType.CHAR:
                        result = (x.CharData == y.CharData);
                        break;

                    case DCS_DataType.DOUBLE:
                        result = (x.DoubleData == y.DoubleData);
                        break;

                    case DCS_DataType.INTEGER:
                        result = (x.IntData == y.IntData);
                        break;

                    // Text is compared after trimming and with case, so " Run " equals "Run" but
                    // not "run". An UNKNOWN or LIST pair matches no case and is never equal, even
                    // with identical text.
                    case DCS_DataType.STRING:
                        string s1 = x.StrData.Trim();
                        string s2 = y.StrData.Trim();
                        result = (s1 == s2);
                        break;
                }
            }
            else if ((object)x == null && (object)y == null)
                result = true;

            return result;

           
        }

        /// <summary>
        /// Exactly the negation of ==, so it carries the same type adoption and trimming.
        /// </summary>
        public static bool operator !=(AS_Data x, AS_Data y)
        {
            return  !(x==y);            
        }

        public static bool Equals(AS_Data x, AS_Data y)
        {
            return (x == y);
        }        

        /// <summary>
        /// Delegates to == after the cast; a null argument, or one that is not an AS_Data, compares
        /// as unequal to this instance.
        /// </summary>
        public override bool Equals(object x)
        {
            return (this==(x as AS_Data));
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }


        /// <summary>
        /// x != null goes through the overloaded != and ==, whose object casts end the recursion. A
        /// null operand makes the result false, and flags are never greater than each other.
        /// </summary>
        public static bool operator >(AS_Data x, AS_Data y)
        {
            bool result = false;
            if (x != null && y != null)
            {
                if ((y.Type != DCS_DataType.UNKNOWN) && (x.Type == DCS_DataType.UNKNOWN))
                    x.type = y.type;

                switch (x.type)
                {
                    case DCS_DataType.BOOLEAN:
                        
                        break;

                    case DCS_DataType.CHAR:
                        result = (x.CharData > y.CharData);
                        break;

                    case DCS_DataType.DOUBLE:
                        result = (x.DoubleData > y.DoubleData);
                        break;

                    case DCS_DataType.INTEGER:
                        result = (x.IntData > y.IntData);
                        break;

                    case DCS_DataType.STRING:
                        
                        // Case-insensitive, culture-aware order without trimming: "apple" >
                        // "Banana" is false because a sorts before b.
                        if (String.Compare(x.StrData, y.StrData, true) > 0)
                            result = true;
                        else
                            result = false;
                        break;
                }
            }
            return result;

        }

        /// <summary>
        /// Mirror of &gt;: null operands, BOOLEAN, UNKNOWN and LIST give false.
        /// </summary>
        public static bool operator <(AS_Data x, AS_Data y)
        {
            bool result = false;
            if (x != null && y != null)
            {
                if ((y.Type != DCS_DataType.UNKNOWN) && (x.Type == DCS_DataType.UNKNOWN))
                    x.type = y.type;

                switch (x.type)
                {
                    case DCS_DataType.BOOLEAN:
                       
                        break;

                    case DCS_DataType.CHAR:
                        result = (x.CharData < y.CharData);
                        break;

                    case DCS_DataType.DOUBLE:
                        result = (x.DoubleData < y.DoubleData);
                        break;

                    case DCS_DataType.INTEGER:
                        result = (x.IntData < y.IntData);
                        break;

                    case DCS_DataType.STRING:
                       
                        if (String.Compare(x.StrData, y.StrData, true) < 0)
                            result = true;
                        else
                            result = false;
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Relies on ==, so for STRING the equality part trims and is case-sensitive while the &gt;
        /// part does neither; for flags only equality can make it true.
        /// </summary>
        public static bool operator >=(AS_Data x, AS_Data y)
        {
            return ((x > y) || (x == y));
        }

        /// <summary>
        /// Combines &lt; with ==, with the same mix of trimmed and untrimmed string rules as &gt;=.
        /// </summary>
        public static bool operator <= (AS_Data x, AS_Data y)
        {
            return ((x < y) || (x == y));
        }

        #region IXmlPresistStorage Members

        /// <summary>
        /// Label put at the start of every import error message; derived classes override it to
        /// name themselves.
        /// </summary>
        protected virtual string GetObjectTypeName()
        {
            return ("AS_Data");
        }

        /// <summary>
        /// Runs last in a successful import, also for SYSTEM and EVENT nodes, and its result
        /// becomes ImportXML's result.
        /// </summary>
        protected virtual bool ImportXmlExtension(XmlNode node, ref string errdesc)
        {
            return (true);
        }

        /// <summary>
        /// Called at the end of every export path so a derived class can add attributes or children
        /// to the node already built.
        /// </summary>
        protected virtual void ExportXmlExtension(XmlDocument doc, XmlNode node)
        {
            
        }

        /// <summary>
        /// Reads one element into this object. It checks the element name, collects all attributes
        /// in one pass, validates them by object kind, then parses Id, Type and Value in that
        /// order. The first failure sets errdesc and returns false, leaving any fields already read
        /// changed.
        /// </summary>
        public virtual bool ImportXML(XmlNode node, ref string errdesc)
        {            
            XmlAttribute attr = null;
            // The provide flags record whether an attribute appeared at all, as distinct from
            // appearing with an empty value.
            bool typeprovide = false;
            bool isidprovide = false;
            bool isnameprovide = false;
            bool isobjtypeprovide = false;
            string value = "";
            string strId = "";
            string strType = "";
            string strIsEditable = "";
            string strObjType = "";
            string Isdisable = "";

            errdesc = "";

            // The element name sets the object kind: SystemData gives SYSTEM, Event gives EVENT,
            // and Data keeps whatever ObjectType the object already had until ObjType is read.
            if (node.Name != "Data" && node.Name != "SystemData" && node.Name != "Event")
            {
                errdesc = "(" + GetObjectTypeName() + ") Invalid node type : " + node.Name;
                return (false);
            }

            if (node.Name == "SystemData")
                this.ObjectType = DCS_DataObjectType.SYSTEM;

            if (node.Name == "Event")
                this.ObjectType = DCS_DataObjectType.EVENT;

            if (null == node.Attributes)
            {
                errdesc = "(" + GetObjectTypeName() + ") No attributes defined : " + node.Name;
                return (false);
            }

            // An element with no attributes fails here before any attribute value is taken.
            if (node.Attributes.Count < 1)
            {
                errdesc = "(" + GetObjectTypeName() + ") No attributes defined : " + node.Name;
                return (false);
            }

            // Attributes are matched by exact, case-sensitive name, and unrecognised ones are
            // ignored.
            for (int i = 0; i < node.Attributes.Count; i++)
            {
                attr = node.Attributes[i];
                if (attr.Name == "Name")
                {
                    isnameprovide = true;
                    this.Name = attr.Value;
                }

                if (attr.Name == "ObjType")
                {
                    isobjtypeprovide = true;
                    strObjType = attr.Value;
                }

                if (attr.Name == "Value")
                    value = attr.Value;

                if (attr.Name == "Id")
                {
                    isidprovide = true;
                    strId = attr.Value;
                }

                if (attr.Name == "Type")
                {
                    typeprovide = true;
                    strType = attr.Value;
                }

                if (attr.Name == "IsEditable")
                    strIsEditable = attr.Value;

                if (attr.Name == "Comments")
                    this.Comments = attr.Value;
                if (attr.Name == "IsDisabled")
                    Isdisable = attr.Value;
            }

            // SYSTEM elements skip the Name, ObjType, Type and IsDisabled checks and need only an
            // Id.
            if (this.ObjectType != DCS_DataObjectType.SYSTEM)
            {
                // This Name check runs before ObjType is read, so it depends on the kind the
                // object had on entry: a new object is LITERAL and passes without Name, while an
                // EVENT must have a non-empty Name.
                if (this.ObjectType != DCS_DataObjectType.LITERAL)
                {
                    if (false == isnameprovide)
                    {
                        errdesc = "(" + GetObjectTypeName() + ") Name attribute not found : " + node.Name;
                        return (false);
                    }
                    else
                    {
                        if (this.Name == "")
                        {
                            errdesc = "(" + GetObjectTypeName() + ") Invalid value for Name : " + node.Name;
                            return (false);
                        }
                    }
                }

                // Events carry no ObjType, Type, IsEditable or IsDisabled attributes.
                if ((this.ObjectType != DCS_DataObjectType.EVENT))
                {
                    if (false == isobjtypeprovide)
                    {
                        errdesc = "(" + GetObjectTypeName() + ") ObjType attribute not found : " + node.Name;
                        return (false);
                    }
                    else
                    {
                        // ObjType is matched case-insensitively, so "PLC", "Plc" and "plc" all
                        // give PLC.
                        if ((strObjType.ToLower() != "plc") && (strObjType.ToLower() != "config")
                        && (strObjType.ToLower() != "literal"))
                        {
                            errdesc = "(" + GetObjectTypeName() + ") Invalid value for ObjType : " + node.Name;
                            return (false);
                        }
                        else
                        {
                            if (strObjType.ToLower() == "plc")
                                this.ObjectType = DCS_DataObjectType.PLC;

                            if (strObjType.ToLower() == "config")
                                this.ObjectType = DCS_DataObjectType.CONFIG;

                            if (strObjType.ToLower() == "literal")
                                this.ObjectType = DCS_DataObjectType.LITERAL;

                        }

                        // IsEditable is set only here, once ObjType is present; a missing
                        // IsEditable attribute is passed on as an empty string.
                        this._isEditable = ImportExportHelper.ConvertToBool(strIsEditable);
                    }

                    // Only the presence of Type is checked here; its value is parsed later, after
                    // the Id.
                    if (false == typeprovide)
                    {
                        errdesc = "(" + GetObjectTypeName() + ") Type attribute not found : " + node.Name
                        + " / " + this.Name;
                        return (false);
                    }

                    // A missing or empty IsDisabled attribute means the value is enabled.
                    this.IsDisabled = string.IsNullOrEmpty(Isdisable) == false ? ImportExportHelper.ConvertToBool(Isdisable) : false;
                }
            }
            if (false == isidprovide)
            {
                errdesc = "(" + GetObjectTypeName() + ") Id attribute not found : " + node.Name
                    + " / " + this.Name;
                return (false);
            }

            // The parsed Id goes straight into db_ID.
            if (Guid.TryParse(strId, out this.db_ID) == false)
            {
                errdesc = "(" + GetObjectTypeName() + ") Bad / invalid value for Id : " + node.Name
                    + " / " + this.Name;
                return (false);
            }

            // SYSTEM and EVENT elements stop here, so their Type and Value attributes are never
            // parsed.
            if ((this.ObjectType == DCS_DataObjectType.SYSTEM) || (this.ObjectType == DCS_DataObjectType.EVENT))
                return (this.ImportXmlExtension(node, ref errdesc));

            // Enum.TryParse matches member names case-sensitively, the same form ExportXML writes
            // with Type.ToString(), and it also accepts numeric text.
            if (Enum.TryParse<DCS_DataType>(strType, out this.type) == false)
            {
                errdesc = "(" + GetObjectTypeName() + ") Bad / invalid value for Type : " + node.Name
                    + " / " + this.Name;

                return (false);
            }

            switch (this.Type)
            {
                case DCS_DataType.BOOLEAN:
                    // The Value text goes through ImportExportHelper.ConvertToBool and is stored
                    // back as "True" or "False".
                    this.BoolData = ImportExportHelper.ConvertToBool(value);
                    break;

                case DCS_DataType.CHAR:
                    // Only the first character is kept: Value "AB" stores 'A'; an empty Value is
                    // an error.
                    if (value == "")
                    {
                        errdesc = "(" + GetObjectTypeName() + ") Bad / invalid data value for : " + node.Name
                    + " / " + this.Name;
                        return (false);
                    }
                    this.CharData = value[0];
                    break;

                case DCS_DataType.DOUBLE:
                    double doubledata = 0;
                    // Parsed with the invariant culture that ExportXML writes.
                    if (Double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out doubledata) == false)
                    {
                        errdesc = "(" + GetObjectTypeName() + ") Bad / invalid data value for : " + node.Name
                    + " / " + this.Name;
                        return (false);
                    }
                    this.DoubleData = doubledata;
                    break;

                case DCS_DataType.INTEGER:
                    long longdata = 0;
                    if (Int64.TryParse(value, out longdata) == false)
                    {
                        errdesc = "(" + GetObjectTypeName() + ") Bad / invalid data value for : " + node.Name
                    + " / " + this.Name;
                        return (false);
                    }
                    this.IntData = longdata;
                    break;

                case DCS_DataType.LIST:

                    // Each child node, whatever its node type, goes to
                    // ImportExportHelper.CreateDataObject; a null result stops
                    // the import with false and keeps the children added so far. An element with
                    // no children leaves DataList null, and a second import appends to the
                    // existing list.
                    if (node.ChildNodes != null)
                    {
                        
                        if (node.ChildNodes.Count >= 1)
                        {
                            XmlNode curXmlNode;                           
                            for (curXmlNode = node.ChildNodes[0]; curXmlNode != null; curXmlNode = curXmlNode.NextSibling)
                            {
                                AS_Data curData = ImportExportHelper.CreateDataObject(curXmlNode, ref errdesc);
                                if (curData == null)
                                    return false;

                                if (dataList == null)
                                    dataList = new List<AS_Data>();

                                DataList.Add(curData);
                            }
                        }
                    }
                    break;


                default:
                    // STRING and any other type keep the Value text exactly as read, without
                    // trimming.
                    this.data = value;
                    break;
            }
           
            return (this.ImportXmlExtension(node, ref errdesc));
        }

        /// <summary>
        /// Builds the element for this value. SYSTEM gets SystemData with Id only, EVENT gets Event
        /// with Id and Name, and everything else gets Data with ObjType, Id, Name, Type,
        /// IsEditable, Value, Comments, IsDisabled and any list children, in that order.
        /// </summary>
        public virtual XmlNode ExportXML(XmlDocument doc)
        {
            XmlNode node = null;
            XmlAttribute attr = null;
            if (this.ObjectType == DCS_DataObjectType.SYSTEM)
                node = doc.CreateElement("SystemData");
            else if (this.ObjectType == DCS_DataObjectType.EVENT)
                node = doc.CreateElement("Event");
            else
            {
                node = doc.CreateElement("Data");
                attr = doc.CreateAttribute("ObjType");
                // Kinds other than CONFIG and PLC, including LITERAL, are written as "Literal";
                // ImportXML reads these names back case-insensitively.
                switch (this.ObjectType)
                {
                    case DCS_DataObjectType.CONFIG:
                        attr.Value = "Config";
                        break;

                    case DCS_DataObjectType.PLC:
                        attr.Value = "Plc";
                        break;

                    default:
                        attr.Value = "Literal";
                        break;
                }
                node.Attributes.Append(attr);
            }

            attr = doc.CreateAttribute("Id");
            attr.Value = ImportExportHelper.FormatGuid(this.db_ID);
            node.Attributes.Append(attr);

            if (this.ObjectType == DCS_DataObjectType.SYSTEM)
            {
                this.ExportXmlExtension(doc, node);
                return (node);
            }

            attr = doc.CreateAttribute("Name");
            attr.Value = this.Name;
            node.Attributes.Append(attr);

            if (this.ObjectType == DCS_DataObjectType.EVENT)
            {
                this.ExportXmlExtension(doc, node);
                return (node);
            }

            attr = doc.CreateAttribute("Type");
            attr.Value = this.Type.ToString();
            node.Attributes.Append(attr);

            attr = doc.CreateAttribute("IsEditable");
            attr.Value = ImportExportHelper.FormatBoolean(this.IsEditable);
            node.Attributes.Append(attr);            

            attr = doc.CreateAttribute("Value");
            switch (this.Type)
            {
                case DCS_DataType.BOOLEAN:
                    // Read as ImportXML reads it, so empty text is written "False".
                    attr.Value = ImportExportHelper.FormatBoolean(ImportExportHelper.ConvertToBool(this.data));
                    break;

                case DCS_DataType.CHAR:
                    attr.Value = "";
                    // Goes through CharData, so the text must be exactly one character or
                    // Convert.ToChar throws.
                    attr.Value = attr.Value + CharData;
                    break;

                case DCS_DataType.DOUBLE:
                    // Invariant culture keeps a point as the decimal separator, so 2.5 is written
                    // "2.5" whatever the machine's locale.
                    attr.Value = this.DoubleData.ToString(CultureInfo.InvariantCulture);
                    break;

                case DCS_DataType.INTEGER:
                    attr.Value = this.IntData.ToString(CultureInfo.InvariantCulture);
                    break;

                // A LIST keeps an empty Value attribute; its items go out as child elements below.
                case DCS_DataType.LIST:
                    
                    break;

                default:
                    // STRING, UNKNOWN and other types write the raw text.
                    attr.Value = this.StrData;
                    break;
            }
            node.Attributes.Append(attr);

            attr = doc.CreateAttribute("Comments");
            attr.Value = this.Comments;
            node.Attributes.Append(attr);

            attr = doc.CreateAttribute("IsDisabled");
            attr.Value = ImportExportHelper.FormatBoolean(this.IsDisabled);
            node.Attributes.Append(attr);

            // Each child exports itself through this same method, so nested lists keep their
            // structure.
            if ((this.Type == DCS_DataType.LIST) && (this.dataList != null))
            {
                XmlNode curXmlNode;
                for (int i = 0; i < dataList.Count; i++)
                {
                    curXmlNode = dataList[i].ExportXML(doc);
                    node.AppendChild(curXmlNode);
                }
            }


            // The extension runs after the children are appended, so anything it adds follows
            // them.
            this.ExportXmlExtension(doc, node);
            return (node);
        }

        #endregion

    }
}
